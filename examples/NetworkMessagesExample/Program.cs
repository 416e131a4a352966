using System;
using Daltavio.VRWeb.NetworkMessages;

namespace NetworkMessagesExample
{
    /// <summary>
    /// Frames a UserJoinMessage from the command line, prints its bytes, reads the type back and
    /// decodes it again.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: NetworkMessagesExample <guid> <avatar link> <avatar model>");
                return 2;
            }

            UserJoinMessage join = new UserJoinMessage { Guid = args[0], AvatarLink = args[1], AvatarModel = args[2] };
            byte[] bytes = new BinaryMessage<UserJoinMessage>(MessageType.UserJoin, join).Serialize();
            Console.WriteLine($"bytes: {Convert.ToHexString(bytes)}");

            MessageType type = MessageFactory.GetMessageTypeFromBytes(bytes);
            Console.WriteLine($"type: {type}");

            BinaryMessage<UserJoinMessage> decoded = new BinaryMessage<UserJoinMessage>(type, new UserJoinMessage());
            int offset = 0;
            decoded.Deserialize(bytes, ref offset);
            UserJoinMessage payload = decoded.MessagePayload;
            Console.WriteLine($"guid: {payload.Guid}");
            Console.WriteLine($"avatar link: {payload.AvatarLink}");
            Console.WriteLine($"avatar model: {payload.AvatarModel}");
            Console.WriteLine($"start position: ({payload.StartPosition.X}, {payload.StartPosition.Y}, {payload.StartPosition.Z})");
            Console.WriteLine($"transferred: {payload.IsTransferred}");
            return 0;
        }
    }
}
