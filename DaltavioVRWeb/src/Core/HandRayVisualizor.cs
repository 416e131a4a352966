/*
 * Draws a teleport arc and a destination marker from the state of a TeleportCaster. Awake caches
 * the LineRenderer on the ray object. Start creates the marker prefab from the settings as a child
 * of the marker object, caches its Renderer and hides both visuals. A caller then toggles them
 * with Show and Hide. Each UpdateVisuals call moves the marker, copies the arc points into the
 * line and picks materials by whether teleporting is possible. UpdateVisuals relies on Start
 * having run first, because SetStyle uses the marker renderer set in Setup.
 */
using Daltavio.VRWeb.Rig;
using UnityEngine;

namespace Daltavio.VRWeb.Core
{
    public class HandRayVisualizor : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private GameObject m_RayVisual;

        [SerializeField]
        private GameObject m_DestinationMarker;
        #endregion
        #region PrivateFields
        private LineRenderer m_RayRenderer;

        private Renderer m_DestinationMarkerRenderer;

        [SerializeField]
        private TeleporterSettings m_TeleporterSettings;
        #endregion
        #region Builtins

        private void Awake()
        {
            // The ray object must carry a LineRenderer; it is fetched once here and reused by
            // UpdateArcVisual and SetStyle.
            m_RayRenderer = m_RayVisual.GetComponent<LineRenderer>();
        }

        private void Start()
        {
            Setup();
        }
        #endregion

        #region Show - Hide ...
        public void Show()
        {
            m_RayVisual.SetActive(true);
            m_DestinationMarker.SetActive(true);
        }

        public void Hide()
        {
            m_RayVisual.SetActive(false);
            m_DestinationMarker.SetActive(false);
        }
        #endregion
        #region Updating
        public void UpdateVisuals(TeleportCaster caster)
        {
            SetMarkerPositionAndRotation(caster.Destination, caster.DestinationRotation);
            // Each read of caster.RaySegments builds a fresh array from the caster's list.
            UpdateArcVisual(caster.RaySegments);
            SetStyle(caster.TeleportationPossible);
        }
        #endregion
        #region Setup
        private void Setup()
        {
            // The marker is parented under the marker object, so moving or deactivating that
            // object moves or hides the visible marker with it.
            GameObject markerInstance = Instantiate(m_TeleporterSettings.TeleporterDestionMarkerPrefab, m_DestinationMarker.transform);
            m_DestinationMarkerRenderer = markerInstance.GetComponent<Renderer>();
            // Both visuals stay hidden until a caller invokes Show.
            Hide();
        }
        #endregion
        #region Helpers
        private void SetMarkerPositionAndRotation(Vector3 postion, Quaternion rotation)
        {
            m_DestinationMarker.transform.SetPositionAndRotation(postion, rotation);
        }

        private void UpdateArcVisual(Vector3[] raySegments)
        {
            // The count is set before SetPositions so the line holds exactly the arc's points,
            // with no leftovers from a longer earlier arc.
            m_RayRenderer.positionCount = raySegments.Length;
            m_RayRenderer.SetPositions(raySegments);
        }

        private void SetStyle(bool teleportationPossible)
        {
            // One flag selects both material pairs, so marker and ray always switch style
            // together.
            m_DestinationMarkerRenderer.material = teleportationPossible ? m_TeleporterSettings.TeleportationPossibleMarkerMat : m_TeleporterSettings.TeleportationImpossibleMarkerMat;
            m_RayRenderer.material = teleportationPossible ? m_TeleporterSettings.TeleportationPossibleRayMat : m_TeleporterSettings.TeleportationImpossibleRayMat;
        }
        #endregion
    }
}
