/*
 * WCF service contract with one operation that sends a request byte array and gets a response byte
 * array back.
 */
using System.ServiceModel;

[ServiceContract]
public interface ILicenseService
{
	[OperationContract]
	byte[] SendLicenseRequest(byte[] request);
}
