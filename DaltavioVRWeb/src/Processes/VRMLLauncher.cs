using System.Collections;
using Daltavio.VRWeb.Utils;
using UnityEngine;
using VRWeb.Core.VRML;

namespace Daltavio.VRWeb.Processes
{
    /// <summary>
    /// Fetches the launch address's VRML world when the scene starts.
    /// </summary>
    public class VRMLLauncher : MonoBehaviour
    {
        #region PrivateFields
        private VRMLFile m_File;
        #endregion
        #region PublicProperties
        /// <summary>
        /// Null until a fetched world has loaded.
        /// </summary>
        public VRMLFile File { get { return m_File; } }
        #endregion
        #region Builtins
        private IEnumerator Start()
        {
            UserSettings.global.CurrentUri = UserSettings.global.InitialLaunchUri;

            VRMLWebRequestProcess process = new VRMLWebRequestProcess(UserSettings.global.CurrentUri);
            yield return StartCoroutine(process.Run());

            m_File = process.File;
        }
        #endregion
    }
}
