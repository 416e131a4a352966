/*
 * Announces one joining user: the Guid, a 12-byte start position, avatar link and model strings,
 * and a transferred flag that takes 4 bytes as a marshaled bool.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserJoinMessage : BinaryData
    {
        public string Guid;
        /// <summary>
        /// Initialized to the origin, so Serialize has a vector even if the caller sets none.
        /// </summary>
        public Vector3 StartPosition = new Vector3();
        public string AvatarLink;
        public string AvatarModel;
        public bool IsTransferred;

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, Guid);
            data.AddRange(StartPosition.Serialize());
            AppendBytes(data, AvatarLink);
            AppendBytes(data, AvatarModel);
            AppendBytes(data, IsTransferred);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Guid = ReadString(data, ref offset);

            StartPosition = new Vector3();
            StartPosition.Deserialize(data, ref offset);
            
            AvatarLink = ReadString(data, ref offset);
            AvatarModel = ReadString(data, ref offset);
            // Read last to match the order in Serialize.
            IsTransferred = ReadBytes<bool>(data, ref offset);
        }
    }
}
