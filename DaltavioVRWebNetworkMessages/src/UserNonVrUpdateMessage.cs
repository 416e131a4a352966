/*
 * Per-tick update for a non-VR user: the Guid string, a 28-byte transform, then a 4-byte count and
 * that many 8-byte animation entries. For example, three entries add 4 + 24 bytes after the
 * transform.
 */
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserNonVrUpdateMessage : BinaryData
    {
        public string Guid;
        public UserTransform Transform;
        public List<AnimationInformation> AnimationInfoQueue = new List<AnimationInformation>();
        
        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, Guid);
            // Transform must be set before serializing, because it has no default instance.
            data.AddRange(Transform.Serialize());

            AppendBytes(data, (uint)AnimationInfoQueue.Count);

            foreach (AnimationInformation info in AnimationInfoQueue)
            {
                data.AddRange(info.Serialize());
            }

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Guid = ReadString(data, ref offset);
            
            Transform = new UserTransform();
            Transform.Deserialize(data, ref offset);

            uint arraySize = ReadBytes<uint>(data, ref offset);
            // Cleared before filling, so a reused message holds only the entries just read, in the
            // order they were sent.
            AnimationInfoQueue.Clear();
            for(int i = 0; i < arraySize; i++)
            {
                AnimationInformation information = new AnimationInformation();
                information.Deserialize(data, ref offset);
                AnimationInfoQueue.Add(information);
            }
        }
    }
}
