/*
 * Declares one operation that sends an iOS device registration, with messages handled by
 * XmlSerializer.
 */
using WelmeBex.WebServices;

namespace WelmeBex.WebServices.OBDLink
{
	[System.ServiceModel.XmlSerializerFormatAttribute()]
	public interface IOBDLinkRegistrationService
	{
		void RegisterDeviceiOS(OBDLinkiOSRegistration registrationInformation);
	}
}
