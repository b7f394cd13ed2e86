namespace Licensing
{
    /// <summary>
    /// Raised when a licence check ends, with its result (LicenseManager.OnLicenseChecked).
    /// </summary>
    internal delegate void LicenseCheckCallback(LicenseStatus status);

    /// <summary>
    /// Raised when the floating licence server does not answer (LicenseManager.OnFloatingTimeout).
    /// </summary>
    internal delegate void FloatingTimeoutCallback(object state);
}
