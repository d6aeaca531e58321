using System.Linq;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A colour scale given as red, green and blue parts (0 to 1), from low to high values.
	/// </summary>
	public class ColorMapper
	{
		private readonly float[][] rgb;

		/// <summary>
		/// The scale of the given colours.
		/// </summary>
		public ColorMapper(float[][] rgb)
		{
			this.rgb = rgb;
		}

		/// <summary>
		/// The scale's colours.
		/// </summary>
		public UIColor[] convertRGBArrayToUIColor()
		{
			return this.rgb.Select(c => UIColor.FromRGB(c[0], c[1], c[2])).ToArray();
		}
	}
}
