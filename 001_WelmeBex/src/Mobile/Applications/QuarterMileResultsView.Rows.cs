using System;
using System.Linq;
using CoreGraphics;
using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	public partial class QuarterMileResultsView
	{
		/// <summary>
		/// The height of the date and the titles.
		/// </summary>
		private static readonly float TitleHeight = 30;

		/// <summary>
		/// The space taken from the width of the date, half on each side.
		/// </summary>
		private static readonly float HorizontalMarginAddition = 20;

		/// <summary>
		/// The page of a run's results: its date, then each line of the quarter mile with its time and speed
		/// ("Results"), and each speed with its time from standstill ("Speed").
		/// </summary>
		public QuarterMileResultsView()
			: base(CGRect.Empty)
		{
			resultsSpeedUnits = " " + OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH);
			createDateLabel();
			createQuarterMileDistancesView();
			createQuarterMileSpeedsView();
			distanceRows = QuarterMileDistance.Lines.ToDictionary(d => d, d => newRow(d.LocalizedLongString));
			speedRows = QuarterMileSpeed.Speeds.ToDictionary(s => s, s => newRow(s.LocalizedLongString));
			foreach (PerformanceFeatureGridRow row in distanceRows.Values)
				distanceBorderView.AddSubview(row);
			foreach (PerformanceFeatureGridRow row in speedRows.Values)
				speedBorderView.AddSubview(row);
			updateRowFrames();
		}

		/// <summary>
		/// The results shown; null before any.
		/// </summary>
		public QuarterMileResults LastQuarterMileResults { get; private set; }

		private static PerformanceFeatureGridRow newRow(string caption)
		{
			return new PerformanceFeatureGridRow(caption, "", "", "", false, false, Colors.YellowBackground, Colors.MainBackground, Colors.White, Colors.White);
		}

		/// <summary>
		/// Changes what the page shows, then lays it out again.
		/// </summary>
		private void update(Action change)
		{
			change();
			updateRowFrames();
			UpdateUIFrames();
		}
	}
}
