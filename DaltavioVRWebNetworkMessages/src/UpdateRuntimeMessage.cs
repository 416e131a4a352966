/*
 * Bundles one tick of shared world state: the tick rate, the VR and non-VR user updates, named
 * object transforms and queued event strings. Each collection is written as a 4-byte count
 * followed by its items back to back, in that fixed order, and read back in the same order from
 * one running offset. With all collections empty, the message is 20 bytes: the tick rate and four
 * zero counts.
 */
using System;
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class UpdateRuntimeMessage : BinaryData
    {
        public int TickRate;
        public List<UserVrUpdateMessage> VrUsers = new List<UserVrUpdateMessage>();
        public List<UserNonVrUpdateMessage> NonVrUsers = new List<UserNonVrUpdateMessage>();
        public List<Tuple<string, ObjectTransform>> AllObjects = new List<Tuple<string, ObjectTransform>>();
        /// <summary>
        /// Serialize only enumerates the queue, so sending does not empty it, and items go out
        /// front to back.
        /// </summary>
        public Queue<string> EventStack = new Queue<string>();

        public override byte[] Serialize()
        {
            var data = new List<byte>();

            AppendBytes(data, TickRate);

            AppendBytes(data, (uint)VrUsers.Count);
            foreach (UserVrUpdateMessage vrMessage in VrUsers)
                data.AddRange(vrMessage.Serialize());

            AppendBytes(data, (uint)NonVrUsers.Count);
            foreach (UserNonVrUpdateMessage nonVrUser in NonVrUsers)
                data.AddRange(nonVrUser.Serialize());

            AppendBytes(data, (uint)AllObjects.Count);
            foreach (Tuple<string, ObjectTransform> objectTransform in AllObjects)
            {
                // The object id comes first as a length-prefixed string, then its 40-byte
                // transform.
                AppendBytes(data, objectTransform.Item1);
                data.AddRange(objectTransform.Item2.Serialize());
            }

            AppendBytes(data, (uint)EventStack.Count);
            foreach (string message in EventStack)
            {
                AppendBytes(data, message);
            }

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            TickRate = ReadBytes<int>(data, ref offset);

            uint vrLength = ReadBytes<uint>(data, ref offset);

            // Lists are cleared before reading, so a reused instance holds only this message's
            // entries.
            VrUsers.Clear();

            // The uint count and i both widen to long in the comparison; a count larger than the
            // data makes a nested read throw once the bytes run out.
            for (int i = 0; i < vrLength; i++)
            {
                UserVrUpdateMessage vrMessage = new UserVrUpdateMessage();
                vrMessage.Deserialize(data, ref offset);
                VrUsers.Add(vrMessage);
            }

            uint nonVrLength = ReadBytes<uint>(data, ref offset);

            NonVrUsers.Clear();

            for (int i = 0; i < nonVrLength; i++)
            {
                UserNonVrUpdateMessage nonVrMessage = new UserNonVrUpdateMessage();
                nonVrMessage.Deserialize(data, ref offset);
                NonVrUsers.Add(nonVrMessage);
            }

            uint objectsLength = ReadBytes<uint>(data, ref offset);

            AllObjects.Clear();

            for (int i = 0; i < objectsLength; i++)
            {
                string objectID = ReadString(data, ref offset);
                
                ObjectTransform transform = new ObjectTransform();
                transform.Deserialize(data, ref offset);

                AllObjects.Add(new Tuple<string, ObjectTransform>(objectID, transform));
            }

            uint eventStackLength = ReadBytes<uint>(data, ref offset);
            EventStack.Clear();
            for (int i = 0; i < eventStackLength; i++)
            {
                // Enqueue keeps the sender's front-to-back order.
                EventStack.Enqueue(ReadString(data, ref offset));
            }
        }
    }
}
