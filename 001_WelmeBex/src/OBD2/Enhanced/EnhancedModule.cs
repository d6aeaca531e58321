namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// A module of a manufacturer network.
	/// </summary>
	public sealed class EnhancedModule
	{
	}
}
