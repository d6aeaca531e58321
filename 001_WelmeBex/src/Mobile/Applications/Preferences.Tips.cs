namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Which first-time tips have been shown.
	/// </summary>
	internal partial class Preferences
	{
		private readonly TipPreferences tips = new TipPreferences();

		/// <summary>
		/// Which first-time tips have been shown (kept in the preference store).
		/// </summary>
		internal TipPreferences Tips
		{
			get { return this.tips; }
		}

		/// <summary>
		/// Whether each first-time tip has been shown.
		/// </summary>
		internal sealed class TipPreferences
		{
			/// <summary>
			/// Whether the dashboard tip has been shown.
			/// </summary>
			internal bool DashboardTipsShown
			{
				get { return SharedInstance.GetValueOrDefault("DashboardTipsShown", false); }
				set { SharedInstance.Set("DashboardTipsShown", value); }
			}

			/// <summary>
			/// Whether the map tip has been shown.
			/// </summary>
			internal bool MapTipsShown
			{
				get { return SharedInstance.GetValueOrDefault("MapTipsShown", false); }
				set { SharedInstance.Set("MapTipsShown", value); }
			}

			/// <summary>
			/// Whether the monitor tests tip has been shown.
			/// </summary>
			internal bool MonitorTestsTipsShown
			{
				get { return SharedInstance.GetValueOrDefault("MonitorTestsTipsShown", false); }
				set { SharedInstance.Set("MonitorTestsTipsShown", value); }
			}

			/// <summary>
			/// Whether the graphing tip has been shown.
			/// </summary>
			internal bool GraphingTipsShown
			{
				get { return SharedInstance.GetValueOrDefault("GraphingTipsShown", false); }
				set { SharedInstance.Set("GraphingTipsShown", value); }
			}
		}
	}
}
