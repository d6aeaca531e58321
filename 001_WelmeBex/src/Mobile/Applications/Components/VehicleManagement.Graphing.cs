using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// What the graphs need of the vehicle: its graph configuration, trouble code count and calibration IDs.
	/// </summary>
	internal partial class VehicleManagement
	{
		/// <summary>
		/// A new instance of the vehicle's graph configuration: the saved one, else the default four graphs.
		/// </summary>
		internal GraphConfiguration GraphConfiguration
		{
			get
			{
				return GraphConfiguration.FromFile(AI.DataPaths.GraphConfigurationPath) ??
					GraphConfiguration.CreateDefaultFourGraphConfiguration();
			}
		}

		/// <summary>
		/// The vehicle's trouble codes as last reported.
		/// </summary>
		internal VehicleTroubleCodes TroubleCodes { get; } = new VehicleTroubleCodes();

		/// <summary>
		/// The connected vehicle's identification data.
		/// </summary>
		internal ConnectedVehicleData VehicleData { get; } = new ConnectedVehicleData();

		/// <summary>
		/// The vehicle's trouble codes as last reported.
		/// </summary>
		internal sealed class VehicleTroubleCodes
		{
			/// <summary>
			/// How many stored codes the vehicle last reported (in its monitor status).
			/// </summary>
			internal int ActiveCount
			{
				get { return TabNotificationHelper.DTCCount; }
			}
		}

		/// <summary>
		/// The connected vehicle's identification data.
		/// </summary>
		internal sealed class ConnectedVehicleData
		{
			/// <summary>
			/// The calibration IDs the connected vehicle reports (service 09); none when not connected.
			/// </summary>
			internal List<string> CalibrationIDs
			{
				get
				{
					ScanTool scanTool = ScanTool.Instance;
					if (scanTool.ConnectionDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
						return new List<string>();
					string ids = new VehicleInformationReader(scanTool, scanTool.ConnectedProtocol, null).ReadData().CalibrationIDs;
					return ids.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries).ToList();
				}
			}
		}
	}
}
