/*
 * Fetches a VRML file by URI and parses it. The URI is cleaned, mapped and given a VRML ending
 * before the request. A successful download is parsed into File. A failure resets the launch
 * settings, records the failed launch URI as a persistent parameter and enters the settings room.
 */
using Daltavio.Processes;
using Daltavio.UI;
using Daltavio.Utils;
using Daltavio.VRWeb.Utils;
using UnityEngine;
using UnityEngine.Networking;
using VRWeb.Core.HopperRoot;
using VRWeb.Core.Scene;
using VRWeb.Core.VRML;
using vrweb.toolkit.uri;

namespace Daltavio.VRWeb.Processes
{
    public class VRMLWebRequestProcess : GetWebRequestProcess
    {
        /// <summary>
        /// Stays null until OnSuccess parses a response.
        /// </summary>
        private VRMLFile m_File;
        private bool m_SupressErrorMessage;

        public VRMLFile File => m_File;

        public VRMLWebRequestProcess(string uri, bool supressErrorMessage = false) :
            base($"Fetch VRML-File: {uri}",
                UriEndingCompletion(HopperRoot.Get<UrlMapper>().
                    MappedUrl(UrlHelper.CleanUrl(uri))),
                IconProvider.Instance.DownloadProcess)
        {
            m_SupressErrorMessage = supressErrorMessage;
        }

        protected override void OnSuccess(string requestResult)
        {
            m_File = VRMLFileHelper.LoadFromString(requestResult);
        }

        protected override void OnError(UnityWebRequest.Result errorResult)
        {
            if (!m_SupressErrorMessage)
            {
                Debug.LogError($"Failed to fetch VRML-File {URI}");
            }

            // Read before the clear below, which would otherwise lose it.
            var failedUrl = UserSettings.global.InitialLaunchUri;
            
            UserSettings.global.CurrentUri = string.Empty;
            UserSettings.global.InitialLaunchUri = string.Empty;
            // Clears every persistent parameter, so only failedVRML remains after this.
            UserSettings.global.PersistentParams.ClearAllParams();
            UserSettings.global.PersistentParams.AddStringParam("failedVRML", failedUrl);
            
            HopperRoot.Get<SceneHandler>().EnterSettingsRoom();
        }

        private static string UriEndingCompletion(string uri)
        {
            // Null or empty input is returned unchanged, with no ending added.
            if (string.IsNullOrEmpty(uri))
            {
                return uri;
            }

            // For example, "x/world" becomes "x/world.vrml" and "x/" becomes "x/index.vrml".
            return uri.EndsWith(".vrml") ? uri : (uri.EndsWith("/") ? uri + "index.vrml" : uri + ".vrml");
        }
    }
}
