/*
 * Peeks at the message type in the first two bytes of a buffer, reading the Int16 in the machine's
 * byte order, as BinaryMessage wrote it.
 */
using System;

namespace Daltavio.VRWeb.NetworkMessages
{
    public static class MessageFactory
    {

        public static MessageType GetMessageTypeFromBytes(byte[] data)
        {
            if (data.Length < 2)
            {
                throw new ArgumentException("Invalid message data: too short to contain message type");
            }

            return (MessageType)BitConverter.ToInt16(data, 0);
        }
    }
}
