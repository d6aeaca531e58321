namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// Cycling the layout.
	/// </summary>
	partial class GraphLayout
	{
		/// <summary>
		/// The next layout: rows and columns swapped (a column of graphs becomes a row and back).
		/// </summary>
		public static GraphLayout operator ++(GraphLayout layout)
		{
			return new GraphLayout(layout.columns, layout.rows);
		}
	}
}
