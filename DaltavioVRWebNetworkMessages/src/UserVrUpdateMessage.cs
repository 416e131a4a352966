/*
 * Per-tick update for a VR user: the Guid, followed by six 28-byte transforms for the root, head,
 * left and right feet, and left and right hands, 168 bytes after the string. The order in
 * Serialize and Deserialize is the only thing that ties the bytes to body parts, so both must
 * change together.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserVrUpdateMessage : BinaryData
    {
        public string Guid;
        /// <summary>
        /// All six transforms must be non-null when serializing, because none are created by
        /// default.
        /// </summary>
        public UserTransform Transform;
        public UserTransform HeadTransform;
        public UserTransform LeftFeetTransform;
        public UserTransform RightFeetTransform;
        public UserTransform LeftHandTransform;
        public UserTransform RightHandTransform;

        public override byte[] Serialize()
        {
            var data = new List<byte>();
            
            AppendBytes(data, Guid);
            data.AddRange(Transform.Serialize());
            data.AddRange(HeadTransform.Serialize());
            data.AddRange(LeftFeetTransform.Serialize());
            data.AddRange(RightFeetTransform.Serialize());
            data.AddRange(LeftHandTransform.Serialize());
            data.AddRange(RightHandTransform.Serialize());

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Guid = ReadString(data, ref offset);

            // Each transform is a new instance, which replaces any earlier object rather than
            // filling it.
            Transform = new UserTransform();
            Transform.Deserialize(data, ref offset);
            HeadTransform = new UserTransform();
            HeadTransform.Deserialize(data, ref offset);
            LeftFeetTransform = new UserTransform();
            LeftFeetTransform.Deserialize(data, ref offset);
            RightFeetTransform = new UserTransform();
            RightFeetTransform.Deserialize(data, ref offset);
            LeftHandTransform = new UserTransform();
            LeftHandTransform.Deserialize(data, ref offset);
            RightHandTransform = new UserTransform();
            RightHandTransform.Deserialize(data, ref offset);
        }
    }
}
