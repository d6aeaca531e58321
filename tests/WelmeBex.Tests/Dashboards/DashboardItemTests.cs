using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Dashboards
{
	/// <summary>
	/// The rules a dashboard's gauge follows: its range, by default what its parameter's formula gives, and its value
	/// held at the range's ends.
	/// </summary>
	public class DashboardItemTests
	{
		[Fact]
		public void AGaugeTakesItsParametersFormulaRangeAndShowsValuesBeyondItAtItsEnds()
		{
			PIDLoggableItem coolant = new PIDLoggableItem(PID.Find(0x05));
			RadialGaugeDashboardItem gauge = new RadialGaugeDashboardItem(coolant, new PanelLayoutLocation(), new DashboardPage("test.vdk"));
			gauge.Inflate(WelmeBex.Mobile.Applications.Components.PlatformContext.SharedContext);
			gauge.SetDefaultsFromLoggableItem();
			Assert.Equal(-40, gauge.ViewSettings.MinimumValue);
			Assert.Equal(215, gauge.ViewSettings.MaximumValue);
			Assert.Equal("Engine coolant temperature", gauge.ViewSettings.Title1);

			gauge.SetValue(300);
			Assert.Equal(215, gauge.View.CurrentValue);
			gauge.SetValue(-60);
			Assert.Equal(-40, gauge.View.CurrentValue);
			gauge.SetValue(90);
			Assert.Equal(90, gauge.View.CurrentValue);
		}
	}
}
