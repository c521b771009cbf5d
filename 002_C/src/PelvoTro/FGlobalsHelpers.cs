/*
 * Holds build details for the running program: a version string built on the first request and
 * cached, and an executable path that comes either from the platform or from the caller.
 */
namespace PelvoTro
{
    public class FMBuildInfo
    {
        public FMBuildInfo()
        {
            this.m_buildStr = "";
            this.m_bFileChecked = false;
            // The platform fills the path by reference, with 1024 as the size limit it is given.
            GlobalMembers.g_pPlatform.getAppPath(ref this.m_pExeName, 1024);
        }

        public FMBuildInfo(string p_exeName)
        {
            this.m_buildStr = "";
            this.m_bFileChecked = false;

            // A name of 1024 characters or more is rejected with an error message, and m_pExeName
            // is left unassigned.
            if (p_exeName.Length < 1024)
            {
                this.m_pExeName = p_exeName;
                return;
            }

            helper.showError(new string[] { "FMBuildInfo ERROR: exe name too long \n" });
        }

        public string getBuildNumberString()
        {
            // Only the first call builds the string; every later call returns the cached value.
            if (this.m_bFileChecked)
            {
                return this.m_buildStr;
            }

            this.m_bFileChecked = true;

            string appVersion = "1.0.8";
            this.m_buildStr = string.Format("{0}", appVersion);

            return this.m_buildStr;
        }

        private bool isNorthAmericanBuild()
        {
            return false;
        }

        private bool isRestOfWorldBuild()
        {
            return false;
        }

        private bool m_bFileChecked;

        private string m_buildStr;

        private string m_pExeName;
    }
}
