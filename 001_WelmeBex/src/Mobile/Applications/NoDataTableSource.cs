using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The table a screen shows while it has no data: the "no data" message with its explanation.
	/// </summary>
	public class NoDataTableSource : DataNotAvailableTableSource
	{
		/// <summary>
		/// The table of the "no data" message.
		/// </summary>
		public NoDataTableSource() : base(Localizer.S("No data."))
		{
		}
	}
}
