/*
 * Runs the registration helper against a local registration server on a free port: a registration
 * sent to the right method arrives with its fields intact, and an unknown method name gives false
 * with a failure text and nothing received. The helper's address and method are static and set at
 * the start of each test.
 */
using RegistrationService;
using WelmeBex.WebServices.OBDLink;
using Xunit;

namespace WelmeBex.Tests.WebServices
{
	/// <summary>
	/// The registration client against the registration service stand-in. The client's address is static and the
	/// registration prompt's tests set it too, so these run in the host's collection.
	/// </summary>
	[Collection("Host")]
	public class RegistrationClientTests
	{
		[Fact]
		public void RegistrationIsPutAsXmlToTheRegisterMethod()
		{
			using (RegistrationServer server = RegistrationServer.Start(0))
			{
				OBDLinkRegistrationHelper.WebServiceUrl = server.Address;
				OBDLinkRegistrationHelper.RegisterMethod = nameof(IOBDLinkRegistrationService.RegisterDeviceiOS);
				OBDLinkiOSRegistration registration = new OBDLinkiOSRegistration
				{
					DeviceName = "Wi-Fi adapter",
					FirmwareId = "1.5",
					Build = new iOSBuildInformation { Model = "iPad", SystemVersion = "17.0" }
				};

				// The failure text is passed as the assertion message, so a failed registration
				// shows why.
				Assert.True(OBDLinkRegistrationHelper.RegisterDeviceiOS(registration, out string failure), failure);

				OBDLinkiOSRegistration taken = Assert.Single(server.Received);
				Assert.Equal(new[] { "Wi-Fi adapter", "1.5", "iPad", "17.0" },
					new[] { taken.DeviceName, taken.FirmwareId, taken.Build.Model, taken.Build.SystemVersion });
			}
		}

		[Fact]
		public void AnErrorAnswerOfTheServiceIsAFailure()
		{
			using (RegistrationServer server = RegistrationServer.Start(0))
			{
				OBDLinkRegistrationHelper.WebServiceUrl = server.Address;
				// A method name the server does not know; its 404 answer becomes the failure text
				// checked below.
				OBDLinkRegistrationHelper.RegisterMethod = "NoSuchMethod";

				Assert.False(OBDLinkRegistrationHelper.RegisterDeviceiOS(new OBDLinkiOSRegistration(), out string failure));

				Assert.Equal("The registration service answered 404 (Not Found).", failure);
				Assert.Empty(server.Received);
			}
		}
	}
}
