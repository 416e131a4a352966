namespace VRWeb.Core.VRML
{
    /// <summary>
    /// A loaded VRML world: the version from its header line and the whole text.
    /// </summary>
    public class VRMLFile
    {
        #region PublicProperties
        public string Version { get; }
        public string Text { get; }
        #endregion

        public VRMLFile(string version, string text)
        {
            Version = version;
            Text = text;
        }
    }
}
