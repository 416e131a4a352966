/*
 * Signals that a user left; the message carries only the user's Guid as one length-prefixed UTF-8
 * string.
 */
namespace Daltavio.VRWeb.NetworkMessages
{
    public class UserDisconnectMessage : BinaryData
    {
        public string Guid;

        public override byte[] Serialize()
        {
            var data = new System.Collections.Generic.List<byte>();

            AppendBytes(data, Guid);

            return data.ToArray();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Guid = ReadString(data, ref offset);
        }
    }
}
