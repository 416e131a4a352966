/*
 * Holds the position and rotation for one body part or a user's root, 28 bytes on the wire: a
 * 12-byte vector, then a 16-byte quaternion.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserTransform : BinaryData
    {
        public Vector3 Position;
        public Quaternion Rotation;

        /// <summary>
        /// Converts the Unity values into the wire types component by component.
        /// </summary>
        public UserTransform(UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
        {
            this.Position = Vector3.FromUnityVector(position);
            this.Rotation = Quaternion.FromUnityQuaternion(rotation);
        }

        /// <summary>
        /// Leaves both fields null; Deserialize fills them, but Serialize needs them set first on
        /// an instance built this way.
        /// </summary>
        public UserTransform()
        {
 
        }

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            data.AddRange(Position.Serialize());
            data.AddRange(Rotation.Serialize());

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Position = new Vector3();
            Position.Deserialize(data, ref offset);

            Rotation = new Quaternion();
            Rotation.Deserialize(data, ref offset);
        }
    }
}
