// Stand-in of iOS's CoreText.CTLine (host): a line of text; it is measured as the host's string drawing estimates it, and drawn as nothing.
using System;
using CoreGraphics;
using Foundation;

namespace CoreText
{
	/// <summary>
	/// Which bounds of a line are measured.
	/// </summary>
	[Flags]
	public enum CTLineBoundsOptions
	{
		ExcludeTypographicLeading = 1,
		ExcludeTypographicShifts = 2,
		UseHangingPunctuation = 4,
		UseGlyphPathBounds = 8,
		UseOpticalBounds = 16,
		IncludeLanguageExtents = 32
	}

	/// <summary>
	/// A line of text with attributes.
	/// </summary>
	public class CTLine : IDisposable
	{
		readonly NSAttributedString text;

		/// <summary>
		/// The line of the text.
		/// </summary>
		public CTLine(NSAttributedString text)
		{
			this.text = text;
		}

		/// <summary>
		/// The size of the line: the estimate of the host's string drawing for the text's font.
		/// </summary>
		public CGRect GetBounds(CTLineBoundsOptions options)
		{
			return new CGRect(CGPoint.Empty, text.Size);
		}

		/// <summary>
		/// Draws the line (does nothing).
		/// </summary>
		public void Draw(CGContext context)
		{
		}

		/// <summary>
		/// Releases the line.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
