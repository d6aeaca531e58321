namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// Identifies one of the known manufacturer network definitions (see <see cref="EnhancedNetworkCollection.Find"/>).
	/// </summary>
	public interface IIdentification
	{
	}
}
