using UnityEngine;

namespace Daltavio.VRWeb.Rig
{
    /// <summary>
    /// The teleporter's look: the destination marker prefab and the materials for a reachable and
    /// an unreachable spot.
    /// </summary>
    public class TeleporterSettings : ScriptableObject
    {
        #region SerializeFields
        /// <summary>
        /// HandRayVisualizor spawns one instance of this under its marker. The prefab's root needs
        /// a Renderer for the marker materials to apply.
        /// </summary>
        [SerializeField]
        private GameObject m_TeleporterDestionMarkerPrefab;

        /// <summary>
        /// The materials are assigned in pairs, marker and ray, on every UpdateVisuals, and a
        /// single flag picks the pair.
        /// </summary>
        [SerializeField]
        private Material m_TeleportationPossibleMarkerMat;

        [SerializeField]
        private Material m_TeleportationImpossibleMarkerMat;

        [SerializeField]
        private Material m_TeleportationPossibleRayMat;

        [SerializeField]
        private Material m_TeleportationImpossibleRayMat;
        #endregion
        #region PublicProperties
        public GameObject TeleporterDestionMarkerPrefab { get { return m_TeleporterDestionMarkerPrefab; } }
        public Material TeleportationPossibleMarkerMat { get { return m_TeleportationPossibleMarkerMat; } }
        public Material TeleportationImpossibleMarkerMat { get { return m_TeleportationImpossibleMarkerMat; } }
        public Material TeleportationPossibleRayMat { get { return m_TeleportationPossibleRayMat; } }
        public Material TeleportationImpossibleRayMat { get { return m_TeleportationImpossibleRayMat; } }
        #endregion
    }
}
