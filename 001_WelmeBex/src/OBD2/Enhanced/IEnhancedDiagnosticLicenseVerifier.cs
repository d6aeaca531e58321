namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// What says whether the enhanced diagnostics of a vehicle are licensed: the in-app purchase helper.
	/// </summary>
	public interface IEnhancedDiagnosticLicenseVerifier
	{
	}
}
