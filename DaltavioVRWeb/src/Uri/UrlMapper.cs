using System;
using UnityEngine;
using VRWeb.Core.HopperRoot;

namespace vrweb.toolkit.uri
{
    /// <summary>
    /// Maps addresses that start with m_FromUrl onto m_ToUrl, keeping the rest of the address.
    /// </summary>
    public class UrlMapper : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private string m_FromUrl;

        [SerializeField]
        private string m_ToUrl;
        #endregion
        #region Builtins
        private void Awake()
        {
            HopperRoot.Register(this);
        }
        #endregion

        /// <summary>
        /// Any other address, null and empty included, is returned unchanged.
        /// </summary>
        public string MappedUrl(string url)
        {
            if (string.IsNullOrEmpty(m_FromUrl) || string.IsNullOrEmpty(url) || !url.StartsWith(m_FromUrl, StringComparison.Ordinal))
            {
                return url;
            }

            return m_ToUrl + url.Substring(m_FromUrl.Length);
        }
    }
}
