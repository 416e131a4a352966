/*
 * Wraps a payload with a 2-byte message type in front. The payload bytes follow directly with no
 * length, so the reader must know the payload type before decoding, and MessageFactory gets that
 * type by reading those first two bytes.
 */
using System;
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public class BinaryMessage<T> : BinaryData where T : BinaryData, new()
    {
        public MessageType MessageType { get; private set; }
        public T MessagePayload { get; private set; }

        public BinaryMessage(MessageType messageType, T payload)
        {
            this.MessageType = messageType;
            this.MessagePayload = payload;
        }

        public override byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            AppendBytes(data, (short)this.MessageType);
            AppendBytes(data, MessagePayload.Serialize());

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            this.MessageType = (MessageType)ReadBytes<Int16>(data, ref offset);

            // The payload is filled in place, so it must be non-null before this call.
            MessagePayload.Deserialize(data, ref offset);
        }
    }
}
