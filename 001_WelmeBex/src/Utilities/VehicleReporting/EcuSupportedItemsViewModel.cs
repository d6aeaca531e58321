using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleReporting
{
	/// <summary>
	/// A group of the vehicle's supported items (the parameters of one service), per answering ECU.
	/// </summary>
	public sealed class EcuSupportedItemsViewModel
	{
		/// <summary>
		/// The group's title (its service).
		/// </summary>
		public string Title { get; private set; }

		/// <summary>
		/// What each ECU supports of the group.
		/// </summary>
		public List<EcuSupportedItems> EcuSupportedItems { get; private set; }

		/// <summary>
		/// Reads from the connected vehicle the standard parameters of service 01 each answering ECU supports (its
		/// support bitmaps); an ECU that supports none, or a vehicle not connected or not answering, has one item
		/// saying so. Runs requests: call it off the main thread.
		/// </summary>
		internal static List<EcuSupportedItemsViewModel> ReadSupportedSaePids()
		{
			List<EcuSupportedItems> ecus;
			try
			{
				if (ScanTool.Instance.ConnectionDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
					throw new ScanToolException(ConnectionFailureReason.NotConnected, "The vehicle is not connected.");
				ecus = ScanTool.Instance.ReadSupportedPidsByEcu().OrderBy(entry => entry.Key).Select(entry => new EcuSupportedItems
				{
					Title = "ECU " + entry.Key,
					Items = entry.Value.Count == 0
						? new List<SupportedItem> { new SupportedItem { DisplayableMessage = "The ECU supports no PID the app knows." } }
						: entry.Value.Select(pid => new SupportedItem { IsSupported = true, Command = new SupportedItemCommand(pid.PidCode), Name = pid.Name }).ToList(),
				}).ToList();
			}
			catch (ScanToolException ex)
			{
				ecus = new List<EcuSupportedItems> { new EcuSupportedItems { Title = "Vehicle", Items = new List<SupportedItem> { new SupportedItem { DisplayableMessage = ex.Message } } } };
			}
			return new List<EcuSupportedItemsViewModel> { new EcuSupportedItemsViewModel { Title = "Current Data (Service 01)", EcuSupportedItems = ecus } };
		}
	}

	/// <summary>
	/// The items of a group that one ECU supports.
	/// </summary>
	public sealed class EcuSupportedItems
	{
		/// <summary>
		/// The ECU's title (its address).
		/// </summary>
		public string Title { get; internal set; }

		/// <summary>
		/// The items.
		/// </summary>
		public List<SupportedItem> Items { get; internal set; }
	}

	/// <summary>
	/// A supported item (its request and name), or why there is none (<see cref="DisplayableMessage"/>).
	/// </summary>
	public sealed class SupportedItem
	{
		/// <summary>
		/// Whether the item is supported; false for the message of an ECU or vehicle without items.
		/// </summary>
		public bool IsSupported { get; internal set; }

		/// <summary>
		/// The request that reads the item.
		/// </summary>
		public SupportedItemCommand Command { get; internal set; }

		/// <summary>
		/// The item's name.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Why there is no item.
		/// </summary>
		public string DisplayableMessage { get; internal set; }
	}

	/// <summary>
	/// A request of a supported item.
	/// </summary>
	public sealed class SupportedItemCommand
	{
		internal SupportedItemCommand(string commandString)
		{
			this.CommandString = commandString;
		}

		/// <summary>
		/// The request (hex digits, e.g. "010C").
		/// </summary>
		public string CommandString { get; }
	}
}
