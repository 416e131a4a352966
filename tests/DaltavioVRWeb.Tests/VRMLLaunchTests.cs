/*
 * Tests how VRMLLauncher turns a launch address into an HTTP fetch and what it does with the
 * result. Each test instance starts an HttpListener on a free loopback port that serves three
 * fixed files, answers 404 otherwise, and records every requested path. HostScene.Vrml runs the
 * launcher with a launch address and an optional prefix that is swapped for the given server
 * address. The tests then check the requested path, the parsed File, the active scene and
 * UserSettings.global. Dispose closes the listener, which ends the Serve loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Daltavio.VRWeb.Processes;
using Daltavio.VRWeb.Utils;
using UnityEngine.SceneManagement;
using VRWebHost;
using Xunit;

namespace DaltavioVRWeb.Tests
{
    public class VRMLLaunchTests : IDisposable
    {
        /// <summary>
        /// The world text starts with a VRML 2.0 header, which is where launcher.File.Version "2.0"
        /// comes from.
        /// </summary>
        private const string m_World = "#VRML V2.0 utf8\nShape { }\n";

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, string> m_Files = new Dictionary<string, string>
        {
            { "/home/index.vrml", m_World }, { "/world.vrml", m_World }, { "/plain.vrml", "just text\n" }
        };
        private readonly List<string> m_Requested = new List<string>();
        private readonly string m_Address;

        public VRMLLaunchTests()
        {
            // Binding port 0 lets the OS pick a free port. Its number is read, and the socket is
            // released so the HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            m_Listener.Prefixes.Add(m_Address);
            m_Listener.Start();
            // Serve runs in the background without being awaited and keeps answering until the
            // listener is closed.
            Task.Run(Serve);
            // xUnit builds a new instance for every test, so each test starts from fresh global
            // settings.
            UserSettings.global = new UserSettings();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private async Task Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_Listener.GetContextAsync();
                }
                catch (Exception) when (!m_Listener.IsListening)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                m_Requested.Add(path);
                context.Response.StatusCode = m_Files.TryGetValue(path, out string text) ? 200 : 404;
                // An unknown path leaves text null, so it gets status 404 with the body "not
                // found".
                byte[] body = Encoding.UTF8.GetBytes(text ?? "not found");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        [Theory]
        [InlineData("vrweb://lobby/home/", "/home/index.vrml")]
        [InlineData("  vrweb://lobby/world ", "/world.vrml")]
        [InlineData("vrweb://lobby/world.vrml", "/world.vrml")]
        public void ServedWorldLoadsFromTheMappedAndCompletedAddress(string launchAddress, string requested)
        {
            VRMLLauncher launcher = HostScene.Vrml(launchAddress, "vrweb://lobby/", m_Address);

            Assert.Equal(new[] { requested }, m_Requested);
            Assert.Equal("2.0", launcher.File.Version);
            Assert.Equal(m_World, launcher.File.Text);
            // CurrentUri keeps the launch address exactly as given, spaces included.
            Assert.Equal(launchAddress, UserSettings.global.CurrentUri);
        }

        [Theory]
        [InlineData("missing/")]
        [InlineData(null)]
        public void FailedFetchEntersTheSettingsRoomWithTheLaunchAddress(string path)
        {
            // A null path gives an empty launch address, which makes no request at all. "missing/"
            // becomes /missing/index.vrml and gets a 404.
            string launchAddress = path == null ? string.Empty : m_Address + path;
            // The stale entry shows that a failed launch clears the persistent params before it
            // stores failedVRML.
            UserSettings.global.PersistentParams.AddStringParam("stale", "x");

            VRMLLauncher launcher = HostScene.Vrml(launchAddress, null, null);

            Assert.Null(launcher.File);
            Assert.Equal("SettingsRoom", SceneManager.GetActiveScene().name);
            Assert.Equal(launchAddress, UserSettings.global.PersistentParams.GetStringParam("failedVRML"));
            Assert.Null(UserSettings.global.PersistentParams.GetStringParam("stale"));
            Assert.Equal((string.Empty, string.Empty), (UserSettings.global.CurrentUri, UserSettings.global.InitialLaunchUri));
            Assert.Equal(path == null ? new string[0] : new[] { "/missing/index.vrml" }, m_Requested);
        }

        [Fact]
        public void TextWithoutAVRMLHeaderGivesNoFile()
        {
            // "plain" is completed to /plain.vrml and served with status 200. Its text has no VRML
            // header, so File stays null, and unlike a failed fetch the launcher stays in the
            // Launcher scene.
            VRMLLauncher launcher = HostScene.Vrml(m_Address + "plain", null, null);

            Assert.Equal(new[] { "/plain.vrml" }, m_Requested);
            Assert.Null(launcher.File);
            Assert.Equal("Launcher", SceneManager.GetActiveScene().name);
        }
    }
}
