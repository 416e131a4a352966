using System.Collections.Generic;

namespace Daltavio.VRWeb.Utils
{
    /// <summary>
    /// Named values handed on to the next scene, for example "failedVRML" to the settings room.
    /// </summary>
    public class PersistentParams
    {
        private readonly Dictionary<string, string> m_StringParams = new Dictionary<string, string>();

        public void ClearAllParams()
        {
            m_StringParams.Clear();
        }

        /// <summary>
        /// A value already held under that name is replaced.
        /// </summary>
        public void AddStringParam(string name, string value)
        {
            m_StringParams[name] = value;
        }

        /// <summary>
        /// Null when nothing is held under that name.
        /// </summary>
        public string GetStringParam(string name)
        {
            return m_StringParams.TryGetValue(name, out string value) ? value : null;
        }
    }
}
