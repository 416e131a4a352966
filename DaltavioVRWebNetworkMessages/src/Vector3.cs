/*
 * A three-float vector written as 12 bytes in X, Y, Z order, with conversions to and from Unity's
 * Vector3.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class Vector3 : BinaryData
    {
        public float X;
        public float Y;
        public float Z;

        /// <summary>
        /// Starts at the origin, so default-constructed fields serialize as zeros.
        /// </summary>
        public Vector3()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, X);
            AppendBytes(data, Y);
            AppendBytes(data, Z);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            X = ReadBytes<float>(data, ref offset);
            Y = ReadBytes<float>(data, ref offset);
            Z = ReadBytes<float>(data, ref offset);
        }

        /// <summary>
        /// Copies x, y and z one to one, and GetUnityVector reverses the conversion without loss.
        /// </summary>
        public static Vector3 FromUnityVector(UnityEngine.Vector3 vector3)
        {
            return new Vector3(vector3.x, vector3.y, vector3.z);
        }
        
        public UnityEngine.Vector3 GetUnityVector()
        {
            return new UnityEngine.Vector3(X,Y,Z);
        }
    }
}
