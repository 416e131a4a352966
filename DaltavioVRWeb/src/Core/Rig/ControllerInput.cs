/*
 * Holds one controller's input state as plain fields. Each setter overwrites a single field, with
 * no validation and no derived values. A value therefore persists until it is set again, and
 * before any set it reads as false, 0 or Vector2.zero. Only TriggerPressed and StickForward are
 * exposed for reading.
 */
using UnityEngine;

namespace Daltavio.VRWeb.Core.Rig
{
    public class ControllerInput
    {
        /// <summary>
        /// Analog trigger amount, stored as given with no range check.
        /// </summary>
        private float m_Trigger;
        private bool m_TriggerPressed;
        private Vector2 m_Stick = Vector2.zero;
        private bool m_StickClicked;
        private bool m_StickReleased;
        /// <summary>
        /// The four stick direction flags are set separately from the stick vector; nothing here
        /// derives them from it.
        /// </summary>
        private bool m_StickForward;
        private bool m_StickBackward;
        private bool m_StickLeft;
        private bool m_StickRight;
        private bool m_PadClicked;
        private bool m_PadTouched;
        private Vector2 m_Pad = Vector2.zero;
        private bool m_PadForward;
        private bool m_PadBackward;
        private bool m_PadLeft;
        private bool m_PadRight;
        private float m_Grab;
        //touch buttons
        private bool m_PrimaryButton;
        private bool m_SecondaryButton;

        #region PublicProperties
        /// <summary>
        /// Both properties return the last stored value unchanged.
        /// </summary>
        public bool TriggerPressed { get { return m_TriggerPressed; } }
        public bool StickForward { get { return m_StickForward; } }
        #endregion
        public void SetTrigger(float value) { m_Trigger = value; }
        public void SetTriggerPressed(bool value) { m_TriggerPressed = value; }
        public void SetStick(Vector2 value) { m_Stick = value; }
        public void SetStickClicked(bool value) { m_StickClicked = value; }
        public void SetStickReleased(bool value) { m_StickReleased = value; }
        /// <summary>
        /// Because StickForward is not computed from SetStick, a caller must set both to keep them
        /// consistent.
        /// </summary>
        public void SetStickForward(bool value) { m_StickForward = value; }
        public void SetStickBackward(bool value) { m_StickBackward = value; }
        public void SetStickLeft(bool value) { m_StickLeft = value; }
        public void SetStickRight(bool value) { m_StickRight = value; }
        public void SetPad(Vector2 value) { m_Pad = value; }
        /// <summary>
        /// SetPadPressed writes the m_PadClicked field.
        /// </summary>
        public void SetPadPressed(bool value) { m_PadClicked = value; }
        public void SetPadTouched(bool value) { m_PadTouched = value; }
        public void SetPadForward(bool value) { m_PadForward = value; }
        public void SetPadBackward(bool value) { m_PadBackward = value; }
        public void SetPadLeft(bool value) { m_PadLeft = value; }
        public void SetPadRight(bool value) { m_PadRight = value; }
        public void SetGrab(float value) { m_Grab = value; }
        public void SetPrimaryButton(bool value) { m_PrimaryButton = value; }
        public void SetSecondaryButton(bool value) { m_SecondaryButton = value; }
    }
}
