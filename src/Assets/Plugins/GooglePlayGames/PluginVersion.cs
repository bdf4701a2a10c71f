namespace GooglePlayGames
{
    /// <summary>
    /// Plugin version information. This is different from the library version
    /// (ie, the version of shared library GooglePlayGames is a part of). They
    /// are usually the same, but the plugin version file can be updated with
    /// hotfixes that need to run on other library versions.
    /// </summary>
    public class PluginVersion
    {
        public const int VersionInt = 2306;
        public const string VersionString = "0.9.02";
        public const long MinGmsCoreVersionCode = 4452000;
    }
}
