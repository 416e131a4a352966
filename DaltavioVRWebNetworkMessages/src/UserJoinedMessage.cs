/*
 * Lists users as a 4-byte count followed by UserData records back to back, with no per-record
 * length, so each record's Deserialize must consume exactly what its Serialize wrote.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserJoinedMessage : BinaryData
    {
        public List<UserData> UsersData = new List<UserData>();

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            // Amount of users
            AppendBytes(data, (uint)this.UsersData.Count);

            foreach (UserData userData in UsersData)
            {
                data.AddRange(userData.Serialize());
            }

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            uint usersCount = ReadBytes<uint>(data, ref offset);

            // Cleared first so that reuse replaces entries rather than appending; a zero count
            // leaves an empty list.
            this.UsersData.Clear();
            for (int i = 0; i < usersCount; i++)
            {
                UserData userData = new UserData();
                userData.Deserialize(data, ref offset);
                UsersData.Add(userData);
            }
        }
    }
}
