namespace WelmeBex.Graphing
{
	/// <summary>
	/// How a graphed item is shown.
	/// </summary>
	public enum GraphItemType
	{
		/// <summary>
		/// A line of values over time.
		/// </summary>
		Line,

		/// <summary>
		/// A number (gauge) of the latest value.
		/// </summary>
		ScalarGauge
	}
}
