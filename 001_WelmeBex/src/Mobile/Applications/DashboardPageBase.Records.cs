using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities.DashboardManagement.Repository;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The page as a dashboard of the records: its file is the dashboard's file.
	/// </summary>
	internal abstract partial class DashboardPageBase : DashboardInformation
	{
		#region Events

		/// <summary>
		/// Raised for a gauge of the file whose kind the page does not know.
		/// </summary>
		internal event EventHandler<DashboardItemType> UnknownDashboardItemType;

		/// <summary>
		/// Raised when the gauges are set back to their default divisions.
		/// </summary>
		internal event EventHandler ResetToDefaultValues;

		#endregion

		#region Internal members

		/// <summary>
		/// The name of the page's file (setting it moves where the page is saved).
		/// </summary>
		internal override string Filename
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// The page that shows the dashboard: this one.
		/// </summary>
		internal override DashboardPage Page
		{
			get { return this as DashboardPage; }
		}

		/// <summary>
		/// Loads the page's gauges from its file.
		/// </summary>
		internal void LoadFromFile()
		{
			this.Load();
		}

		/// <summary>
		/// Loads the page's gauges from a dashboard file that ships with the app (an embedded resource of the name
		/// "WelmeBex.Dashboards." and the file's name).
		/// </summary>
		internal void LoadFromBundle(string bundledFileName)
		{
			using (Stream stream = typeof(DashboardPageBase).Assembly.GetManifestResourceStream("WelmeBex.Dashboards." + bundledFileName))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(stream);
				lock (this.DashboardItemsSyncLock)
				{
					this.fromXml(doc, CultureInfo.CurrentCulture);
				}
			}
			this.isLoaded = true;
		}

		/// <summary>
		/// Gives the other page copies of this page's gauges, through the form of the file.
		/// </summary>
		internal void CopyItemsTo(DashboardPageBase other)
		{
			StringBuilder text = new StringBuilder();
			lock (this.DashboardItemsSyncLock)
			{
				using (XmlWriter writer = XmlWriter.Create(text))
				{
					this.toXml(writer, CultureInfo.CurrentCulture);
				}
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.ToString());
			lock (other.DashboardItemsSyncLock)
			{
				other.fromXml(doc, CultureInfo.CurrentCulture);
			}
			other.isLoaded = true;
		}

		#endregion
	}

	/// <summary>
	/// The tick divisions of a dashboard's gauges at each smoothing level.
	/// </summary>
	internal static class DashboardGaugeSmoothingExtensions
	{
		extension(DashboardGaugeSmoothing smoothing)
		{
			/// <summary>
			/// The divisions between two labelled ticks: the gauges' default at every level.
			/// </summary>
			internal int MinorTickDivisionsValue
			{
				get { return new RadialGaugeConfiguration().DefaultMinorTickDivisions; }
			}

			/// <summary>
			/// The labelled divisions of the scale: the gauges' default at every level.
			/// </summary>
			internal int MajorTickDivisionsValue
			{
				get { return new RadialGaugeConfiguration().DefaultRadialMajorTickDivisions; }
			}
		}
	}
}
