/*
 * Carries one animation parameter as an id and a float value, written as 8 bytes: a 4-byte int,
 * then a 4-byte float, read back in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class AnimationInformation : BinaryData
    {
        public int AnimationId;
        public float AnimationValue;

        public AnimationInformation(){}

        public AnimationInformation(int animationId, float animationValue)
        {
            AnimationId = animationId;
            AnimationValue = animationValue;
        }

        /// <summary>
        /// Reads the Animator parameter with this id as a bool and stores 1 or 0, so this
        /// constructor only captures bool parameters.
        /// </summary>
        public AnimationInformation(int animationId, Animator animator)
        {
            this.AnimationId = animationId;
            AnimationValue = animator.GetBool(animationId) ? 1f : 0f;
        }

        public override byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            AppendBytes(data, AnimationId);
            AppendBytes(data, AnimationValue);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            AnimationId = ReadBytes<int>(data, ref offset);
            AnimationValue = ReadBytes<float>(data, ref offset);
        }
    }
}
