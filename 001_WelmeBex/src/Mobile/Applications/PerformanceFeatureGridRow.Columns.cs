using System;
using System.Collections.Generic;
using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public sealed partial class PerformanceFeatureGridRow
	{
		/// <summary>
		/// A row's height for each point of a button's height.
		/// </summary>
		public static readonly float RowHeightToButtonHeightRatio = 1.5f;

		private readonly UIColor enabledBackgroundColor;
		private readonly UIColor disabledBackgroundColor;
		private readonly UIColor enabledTextColor;
		private readonly UIColor disabledTextColor;

		/// <summary>
		/// A row of a column per text; while editing is enabled (a row being timed) it shows the enabled colours,
		/// else the disabled ones; a header row's texts are bold.
		/// </summary>
		public PerformanceFeatureGridRow(string caption, string first, string second, string third, bool editingEnabled, bool isHeader,
			UIColor enabledBackgroundColor, UIColor disabledBackgroundColor, UIColor enabledTextColor, UIColor disabledTextColor)
			: this(4)
		{
			this.enabledBackgroundColor = enabledBackgroundColor;
			this.disabledBackgroundColor = disabledBackgroundColor;
			this.enabledTextColor = enabledTextColor;
			this.disabledTextColor = disabledTextColor;
			string[] texts = { caption, first, second, third };
			for (int i = 0; i < texts.Length; i++)
			{
				this.SetColumnText(i, texts[i]);
				if (isHeader)
					this.ColumnLabels[i].Font = UIFont.BoldSystemFontOfSize(this.ColumnLabels[i].Font.PointSize);
			}
			if (editingEnabled)
				this.EnableEditing();
			else
				this.DisableEditing();
		}

		/// <summary>
		/// The rows of data the row shows: the row itself.
		/// </summary>
		public IList<PerformanceFeatureGridRow> DataRows
		{
			get { return new[] { this }; }
		}

		/// <summary>
		/// Sets the text of a column.
		/// </summary>
		public void SetColumnText(int column, string text)
		{
			this.ColumnLabels[column].Text = text;
		}

		/// <summary>
		/// The text of a column.
		/// </summary>
		public string GetColumnText(int column)
		{
			return this.ColumnLabels[column].Text;
		}

		/// <summary>
		/// Empties every column but the first (the caption).
		/// </summary>
		public void ResetColumns()
		{
			for (int i = 1; i < this.ColumnLabels.Length; i++)
				this.ColumnLabels[i].Text = null;
		}

		/// <summary>
		/// Shows the row in the enabled colours.
		/// </summary>
		public void EnableEditing()
		{
			this.BackgroundColor = this.enabledBackgroundColor ?? DefaultBackgroundColor;
			this.TextColor = this.enabledTextColor ?? UIColor.White;
		}

		/// <summary>
		/// Shows the row in the disabled colours.
		/// </summary>
		public void DisableEditing()
		{
			this.BackgroundColor = this.disabledBackgroundColor ?? DefaultBackgroundColor;
			this.TextColor = this.disabledTextColor ?? UIColor.LightGray;
		}

		/// <summary>
		/// Sets the columns' font to the one the function gives at the scale.
		/// </summary>
		public void AdjustWidthHeightByFont(Func<float, bool, UIFont> fontAtScale, bool bold, float scale)
		{
			UIFont font = fontAtScale(scale, bold);
			foreach (UILabel label in this.ColumnLabels)
				label.Font = font;
		}

		/// <summary>
		/// Sets the space before the first column and, when given, the first column's width.
		/// </summary>
		public void SetHorizontalMargin(nfloat margin, nfloat firstColumnWidth = default(nfloat))
		{
			this.LayoutMargins = new UIEdgeInsets(this.LayoutMargins.Top, margin, this.LayoutMargins.Bottom, this.LayoutMargins.Right);
			CGRect first = this.ColumnLabels[0].Frame;
			if (firstColumnWidth > 0)
				this.ColumnLabels[0].Frame = new CGRect(first.X, first.Y, firstColumnWidth, first.Height);
		}

		/// <summary>
		/// Sets the space inside each column's edges.
		/// </summary>
		public void SetHorizontalPadding(nfloat left, nfloat right)
		{
			foreach (UILabel label in this.ColumnLabels)
				label.LayoutMargins = new UIEdgeInsets(label.LayoutMargins.Top, left, label.LayoutMargins.Bottom, right);
		}
	}
}
