/*
 * Holds the position, rotation and scale of an object, serialized as 40 bytes: 12 for the position
 * vector, 16 for the rotation quaternion and 12 for the scale.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class ObjectTransform : BinaryData
    {
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Scale;

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            data.AddRange(Position.Serialize());
            data.AddRange(Rotation.Serialize());
            data.AddRange(Scale.Serialize());

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            // New instances are created before reading, so fields that were null get filled and
            // earlier objects are replaced rather than overwritten.
            Position = new Vector3();
            Position.Deserialize(data, ref offset);

            Rotation = new Quaternion();
            Rotation.Deserialize(data, ref offset);

            Scale = new Vector3();
            Scale.Deserialize(data, ref offset);
        }
    }
}
