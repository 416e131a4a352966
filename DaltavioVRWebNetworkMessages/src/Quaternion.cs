/*
 * Represents a rotation as four floats, written as 16 bytes in X, Y, Z, W order, with conversions
 * to and from Unity's quaternion type.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class Quaternion : BinaryData
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Leaves all components at 0, which is not a unit rotation; Deserialize relies on this
        /// constructor before overwriting the fields.
        /// </summary>
        public Quaternion()
        {
        }

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, X);
            AppendBytes(data, Y);
            AppendBytes(data, Z);
            AppendBytes(data, W);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            X = ReadBytes<float>(data, ref offset);
            Y = ReadBytes<float>(data, ref offset);
            Z = ReadBytes<float>(data, ref offset);
            W = ReadBytes<float>(data, ref offset);
        }

        /// <summary>
        /// Copies the components one to one; Unity's constructor takes x, y, z, w in the same
        /// order, so a round trip keeps the values.
        /// </summary>
        public static Quaternion FromUnityQuaternion(UnityEngine.Quaternion quaternion)
        {
            return new Quaternion(quaternion.x, quaternion.y, quaternion.z, quaternion.w);
        }
        
        public UnityEngine.Quaternion GetUnityQuaternion()
        {
            return new UnityEngine.Quaternion(X,Y,Z,W);
        }
    }
}
