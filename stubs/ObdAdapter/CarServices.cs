// Part of the stand-in OBD-II adapter (a device stand-in): the OBD-II services the car's engine ECU answers.
using System;
using System.Collections.Generic;
using System.Text;

namespace ObdAdapter
{
	public sealed partial class Car
	{
		#region Supported PIDs

		static readonly SortedSet<int> supportedPids = new SortedSet<int>
		{
			0x01, 0x03, 0x04, 0x05, 0x06, 0x07, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x1C, 0x1F,
			0x21, 0x2F, 0x30, 0x31, 0x33, 0x42, 0x46, 0x51, 0x62, 0x63,
		};

		static readonly SortedSet<int> freezeFramePids = new SortedSet<int>
		{
			0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11,
		};

		static readonly SortedSet<int> vehicleInformationPids = new SortedSet<int> { 0x02, 0x04, 0x0A };

		static readonly SortedSet<int> testMids = new SortedSet<int> { 0x01, 0x21 };

		#endregion

		#region Answering requests

		/// <summary>
		/// Answers an OBD-II request (mode byte then parameters, e.g. 01 0C) as the engine ECU does: the response
		/// bytes (e.g. 41 0C 1A F8), or null when the ECU does not answer (the adapter then says NO DATA).
		/// </summary>
		public byte[] Respond(byte[] request)
		{
			if (request == null || request.Length == 0)
				return null;
			lock (this.sync)
			{
				this.Update();
				switch (request[0])
				{
					case 0x01:
						return this.RespondCurrentData(request);
					case 0x02:
						return this.RespondFreezeFrame(request);
					case 0x03:
						return request.Length == 1 ? CodeList(0x43, this.storedCodes) : null;
					case 0x04:
						if (request.Length != 1)
							return null;
						this.ClearCodes();
						return new byte[] { 0x44 };
					case 0x06:
						return this.RespondTestResults(request);
					case 0x07:
						return request.Length == 1 ? CodeList(0x47, this.pendingCodes) : null;
					case 0x09:
						return this.RespondVehicleInformation(request);
					case 0x0A:
						return request.Length == 1 ? CodeList(0x4A, this.permanentCodes) : null;
					default:
						// Mode 05 (oxygen sensors) is not offered on CAN; other modes are not supported.
						return null;
				}
			}
		}

		/// <summary>Mode 01: up to six PIDs in one request; the PIDs the car supports are answered.</summary>
		byte[] RespondCurrentData(byte[] request)
		{
			if (request.Length < 2 || request.Length > 7)
				return null;
			CarValues values = this.Compute();
			List<byte> response = new List<byte> { 0x41 };
			for (int i = 1; i < request.Length; i++)
			{
				byte[] data = this.CurrentPid(request[i], values);
				if (data == null)
					continue;
				response.Add(request[i]);
				response.AddRange(data);
			}
			return response.Count > 1 ? response.ToArray() : null;
		}

		byte[] CurrentPid(int pid, CarValues values)
		{
			if (pid % 0x20 == 0)
				return Bitmap(supportedPids, pid);
			if (!supportedPids.Contains(pid))
				return null;
			if (pid == 0x01)
			{
				int count = Math.Min(this.storedCodes.Count, 0x7F);
				int mil = this.storedCodes.Count > 0 ? 0x80 : 0x00;
				// Byte B: spark ignition, misfire/fuel/component monitors supported and complete.
				return new byte[] { (byte)(mil | count), 0x07, (byte)MonitorsSupported(), (byte)this.MonitorsIncomplete() };
			}
			return EncodePid(pid, values);
		}

		/// <summary>Mode 02: pairs of PID and frame number; only frame 00 exists, and only while a code is stored.</summary>
		byte[] RespondFreezeFrame(byte[] request)
		{
			if (this.freezeFrame == null || request.Length < 2)
				return null;
			List<byte> response = new List<byte> { 0x42 };
			for (int i = 1; i < request.Length; i += 2)
			{
				int pid = request[i];
				int frame = i + 1 < request.Length ? request[i + 1] : 0;
				if (frame != 0)
					continue;
				byte[] data;
				if (pid % 0x20 == 0)
					data = Bitmap(freezeFramePids, pid);
				else if (pid == 0x02)
					data = EncodeDtc(this.freezeFrame.Dtc);
				else if (freezeFramePids.Contains(pid))
					data = EncodePid(pid, this.freezeFrame.Values);
				else
					data = null;
				if (data == null)
					continue;
				response.Add((byte)pid);
				response.Add((byte)frame);
				response.AddRange(data);
			}
			return response.Count > 1 ? response.ToArray() : null;
		}

		/// <summary>Mode 06: supported-MID bitmaps and one test per MID: MID TID UASID value min max.</summary>
		byte[] RespondTestResults(byte[] request)
		{
			if (request.Length != 2)
				return null;
			int mid = request[1];
			List<byte> response = new List<byte> { 0x46, (byte)mid };
			if (mid % 0x20 == 0)
			{
				byte[] bitmap = Bitmap(testMids, mid);
				if (bitmap == null)
					return null;
				response.AddRange(bitmap);
				return response.ToArray();
			}
			int incomplete = this.MonitorsIncomplete();
			int tid, uasid, value, min, max;
			bool complete;
			if (mid == 0x01)
			{
				// Oxygen sensor bank 1 sensor 1: rich-to-lean threshold voltage, 0.122 mV per bit.
				complete = (incomplete & 0x20) == 0;
				tid = 0x01;
				uasid = 0x0A;
				value = 3689; // 0.450 V
				min = 3279;   // 0.400 V
				max = 4098;   // 0.500 V
			}
			else if (mid == 0x21)
			{
				// Catalyst bank 1: oxygen storage ratio (raw counts); the worn catalyst (P0420) exceeds its limit.
				complete = (incomplete & 0x01) == 0;
				tid = 0x80;
				uasid = 0x01;
				value = 328;
				min = 0;
				max = 256;
			}
			else
			{
				return null;
			}
			if (!complete)
				value = min = max = 0; // reset by mode 04 until the monitor runs again
			response.Add((byte)tid);
			response.Add((byte)uasid);
			foreach (int word in new[] { value, min, max })
			{
				response.Add((byte)(word >> 8));
				response.Add((byte)word);
			}
			return response.ToArray();
		}

