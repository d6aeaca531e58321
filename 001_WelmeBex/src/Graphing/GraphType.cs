namespace WelmeBex.Graphing
{
	/// <summary>
	/// How a graph shows its values.
	/// </summary>
	public enum GraphType
	{
		/// <summary>
		/// A line of the values over time.
		/// </summary>
		Line,

		/// <summary>
		/// The latest value as a number.
		/// </summary>
		Gauge
	}
}
