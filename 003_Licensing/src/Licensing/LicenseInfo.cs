namespace Licensing
{
    /// <summary>
    /// Licence data. Only LicenseManager's static constructor creates one, after a passing token
    /// test; no member is read.
    /// </summary>
    internal class LicenseInfo
    {
        public LicenseInfo()
        {
        }
    }
}