		/// <summary>Mode 09: supported PIDs, VIN, calibration id and ECU name.</summary>
		byte[] RespondVehicleInformation(byte[] request)
		{
			if (request.Length != 2)
				return null;
			int pid = request[1];
			List<byte> response = new List<byte> { 0x49, (byte)pid };
			switch (pid)
			{
				case 0x00:
					response.AddRange(Bitmap(vehicleInformationPids, 0x00));
					break;
				case 0x02:
					response.Add(0x01);
					response.AddRange(Encoding.ASCII.GetBytes(this.vin));
					break;
				case 0x04:
					response.Add(0x01);
					response.AddRange(Padded(this.CalibrationId, 16));
					break;
				case 0x0A:
					// Acronym padded to 4 bytes, '-', text name padded to 15 bytes (20 bytes in all).
					string[] parts = this.EcuName.Split('-');
					response.Add(0x01);
					response.AddRange(Padded(parts[0], 4));
					response.Add((byte)'-');
					response.AddRange(Padded(parts[1], 15));
					break;
				default:
					return null;
			}
			return response.ToArray();
		}

		#endregion

		#region Encoding

		/// <summary>Trouble-code list in CAN format: response mode, count, then two bytes per code.</summary>
		static byte[] CodeList(byte mode, List<string> codes)
		{
			List<byte> response = new List<byte> { mode, (byte)codes.Count };
			foreach (string code in codes)
				response.AddRange(EncodeDtc(code));
			return response.ToArray();
		}

		/// <summary>
		/// The 4-byte bitmap of the numbers base+1 .. base+32 in the set (the last bit saying a further bitmap exists),
		/// or null when this bitmap itself is not supported (base above 0 with no number beyond it).
		/// </summary>
		static byte[] Bitmap(SortedSet<int> numbers, int first)
		{
			if (first != 0 && numbers.Max <= first)
				return null;
			uint bits = 0;
			foreach (int n in numbers)
				if (n > first && n <= first + 32)
					bits |= 1u << (32 - (n - first));
			if (numbers.Max > first + 32)
				bits |= 1u;
			return new byte[] { (byte)(bits >> 24), (byte)(bits >> 16), (byte)(bits >> 8), (byte)bits };
		}

		static byte[] Padded(string text, int length)
		{
			byte[] bytes = new byte[length];
			Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, length), bytes, 0);
			return bytes;
		}

		static byte Byte(double value)
		{
			return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
		}

		static byte[] Word(double value)
		{
			int word = (int)Math.Max(0, Math.Min(65535, Math.Round(value)));
			return new byte[] { (byte)(word >> 8), (byte)word };
		}

		/// <summary>Encodes one value PID with the SAE J1979 formulas (PID 01 and the bitmaps are done by the caller).</summary>
		static byte[] EncodePid(int pid, CarValues v)
		{
			switch (pid)
			{
				case 0x03: return new byte[] { (byte)(v.ClosedLoop ? 0x02 : 0x01), 0x00 };
				case 0x04: return new[] { Byte(v.LoadPercent * 255 / 100) };
				case 0x05: return new[] { Byte(v.CoolantC + 40) };
				case 0x06: return new[] { Byte(v.ShortTermFuelTrimPercent * 128 / 100 + 128) };
				case 0x07: return new[] { Byte(v.LongTermFuelTrimPercent * 128 / 100 + 128) };
				case 0x0B: return new[] { Byte(v.MapKpa) };
				case 0x0C: return Word(v.Rpm * 4);
				case 0x0D: return new[] { Byte(v.SpeedKmh) };
				case 0x0E: return new[] { Byte((v.TimingAdvanceDegrees + 64) * 2) };
				case 0x0F: return new[] { Byte(v.IntakeC + 40) };
				case 0x10: return Word(v.MafGramsPerSecond * 100);
				case 0x11: return new[] { Byte(v.ThrottlePercent * 255 / 100) };
				case 0x1C: return new byte[] { 0x01 }; // OBD-II as defined by the CARB
				case 0x1F: return Word(v.RunTimeSeconds);
				case 0x21: return Word(v.DistanceWithMilKm);
				case 0x2F: return new[] { Byte(v.FuelLevelPercent * 255 / 100) };
				case 0x30: return new[] { Byte(v.WarmUpsSinceClear) };
				case 0x31: return Word(v.DistanceSinceClearKm);
				case 0x33: return new[] { Byte(v.BaroKpa) };
				case 0x42: return Word(v.ModuleVoltage * 1000);
				case 0x46: return new[] { Byte(v.AmbientC + 40) };
				case 0x51: return new byte[] { 0x01 }; // gasoline
				case 0x62: return new[] { Byte(v.LoadPercent + 125) }; // actual engine percent torque: the engine's load
				case 0x63: return Word(ReferenceTorqueNm);
				default: return null;
			}
		}

		#endregion
	}
}
