using UnityEngine;

namespace Daltavio.UI
{
    /// <summary>
    /// The scene's icons, reachable through Instance once Awake has run.
    /// </summary>
    public class IconProvider : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private Sprite m_DownloadProcess;
        #endregion
        #region PublicProperties
        public static IconProvider Instance { get; private set; }
        public Sprite DownloadProcess { get { return m_DownloadProcess; } }
        #endregion
        #region Builtins
        private void Awake()
        {
            Instance = this;
        }
        #endregion
    }
}
