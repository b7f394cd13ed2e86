/*
 * Fourteen license check outcomes; NotChecked is 0, so an unset or default LicenseStatus reads as
 * NotChecked.
 */
namespace Licensing
{
	internal enum LicenseStatus
	{
		NotChecked,
		Licensed,
		EvaluationMode,
		EvaluationExpired,
		LicenseFileNotFound,
		HardwareNotMatched,
		InvalidSignature,
		ServerValidationFailed,
		Deactivated,
		Reactivated,
		FloatingLicenseUserExceeded,
		FloatingLicenseServerError,
		FullVersionExpired,
		FloatingLicenseServerTimeout
	}
}
