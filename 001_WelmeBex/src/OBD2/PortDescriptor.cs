namespace WelmeBex.OBD2
{
	/// <summary>
	/// Where the adapter is reached: the base of the descriptors of each kind of link.
	/// </summary>
	public abstract class PortDescriptor
	{
		/// <summary>
		/// The kind of adapter this link leads to.
		/// </summary>
		internal abstract ElmVariant Variant { get; }
	}
}
