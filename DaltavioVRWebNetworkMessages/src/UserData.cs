/*
 * Describes one user for a join notice: identity and avatar strings, a VR flag, and the raw bytes
 * of that user's last message, stored as a 4-byte count plus contents.
 */
using System;
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserData : BinaryData
    {
        public string Guid;
        public string AvatarLink;
        public string AvatarModel;
        public bool IsVrMessage;
        public byte[] LastMessage;

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, Guid);
            AppendBytes(data, AvatarLink);
            AppendBytes(data, AvatarModel);
            // A bool marshals to 4 bytes, not 1.
            AppendBytes(data, IsVrMessage);
            // LastMessage must be non-null; an empty array writes just a zero count.
            AppendBytes(data, (uint)LastMessage.Length);
            data.AddRange(LastMessage);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Guid = ReadString(data, ref offset);
            AvatarLink = ReadString(data, ref offset);
            AvatarModel = ReadString(data, ref offset);
            IsVrMessage = ReadBytes<bool>(data, ref offset);

            uint length = ReadBytes<uint>(data, ref offset);
            // The comparison is done in long, so a count near uint.MaxValue cannot overflow the
            // check before the copy.
            if (length > (long)data.Length - offset)
            {
                throw new InvalidOperationException("Not enough data to read");
            }
            LastMessage = new byte[length];
            Buffer.BlockCopy(data, offset, LastMessage, 0, (int)length);
            offset += (int)length;
        }
    }
}
