using System;
using System.Collections.Generic;

namespace VRWeb.Core.HopperRoot
{
    /// <summary>
    /// Registry of the scene's services, one for each type.
    /// </summary>
    public static class HopperRoot
    {
        private static readonly Dictionary<Type, object> m_Registered = new Dictionary<Type, object>();

        /// <summary>
        /// Registered under the object's own type; a later object of that type replaces it.
        /// </summary>
        public static void Register(object service)
        {
            m_Registered[service.GetType()] = service;
        }

        /// <summary>
        /// Null while nothing of type T is registered.
        /// </summary>
        public static T Get<T>() where T : class
        {
            return m_Registered.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }
    }
}
