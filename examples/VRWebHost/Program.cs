using System;
using System.Globalization;
using Daltavio.VRWeb.Processes;
using Daltavio.VRWeb.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VRWebHost
{
    /// <summary>
    /// Hosts the VR client scripts as Unity would, on the stand-in engine.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "teleport")
            {
                return Teleport(float.Parse(args[1], CultureInfo.InvariantCulture));
            }
            if ((args.Length == 2 || args.Length == 4) && args[0] == "vrml")
            {
                return Vrml(args[1], args.Length == 4 ? args[2] : null, args.Length == 4 ? args[3] : null);
            }
            Console.Error.WriteLine("usage: VRWebHost teleport <pitch degrees>");
            Console.Error.WriteLine("       VRWebHost vrml <launch address> [<from url> <to url>]");
            return 2;
        }

        private static int Teleport(float pitch)
        {
            SceneManager.LoadScene("Teleport");
            HostScene.Box("Floor", HostScene.TeleportLayer, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f));
            HostScene.Box("Wall", HostScene.TeleportLayer, new Vector3(0f, 2.5f, 6f), new Vector3(10f, 5f, 1f));
            HostScene.TeleportRig rig = HostScene.Teleport(new Vector3(0f, 1.5f, 0f), pitch);

            // The controller's reader would set this from the stick; then one frame runs.
            rig.Teleporter.Input.SetStickForward(true);
            rig.Teleporter.gameObject.SendMessage("Update");

            Console.WriteLine($"destination: {rig.Caster.Destination}");
            Console.WriteLine($"teleportation possible: {rig.Caster.TeleportationPossible}");
            Console.WriteLine($"arc points: {rig.Caster.RaySegments.Length}");
            Console.WriteLine($"marker material: {HostScene.MarkerRenderer(rig).material.name}");
            return 0;
        }

        private static int Vrml(string launchAddress, string fromUrl, string toUrl)
        {
            VRMLLauncher launcher = HostScene.Vrml(launchAddress, fromUrl, toUrl);
            if (launcher.File != null)
            {
                Console.WriteLine($"VRML version: {launcher.File.Version}");
                return 0;
            }
            Console.WriteLine($"active scene: {SceneManager.GetActiveScene().name}");
            Console.WriteLine($"failedVRML: {UserSettings.global.PersistentParams.GetStringParam("failedVRML")}");
            return 1;
        }
    }
}
