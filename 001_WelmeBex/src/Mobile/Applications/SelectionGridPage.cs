/*
 * A page view that draws grid lines and lays out label-and-button sections in a three-row,
 * two-column grid. Sections fill the left column before the right, in list order. A null entry
 * takes a slot without adding a view.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities.Resources;
using System.Collections.Generic;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	internal sealed class SelectionGridPage : UIView
	{
		#region Constants

		/// <summary>
		/// Set to 7 in the static constructor. It bounds the horizontal-line loop in drawGridLines
		/// and sets the starting height of each SelectionGridSection.
		/// </summary>
		internal static readonly int NumberOfGridSections;

		public const float VertPadding = 23;
		public const float HorzPadding = 15;

		#endregion

		#region Private Fields

		private List<SelectionGridSection> sections;

		#endregion

		#region Construction

		/// <summary>
		/// Only non-null sections become subviews, but the list is kept with its nulls for layout.
		/// </summary>
		internal SelectionGridPage(List<SelectionGridSection> sections)
		{
			this.sections = sections;

			foreach (SelectionGridSection section in sections)
			{

				if (section != null)
				{
					AddSubview(section);
				}
			}
		}

		#endregion

		#region UIView Overrides

		public override void Draw(CGRect rect)
		{
			CGContext context = UIGraphics.GetCurrentContext();

			if (context != null)
			{
				drawGridLines(context);
			}
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();

			layoutInterfaceElements();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Draws one vertical line at half the width, then horizontal lines at multiples of a third
		/// of the height, all 5 points wide. For a 300-point-high page, the first two horizontal
		/// lines are at y 99 and 199.
		/// </summary>
		private void drawGridLines(CGContext context)
		{
			context.SetStrokeColor(ApplicationData.Instance.GridLinesColor.CGColor);

			nfloat gridWidth = Frame.Width;
			nfloat gridHeight = Frame.Height;

			for (int i = 1; i < 2; i++)
			{
				context.MoveTo(gridWidth / 2 * i - 1, 1);
				context.AddLineToPoint(gridWidth / 2 * i - 1, gridHeight - 1);

				context.SetLineWidth(5);
				context.StrokePath();
			}

			for (int i = 2; i < SelectionGridPage.NumberOfGridSections; ++i)
			{
				context.MoveTo(1, gridHeight / 3 * (i - 1) - 1);
				context.AddLineToPoint(gridWidth - 1, gridHeight / 3 * (i - 1) - 1);

				context.SetLineWidth(5);
				context.StrokePath();
			}
		}

		/// <summary>
		/// All arithmetic is integer. On a 320 by 300 page the column width is 80 and the row
		/// height 100. Left-column buttons centre on x 60 and get 10 points of extra top padding;
		/// right-column buttons centre on x 140. In row 0 of the left column, the label sits at x
		/// 10, y 88, sized 101 by 60, with a 58-point icon above it at x 31, y 38.
		/// </summary>
		private void layoutInterfaceElements()
		{
			int paddingRows = 10; // The top of the  row and the bottom of the 2nd row

			int rows = 3;
			int columns = 2;
				
			int gridColumnWidth = (int)Frame.Width/4;
			int gridRowHeight = (int)Frame.Height/3;

			int sectionNumber = 0;

			for (int col = 0; col < columns; ++col)
			{
				nfloat buttonStart = col == 1 ? gridColumnWidth * 7 / 4 : gridColumnWidth * 3 / 4;
				for (int row = 0; row < rows; ++row)
				{
					if (sectionNumber >= sections.Count)
					{
						break;
					}

					SelectionGridSection section = sections[sectionNumber++];

					if (section == null)
					{
						continue;
					}

					int y = buttonStart < gridColumnWidth ? paddingRows : 0;

					UILabel label = section.Label;
					label.Frame = new CGRect(buttonStart - gridColumnWidth * 19/30, y + gridRowHeight * (row + 1) - gridRowHeight * 9 / 40, gridColumnWidth * 19 / 15, gridRowHeight * 3 / 5);

					UIButton icon = section.Button;
					icon.Frame = new CGRect(buttonStart - gridColumnWidth * 11 / 30, y + gridRowHeight * (row + 1) - gridRowHeight * 9 / 40 - gridColumnWidth * 19 / 30, gridColumnWidth * 11 / 15, gridColumnWidth * 11 / 15);
				}
			}

			// Only an entry beyond the six grid slots reaches this. It gets a plain right-aligned
			// label instead of a grid position.
			SelectionGridSection settingsSection = sectionNumber < sections.Count ? sections[sectionNumber] : null;

			if (settingsSection != null)
			{
				LayoutLabelUnitView(settingsSection.Label, settingsSection.Button);
			}
		}

		private static void LayoutLabelUnitView(UILabel label, UIView view)
		{
			label.ContentMode = UIViewContentMode.TopRight;
			label.BackgroundColor = UIColor.Clear;
			label.TextColor = UIColor.Black;
			label.TextAlignment = UITextAlignment.Right;
			label.Layer.BorderWidth = 0;
			label.Layer.BorderColor = null;
			view.BackgroundColor = UIColor.Clear;
		}

		#endregion

		static SelectionGridPage()
		{
			NumberOfGridSections = 7;
		}
	}
}
