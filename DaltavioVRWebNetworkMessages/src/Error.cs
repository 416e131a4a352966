/*
 * Holds error text whose bytes are just one length-prefixed UTF-8 string; a null ErrorMessage
 * cannot be serialized.
 */
namespace Daltavio.VRWeb.NetworkMessages
{
    public class Error : BinaryData
    {
        public string ErrorMessage { get; set; }

        public override byte[] Serialize()
        {
            return StringToBytes(ErrorMessage);
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
            ErrorMessage = ReadString(data, ref offset);
        }
    }
}
