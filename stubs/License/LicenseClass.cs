// Stand-in for the RenveZa licence COM library (RenveZa_License_TypeLib), which is not to be had here.
// It knows no licence and its registration always refuses, so Program.Main shows its message and exits.
namespace RenveZa_License_TypeLib
{
    public class LicenseClass
    {
        public int ERROR_LICENSE = 0;
        public int NO_LICENSE = 1;
        public int VALID_LICENSE = 2;
        public int LICENSE_CHECK_CANCELED = 3;
        public int INVALID_LICENSE = 4;

        public int HaveLicense(string appName)
        {
            return NO_LICENSE;
        }

        public bool GetNewLicense(string appName)
        {
            return false;
        }

        public int CheckLicense(string appName)
        {
            return INVALID_LICENSE;
        }

        public bool IsCancelationLimitExpired(string appName)
        {
            return true;
        }

        public void ShowExpirationWarning(string appName)
        {
        }

        public string GetLicenseProperty(string appName, string propertyName)
        {
            return "";
        }

        public string GetExpirationDateString(string appName)
        {
            return "";
        }
    }
}
