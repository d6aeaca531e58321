/*
 * Adds iOS build details to the device registration, written as a nested Build element.
 */
namespace WelmeBex.WebServices.OBDLink
{
	public class OBDLinkiOSRegistration : OBDLinkRegistration
	{
		public iOSBuildInformation Build
		{
			get
			{
				return build;
			}
			set
			{
				build = value;
			}
		}

		// Fields
		private iOSBuildInformation build;
	}
}
