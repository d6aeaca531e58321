using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The colour pickers of the app, by the key of the item they colour.
	/// </summary>
	public static class HashMaps
	{
		private static readonly Dictionary<string, ColorPicker> colorPickers = new Dictionary<string, ColorPicker>
		{
			// Blue for low values through green and yellow to red for high ones, as the map paths.
			{ PIDDataItem.DASH_PID, new ColorPicker(new ColorMapper(new float[][] {
				new[] { 0f, 0f, 1f }, new[] { 0f, 0.5f, 1f }, new[] { 0f, 1f, 1f }, new[] { 0f, 1f, 0.5f }, new[] { 0f, 1f, 0f },
				new[] { 0.5f, 1f, 0f }, new[] { 1f, 1f, 0f }, new[] { 1f, 0.5f, 0f } })) }
		};

		/// <summary>
		/// The colour picker of the item with the given key.
		/// </summary>
		public static ColorPicker GetColorPicker(string key)
		{
			return colorPickers[key];
		}
	}

	/// <summary>
	/// The colours an item is drawn in.
	/// </summary>
	public class ColorPicker
	{
		/// <summary>
		/// The picker with its colour scale.
		/// </summary>
		public ColorPicker(ColorMapper colorMapper)
		{
			this.ColorMapper = colorMapper;
		}

		/// <summary>
		/// The colour scale from low to high values.
		/// </summary>
		public ColorMapper ColorMapper { get; private set; }
	}
}
