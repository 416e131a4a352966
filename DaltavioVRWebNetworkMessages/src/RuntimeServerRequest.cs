/*
 * A request with no payload bytes, so wrapped in a BinaryMessage it is only the 2-byte type.
 */
namespace Daltavio.VRWeb.NetworkMessages
{
    public class RuntimeServerRequest : BinaryData
    {
        public override byte[] Serialize()
        {
            return System.Array.Empty<byte>();
        }

        public override void Deserialize(byte[] data, ref int offset)
        {
        }
    }
}
