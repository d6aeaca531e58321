using System;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The section of the iPad menu that holds its other rows (the menu fills it as it loads).
	/// </summary>
	public class MasterMiscellaneousSection : Section
	{
		/// <summary>
		/// A new miscellaneous section of the menu.
		/// </summary>
		public static MasterMiscellaneousSection MakeMasterMiscellaneousSection()
		{
			return new MasterMiscellaneousSection();
		}
	}
}
