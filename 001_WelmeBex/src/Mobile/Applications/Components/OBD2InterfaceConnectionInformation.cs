namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The adapter link the user picked (see <see cref="DocumentSettings.ConnectionInfo"/>); a new one stands for
	/// "none picked".
	/// </summary>
	internal sealed class OBD2InterfaceConnectionInformation
	{
	}
}
