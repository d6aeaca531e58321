/*
 * Drives the scan tool against simulated or scripted adapters to check the freeze-frame read and a
 * clear of codes. A car with cleared codes gives error code 0 and an empty frame; without a
 * connection the read returns null with NotConnected; and when one of two ECUs refuses service 04,
 * the processed response reports the nonfatal refusal.
 */
using AdapterServer = ObdAdapter.AdapterServer;
using WelmeBex.OBD2;
using WelmeBex.Tests.OBD2;
using Xunit;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// The scan tool's freeze-frame read (service 02) and the outcome of a clear that not every ECU accepts.
	/// </summary>
	[Collection("ScanTool")]
	public class FreezeFrameAndClearTests : ScanToolTestBase
	{
		[Fact]
		public void AVehicleWithNoFrameStoredGivesAnEmptyFrame()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect());
				// With its codes cleared, the simulated car has no stored frame to return.
				server.Car.ClearCodes();
				int errorCode;

				FreezeFrame frame = Tool.ReadFreezeFrame(out errorCode);
				frame.PopulateTable(false);

				Assert.Equal(0, errorCode);
				Assert.Null(frame.TroubleCode);
				Assert.Empty(frame.Responses);
				// Even an empty frame gives one table section after PopulateTable.
				Assert.Equal(1, frame.GetTableSectionCount());
			}
		}

		[Fact]
		public void TheFreezeFrameReadFailsWithTheReasonWhenNotConnected()
		{
			int errorCode;

			Assert.Null(Tool.ReadFreezeFrame(out errorCode));
			Assert.Equal((int)ConnectionFailureReason.NotConnected, errorCode);
		}

		[Fact]
		public void AClearRefusedByOneEcuReportsItsRefusal()
		{
			bool headers = false;
			// headers is passed by ref so the script remembers whether ATH1 or ATH0 came last.
			using (ScriptedAdapter adapter = new ScriptedAdapter(command => TwoEcuCar(command, ref headers)))
			{
				PointAt(adapter.Port);
				Assert.Null(Connect());

				TroubleCodeGroup cleared = Tool.ReadTroubleCodes(ReadCodeOptions.Default, null);

				Assert.Equal(HEXReply.CLEARED_WITH_NONFATAL_NSES + " " + ScanToolOutputConstants.CLEARED_WITH_NONFATAL_NSES + " CONDITIONS NOT CORRECT", cleared.Processed_ScanToolResponse);
			}
		}

		/// <summary>
		/// A car with two ECUs on 11 bit CAN: the engine ECU clears its codes, the other refuses (7F 04 22).
		/// </summary>
		private static string TwoEcuCar(string command, ref bool headers)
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
					return headers ? "7E8 06 41 00 BE 3F A8 13\r7E9 06 41 00 80 00 00 00" : "41 00 BE 3F A8 13";
				case "04":
					// 7E8 replies 44, a positive answer, while 7E9 replies 7F 04 22, the negative
					// answer that the expected response spells as CONDITIONS NOT CORRECT.
					return "7E8 01 44\r7E9 03 7F 04 22";
				default:
					return command.StartsWith("AT") ? "OK" : "NO DATA";
			}
		}
	}
}
