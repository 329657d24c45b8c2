namespace EldeTix.Prerequisites
{
    /// <summary>
    ///  A product the add-in needs, found from the registry and installed from its download when missing.
    /// </summary>
    public interface Prerequisite
    {
        DownloadAttribute getDownloadLink();

        string getProductName();

        bool isInstalled();

        bool requiredToInstall();

        /// <summary>
        ///  Returns the setup's exit code: 0 when installed.
        /// </summary>
        int install();

        void kill();
    }
}
