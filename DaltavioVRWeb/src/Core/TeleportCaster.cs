/*
 * Base for teleport casters. A subclass's CastRay fills the protected destination, segment list
 * and possibility flag, and the read-only properties expose them to visuals such as
 * HandRayVisualizor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Daltavio.VRWeb.Core
{
    public abstract class TeleportCaster : MonoBehaviour
    {
        #region PublicProperties
        public Vector3 Destination { get { return m_Destination; } }
        public Quaternion DestinationRotation { get { return m_DestinationRotation; } }
        /// <summary>
        /// Each read copies the list into a new array, so callers can keep it, but every read
        /// allocates.
        /// </summary>
        public Vector3[] RaySegments { get { return m_RaySegments.ToArray(); } }
        public bool TeleportationPossible { get { return m_TeleportationPossible; } }
        #endregion
        #region SerializeFields
        [SerializeField]
        protected LayerMask m_TeleportLayerMask;

        [SerializeField]
        protected LayerMask m_RaycastLayerMask;
        #endregion
        #region Protected Fields
        protected Vector3 m_Destination = Vector3.zero;
        protected Quaternion m_DestinationRotation = Quaternion.identity;
        protected List<Vector3> m_RaySegments = new List<Vector3>(500);
        /// <summary>
        /// Reads as true before any cast has run.
        /// </summary>
        protected bool m_TeleportationPossible = true;
        #endregion
        public abstract void CastRay();
    }
}
