using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the scan tool keeps of the connected vehicle for the screens: the parameters each ECU supports, the
	/// replies received, whether the user is to pick the ECU, and the count of connection retries.
	/// </summary>
	public sealed partial class ScanTool
	{
		#region Private fields

		private CachedPids cachedPids;
		private BluetoothConnectionManager btConnectionManager;
		private int retryCount;

		#endregion

		#region Events

		/// <summary>
		/// Raised with the frames of each reply the scan tool handles (<see cref="HandleResponse"/>), on the thread
		/// that handles them.
		/// </summary>
		internal event Action<EcuMessage[]> ResponseFramesHandled;

		#endregion

		#region Public properties

		/// <summary>
		/// The standard parameters each answering ECU of the connected vehicle supports.
		/// </summary>
		public CachedPids CachedPids
		{
			get
			{
				LazyInitializer.EnsureInitialized(ref this.cachedPids, () => new CachedPids(this));
				return this.cachedPids;
			}
		}

		/// <summary>
		/// The device's Bluetooth, as the scan tool's links see it.
		/// </summary>
		public BluetoothConnectionManager BTConnectionManager
		{
			get
			{
				LazyInitializer.EnsureInitialized(ref this.btConnectionManager, () => new BluetoothConnectionManager(this));
				return this.btConnectionManager;
			}
		}

		/// <summary>
		/// How many connection attempts started right after a failed one (retries), since the count was last set.
		/// </summary>
		public int RetryCount
		{
			get { return Volatile.Read(ref this.retryCount); }
			set { Volatile.Write(ref this.retryCount, value); }
		}

		/// <summary>
		/// Whether the user is to pick the ECU whose replies are used: several answered and none is picked yet.
		/// </summary>
		public bool ShouldPickECU { get; set; }

		/// <summary>
		/// The connected vehicle's modules with enhanced parameters: they come with the enhanced diagnostics
		/// definitions, none of which is installed, so there are none.
		/// </summary>
		public IList<Enhanced.EnhancedModule> EnhancedPIDModules { get; } = new List<Enhanced.EnhancedModule>();

		#endregion

		#region Internal methods

		/// <summary>
		/// Handles the frames of a reply: keeps them as the most recently received
		/// (<see cref="OBDInfoCache.MostRecentlyReceivedResponseFrames"/>) and hands them to the listeners of
		/// <see cref="ResponseFramesHandled"/>. The scan tool calls it (as sender) with each reply it receives; frames
		/// handed back to it (sender null) are handled again under the settings of now.
		/// </summary>
		internal void HandleResponse(object sender, EcuMessage[] frames)
		{
			OBDInfoCache.MostRecentlyReceivedResponseFrames = frames;
			Action<EcuMessage[]> handlers = this.ResponseFramesHandled;
			if (handlers != null)
				handlers(frames);
		}

		/// <summary>
		/// The standard parameters of service 01 each answering ECU supports (only the chosen ECU's when one is
		/// chosen), from their support bitmaps; throws as <see cref="Request"/> does when 0100 fails.
		/// </summary>
		internal Dictionary<EcuId, List<PID>> ReadSupportedPidsByEcu()
		{
			return this.ReadSupportBitmaps("01").ToDictionary(entry => entry.Key,
				entry => entry.Value.SelectMany(bitmap => PID.DecodeSupported(bitmap.Key, bitmap.Value)).Select(PID.Find).Where(pid => pid != null).ToList());
		}

		/// <summary>
		/// The support bitmaps of a service (01, 06, 08, 09) that each answering ECU gives (only the chosen ECU's
		/// when one is chosen): by ECU, the four bytes of the bitmap of each range it answered (00, 20, 40, ...),
		/// by the range's first number. A range is asked while a bitmap of the one before says it exists; throws as
		/// <see cref="Request"/> does when the first range fails.
		/// </summary>
		internal Dictionary<EcuId, SortedDictionary<int, byte[]>> ReadSupportBitmaps(string service)
		{
			Dictionary<EcuId, SortedDictionary<int, byte[]>> supported = new Dictionary<EcuId, SortedDictionary<int, byte[]>>();
			for (int bitmapPid = 0; bitmapPid < 0x100 && (bitmapPid == 0 || supported.Values.Any(b => b.TryGetValue(bitmapPid - 0x20, out byte[] previous) && (previous[3] & 0x01) != 0)); bitmapPid += 0x20)
			{
				string request = service + bitmapPid.ToString("X2", CultureInfo.InvariantCulture);
				foreach (EcuMessage message in bitmapPid == 0 ? this.Request(request) : this.RequestOrNone(request))
				{
					if (message.IsNegative || message.Data.Length < 6 || message.Data[1] != bitmapPid)
						continue;
					SortedDictionary<int, byte[]> bitmaps;
					if (!supported.TryGetValue(message.Ecu, out bitmaps))
						supported[message.Ecu] = bitmaps = new SortedDictionary<int, byte[]>();
					bitmaps[bitmapPid] = message.Data.Skip(2).Take(4).ToArray();
				}
			}
			return supported;
		}

		#endregion
	}
}
