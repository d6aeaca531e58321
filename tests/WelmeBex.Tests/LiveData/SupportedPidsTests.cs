using System;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.Tests.OBD2;
using Xunit;

namespace WelmeBex.Tests.LiveData
{
	/// <summary>
	/// Reading the supported parameters and their values from a vehicle whose two ECUs answer differently.
	/// </summary>
	[Collection("Host")]
	public class SupportedPidsTests : ScanToolTestBase
	{
		/// <summary>
		/// A CAN car: ECU 7E8 supports 0C, 13 (not a value parameter) and the next bitmap, where it supports 2F;
		/// ECU 7E9 supports 0D and refuses 010C.
		/// </summary>
		internal static Func<string, string> TwoEcuCar()
		{
			bool headers = false;
			return command =>
			{
				switch (command)
				{
					case "ATZ":
					case "ATI":
						return "ELM327 v2.1";
					case "ATDPN":
						return "A6";
					case "ATH1":
					case "ATH0":
						headers = command == "ATH1";
						return "OK";
					case "0100":
						return headers ? "7E8 06 41 00 00 10 20 01\r7E9 06 41 00 00 08 00 00" : "41 00 00 18 20 01";
					case "0120":
						return headers ? "7E8 06 41 20 00 02 00 00" : "41 20 00 02 00 00";
					case "010C":
						return headers ? "7E9 03 7F 01 12\r7E8 04 41 0C 1A F8" : "41 0C 1A F8";
					default:
						return command.StartsWith("AT", StringComparison.Ordinal) ? "OK" : "NO DATA";
				}
			};
		}

		[Fact]
		public void SupportedPidsJoinTheEcusBitmapsAndValuesComeFromTheEcuThatGivesThem()
		{
			using (ScriptedAdapter adapter = new ScriptedAdapter(TwoEcuCar()))
			{
				PointAt(adapter.Port);
				Assert.Null(Connect());

				Assert.Equal(new[] { 0x0C, 0x0D, 0x2F }, Tool.ReadSupportedPids().Select(p => p.Number));
				Assert.Equal(new byte[] { 0x1A, 0xF8 }, Tool.ReadPid(PID.Find(0x0C)));
				Assert.Throws<NoDataException>(() => Tool.ReadPid(PID.Find(0x0D)));
			}
		}
	}
}
