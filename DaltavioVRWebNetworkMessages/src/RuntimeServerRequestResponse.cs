/*
 * Answers the request with one Url string, encoded as a 4-byte length followed by its UTF-8 bytes.
 */
namespace Daltavio.VRWeb.NetworkMessages
{
    public class RuntimeServerRequestResponse : BinaryData
    {
        public string Url { get; set; }

        public override byte[] Serialize()
        {
            return StringToBytes(Url);
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            Url = ReadString(data, ref offset);
        }
    }
}
