using System;
using Foundation;

namespace WelmeBex.Resources.View
{
	/// <summary>
	/// Helps screens fill their controls.
	/// </summary>
	public static class ViewHelper
	{
		/// <summary>
		/// The title of a button: the screen's text of the key, in the language of the user interface (the button
		/// shortens a title wider than <paramref name="width"/> as it draws it).
		/// </summary>
		public static string GetBestTextForButton(ScreenResources resources, string key, nfloat width, NSBundle bundle)
		{
			return resources[key];
		}
	}
}
