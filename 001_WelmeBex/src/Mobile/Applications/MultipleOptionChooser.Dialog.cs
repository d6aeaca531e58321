using System.Linq;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The chooser's dialog, and the option chosen when only one is.
	/// </summary>
	public partial class MultipleOptionChooser<T>
	{
		private DialogController controller;

		/// <summary>
		/// The dialog that lists the options, with Done and Cancel.
		/// </summary>
		internal DialogController Controller
		{
			get { return controller; }
		}

		/// <summary>
		/// The first option chosen; the default of T when none is.
		/// </summary>
		internal T SelectedOption
		{
			get { return SelectedOptions.FirstOrDefault(); }
		}
	}
}
