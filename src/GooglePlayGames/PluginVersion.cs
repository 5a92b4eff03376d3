namespace GooglePlayGames
{
    /// <summary>
    /// Plugin version constants; keys are compared as strings, so they keep their leading zeros.
    /// </summary>
    public class PluginVersion
    {
        public const string VersionKeyCPP        = "00911";  // the PLAY_SERVICES_VERSION_CLASS_KEY at generation
        public const string VersionKeyU5         = "00915";  // The Unity version consuming the plugin jar
        public const string VersionKey27Patch    = "00927a"; // PLAY_SERVICES_VERSION_CLASS_KEY + suffix for 2.7 compatibility patch
        public const string VersionKeyJarResolver = "00928";  // For detecting PlayServicesSupport capability in jar resolver.
        public const string VersionKeyNativeCRM  = "00930";  // For capability detection native CRM support for google sign-in
        public const string VersionKeyJNIStats   = "00934";  // For detecting caching of FindClass, GetMethodId - on back end.
        public const string VersionKeyJarResolverDLL = "00935"; // For detecting JAR resolver dll capability

        // DO NOT CHANGE THIS WITHOUT REVIEWING IT
        public const int VersionInt              = 2404;
        /// <summary>
        /// VersionString and VersionKey describe one release and change together.
        /// </summary>
        public const string VersionString        = "0.9.64";
        public const string VersionKey           = "00964";  // Unity builder release

        // Minimum GMS core version code: 10MMmmppp.
        public const int MinGmsCoreVersionCode   = 10200000;
        /// <summary>
        /// Device play services must satisfy this constraint; read with MinGmsCoreVersionCode
        /// above.
        /// </summary>
        public const string PlayServicesVersionConstraint = "10+";    // device versions must be >= this constraint in SemVer format.
    }
}
