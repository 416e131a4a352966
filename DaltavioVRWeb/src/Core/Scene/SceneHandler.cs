using UnityEngine;
using UnityEngine.SceneManagement;

namespace VRWeb.Core.Scene
{
    // Inside VRWeb.Core the name HopperRoot means the namespace, so the class is imported here.
    using VRWeb.Core.HopperRoot;

    public class SceneHandler : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private string m_SettingsRoomScene = "SettingsRoom";
        #endregion
        #region Builtins
        private void Awake()
        {
            HopperRoot.Register(this);
        }
        #endregion

        public void EnterSettingsRoom()
        {
            SceneManager.LoadScene(m_SettingsRoomScene);
        }
    }
}
