using System;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The section of the iPad menu that holds its main rows (the menu fills it as it loads).
	/// </summary>
	public class MasterMainSection : Section
	{
		/// <summary>
		/// A new main section of the menu.
		/// </summary>
		public static MasterMainSection MakeMasterMainSection()
		{
			return new MasterMainSection();
		}
	}
}
