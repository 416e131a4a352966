/*
 * Announces a user's new avatar as three length-prefixed strings in fixed order: Guid, AvatarLink,
 * then AvatarModel. None of them may be null when serialized.
 */
using System.Collections.Generic;
namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserChangeAvatarMessage : BinaryData
    {
        public string Guid;
        public string AvatarLink;
        public string AvatarModel;

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, Guid);
            AppendBytes(data, AvatarLink);
            AppendBytes(data, AvatarModel);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            // This order must match Serialize, because the strings carry no field tags.
            Guid = ReadString(data, ref offset);
            AvatarLink = ReadString(data, ref offset);
            AvatarModel = ReadString(data, ref offset);
        }
    }
}
