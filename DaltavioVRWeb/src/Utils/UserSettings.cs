namespace Daltavio.VRWeb.Utils
{
    /// <summary>
    /// The user's addresses and the params that are kept from one scene to the next.
    /// </summary>
    public class UserSettings
    {
        public static UserSettings global = new UserSettings();

        #region PublicProperties
        public string CurrentUri { get; set; }
        public string InitialLaunchUri { get; set; }
        public PersistentParams PersistentParams { get; } = new PersistentParams();
        #endregion
    }
}
