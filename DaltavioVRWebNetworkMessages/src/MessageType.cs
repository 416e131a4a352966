namespace Daltavio.VRWeb.NetworkMessages
{
    /// <summary>
    /// The 2-byte header of a BinaryMessage: one member per payload class.
    /// </summary>
    public enum MessageType : short
    {
        RuntimeServerRequest,
        RuntimeServerRequestResponse,
        Error,
        UserJoin,
        UserJoined,
        UserChangeAvatar,
        UserDisconnect,
        UserVrUpdate,
        UserNonVrUpdate,
        UpdateRuntime
    }
}
