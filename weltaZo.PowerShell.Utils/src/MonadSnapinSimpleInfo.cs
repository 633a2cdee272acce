namespace weltaZo.PowerShell.Utils
{
    /// <summary>
    /// A snap-in or module as the running shell lists it.
    /// </summary>
    public class MonadSnapinSimpleInfo : IMonadSnapinSimpleInfo
    {
        public MonadSnapinSimpleInfo(string name, string psVersion, SnapinType type, string version)
        {
            Name = name;
            PSVersion = psVersion;
            Type = type;
            Version = version;
        }

        public string Name { get; }

        public string PSVersion { get; }

        public SnapinType Type { get; }

        public string Version { get; }
    }
}
