using UnityEngine;

namespace Daltavio.VRWeb.Core.Rig
{
    /// <summary>
    /// Aims and shows the teleport arc each frame while the stick is held forward, and hides it
    /// once the stick is released. The controller's reader fills Input.
    /// </summary>
    public class Teleporter : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private TeleportCaster m_Caster;

        [SerializeField]
        private HandRayVisualizor m_Visualizor;
        #endregion
        #region PrivateFields
        private ControllerInput m_Input = new ControllerInput();
        #endregion
        #region PublicProperties
        public ControllerInput Input { get { return m_Input; } }
        #endregion
        #region Builtins
        private void Update()
        {
            if (m_Input.StickForward)
            {
                m_Caster.CastRay();
                m_Visualizor.Show();
                m_Visualizor.UpdateVisuals(m_Caster);
            }
            else
            {
                m_Visualizor.Hide();
            }
        }
        #endregion
    }
}
