using System;
using System.Linq;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The rows of the oxygen sensor screen's sections: the tests of each sensor.
	/// </summary>
	public partial class OxygenSensorsView
	{
		partial class OxygenSensorsTableSource
		{
			/// <summary>
			/// One row per test of the section's module.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				return service05Results.TestModuleResults[(int)section].Count;
			}
		}
	}

	/// <summary>
	/// The rows of the on-board test screen's sections: the results of each group.
	/// </summary>
	public partial class OnBoardTestsView
	{
		partial class OnBoardTestsTableSource
		{
			/// <summary>
			/// One row per result of the section's group.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				return groups.ElementAt((int)section).Value.Count;
			}
		}
	}
}
