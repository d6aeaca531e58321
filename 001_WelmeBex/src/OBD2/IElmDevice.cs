namespace WelmeBex.OBD2
{
	/// <summary>
	/// The adapter the scan tool is connected to, as it identifies itself.
	/// </summary>
	public interface IElmDevice
	{
		/// <summary>
		/// The adapter's identification line (its answer to ATI, e.g. "ELM327 v1.5").
		/// </summary>
		string Identification { get; }

		/// <summary>
		/// The command set version in the identification (e.g. "1.5"); empty when it names none.
		/// </summary>
		string Version { get; }

		/// <summary>
		/// The adapter's description of itself (its answer to AT@1); empty when it gives none.
		/// </summary>
		string Description { get; }
	}
}
