using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.Dialog;

using UIKit;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A MonoTouch.Dialog section that only passes header and footer text to the base.
	/// </summary>
	public class VersionAwareSection : Section
	{
		/// <summary>
		/// A section without header or footer text (they may be set later).
		/// </summary>
		public VersionAwareSection()
		{
		}

		public VersionAwareSection(string headerText) : base(headerText)
		{
		}

		public VersionAwareSection(string headerText, string footerText) : base(headerText, footerText)
		{
		}

		/// <summary>
		/// The section's version: its number of rows when it was last marked.
		/// </summary>
		internal int Version { get; private set; }

		/// <summary>
		/// Marks the section's version with its number of rows, once they are added.
		/// </summary>
		internal void MarkVersionWithItemCount()
		{
			Version = Count;
		}

		/// <summary>
		/// The sections the rows are shown in (the section itself), with the reason they would be split
		/// (null: they are not).
		/// </summary>
		internal Tuple<List<Section>, string> SectionAndReason
		{
			get
			{
				return Tuple.Create(new List<Section> { this }, (string)null);
			}
		}

		/// <summary>
		/// The position and row of each checked row, in order.
		/// </summary>
		internal IEnumerable<Tuple<int, Element>> SelectedIndexAndValues
		{
			get
			{
				return Elements.Select((element, index) => Tuple.Create(index, element))
					.Where(row => row.Item2 is UserInterface.StyledStringElement && ((UserInterface.StyledStringElement)row.Item2).Checked).ToList();
			}
		}
	}
}
