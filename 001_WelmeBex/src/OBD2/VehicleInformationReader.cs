using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Reads the vehicle information of service 09 (VIN, calibration IDs, calibration verification numbers)
	/// through a connected scan tool, telling the caller what it is reading as it goes.
	/// </summary>
	public sealed class VehicleInformationReader
	{
		#region Constants

		private const int VinLength = 17;
		private const int CalibrationIdLength = 16;
		private const int VerificationNumberLength = 4;

		#endregion

		#region Private fields

		private readonly ScanTool scanTool;
		private readonly CommunicationProtocol protocol;
		private readonly Action<string> statusChanged;

		#endregion

		#region Initialization

		/// <summary>
		/// Creates a reader for a scan tool. <paramref name="protocol"/> is the vehicle's protocol (AUTO or
		/// Unknown: the one the scan tool is connected on); <paramref name="statusChanged"/>, when given, is
		/// called with a line saying what is being read.
		/// </summary>
		public VehicleInformationReader(ScanTool scanTool, CommunicationProtocol protocol, Action<string> statusChanged)
		{
			if (scanTool == null)
				throw new ArgumentNullException(nameof(scanTool));
			this.scanTool = scanTool;
			this.protocol = protocol;
			this.statusChanged = statusChanged;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Reads the VIN, the calibration IDs and the calibration verification numbers. A value the vehicle
		/// does not give ("NO DATA") is empty; any other failure (not connected, connection lost, timeout, bus
		/// error) throws a <see cref="ScanToolException"/>.
		/// </summary>
		public Service09Results ReadData()
		{
			bool can = (this.protocol.IsSpecific() ? this.protocol : this.scanTool.ConnectedProtocol).IsCan();

			this.Report("Reading the vehicle identification number...");
			string vin = DecodeVin(this.ReadOrEmpty("0902"), can) ?? string.Empty;

			this.Report("Reading the calibration IDs...");
			string calibrationIds = string.Join(", ", DecodeItems(this.ReadOrEmpty("0904"), can, CalibrationIdLength).Select(AsText).Where(id => id.Length > 0));

			this.Report("Reading the calibration verification numbers...");
			string verificationNumbers = string.Join(", ", DecodeItems(this.ReadOrEmpty("0906"), can, VerificationNumberLength).Select(AsHex));

			return new Service09Results(vin, calibrationIds, verificationNumbers);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The VIN in the replies to 09 02 (of the first ECU that gives a whole one); null when none does.
		/// </summary>
		internal static string DecodeVin(IList<EcuMessage> messages, bool can)
		{
			foreach (IGrouping<EcuId, EcuMessage> ecuMessages in messages.GroupBy(m => m.Ecu))
			{
				foreach (byte[] item in DecodeItems(ecuMessages.ToList(), can, VinLength))
				{
					string vin = AsText(item);
					if (vin.Length == VinLength)
						return vin;
				}
			}
			return null;
		}

		#endregion

		#region Private methods

		private void Report(string status)
		{
			if (this.statusChanged != null)
				this.statusChanged(status);
		}

		private IList<EcuMessage> ReadOrEmpty(string request)
		{
			try
			{
				return this.scanTool.Request(request);
			}
			catch (NoDataException)
			{
				return new List<EcuMessage>();
			}
		}

		/// <summary>
		/// Splits service 09 replies into their data items of a fixed size. On CAN each ECU sends one message:
		/// 49, the PID, the number of items, then the items. On the older buses an item comes in several
		/// messages of four bytes (49, the PID, the message number, four bytes), the first padded with zeros
		/// in front when the item's size is not a multiple of four.
		/// </summary>
		private static List<byte[]> DecodeItems(IList<EcuMessage> messages, bool can, int itemLength)
		{
			List<byte[]> items = new List<byte[]>();
			if (can)
			{
				foreach (EcuMessage message in messages)
				{
					if (message.IsNegative || message.Data.Length < 3)
						continue;
					for (int start = 3; start + itemLength <= message.Data.Length; start += itemLength)
						items.Add(message.Data.Skip(start).Take(itemLength).ToArray());
				}
				return items;
			}

			foreach (IGrouping<EcuId, EcuMessage> ecuMessages in messages.Where(m => !m.IsNegative && m.Data.Length > 3).GroupBy(m => m.Ecu))
			{
				List<byte> bytes = new List<byte>();
				foreach (EcuMessage message in ecuMessages.OrderBy(m => m.Data[2]))
					bytes.AddRange(message.Data.Skip(3));
				int padding = bytes.Count % itemLength;
				for (int start = padding; start + itemLength <= bytes.Count; start += itemLength)
					items.Add(bytes.GetRange(start, itemLength).ToArray());
			}
			return items;
		}

		private static string AsText(byte[] item)
		{
			StringBuilder text = new StringBuilder();
			foreach (byte b in item)
			{
				if (b > 0x20 && b < 0x7F)
					text.Append((char)b);
			}
			return text.ToString();
		}

		private static string AsHex(byte[] item)
		{
			StringBuilder text = new StringBuilder();
			foreach (byte b in item)
				text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
			return text.ToString();
		}

		#endregion
	}
}
