/*
 * Lists where a license can come from, Inbuilt, ExternalAssembly and HDD, with values 0 to 2.
 */
namespace Licensing
{
	internal enum LicenseSource
	{
		Inbuilt,
		ExternalAssembly,
		HDD
	}
}
