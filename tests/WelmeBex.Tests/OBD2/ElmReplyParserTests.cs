/*
 * Feeds raw adapter text to ElmReplyParser.Parse, along with the request, whether headers are on
 * and the bus protocol. It then checks the messages, decoded codes or failure reasons that come
 * out. The last test round-trips communication settings through an in-memory CSV stream.
 */
using System.IO;
using System.Linq;
using System.Text;
using WelmeBex.OBD2;
using Xunit;

namespace WelmeBex.Tests.OBD2
{
	/// <summary>
	/// How adapter replies are read: multi-frame output, headers and spaces, several ECUs, errors, trouble
	/// codes, and the saved settings.
	/// </summary>
	public class ElmReplyParserTests
	{
		[Theory]
		[InlineData("SEARCHING...\r014\r0: 49 02 01 30 57 42\r1: 54 53 54 31 32 33 34\r2: 35 36 37 38 39 30 31\r\r")]
		[InlineData("0902\r014\r0:490201305742\r1:54535431323334\r2:35363738393031\r")]
		public void MultiFrameVinWithoutHeadersIsReassembled(string text)
		{
			// In this text, 014 is the byte count 0x14 = 20, and "0:", "1:" and "2:" number the
			// frames. The SEARCHING... line and the echoed request are not data.
			ElmReply reply = ElmReplyParser.Parse(text, "0902", false, CommunicationProtocol.ISO15765CAN11Bit500K);

			// The 20 bytes are 49 02 01 followed by the 17 VIN characters.
			Assert.Equal("0WBTST12345678901", VehicleInformationReader.DecodeVin(reply.Messages, true));
		}

		[Fact]
		public void InterleavedFramesOfTwoEcusAreReassembledPerEcu()
		{
			string text = "7E8 10 14 49 02 01 30 57 42\r7E9 10 14 49 02 01 30 57 42\r7E8 21 54 53 54 31 32 33 34\r" +
				"7E9 21 54 53 54 39 38 37 36\r7E8 22 35 36 37 38 39 30 31\r7E9 22 35 34 33 32 31 30 39\r";

			// Each ECU sends a first frame (10 14, meaning 20 bytes) and then consecutive frames
			// 21 and 22, mixed together on the wire. The parser groups them by header.
			ElmReply reply = ElmReplyParser.Parse(text, "0902", true, CommunicationProtocol.ISO15765CAN11Bit500K);

			Assert.Equal(new[] { "7E8", "7E9" }, reply.Messages.Select(m => m.Ecu.ToString()));
			// Offset 3 skips 49 02 01 and lands on the second ECU's 17 VIN characters.
			Assert.Equal("0WBTST98765432109", Encoding.ASCII.GetString(reply.Messages[1].Data, 3, 17));
		}

		[Fact]
		public void SingleFramesWithHeadersKeepOnlyTheirLength()
		{
			// The 06 after each header is the length, so only the six bytes that follow are kept
			// as data.
			ElmReply reply = ElmReplyParser.Parse("7E8064100BE3FA813\r7EA06410098188011\r", "0100", true, CommunicationProtocol.ISO15765CAN11Bit500K);

			Assert.Equal(2, reply.Messages.Count);
			Assert.Equal(new byte[] { 0x41, 0x00, 0x98, 0x18, 0x80, 0x11 }, reply.Messages[1].Data);
		}

		[Fact]
		public void OlderBusHeadersAndChecksumAreStripped()
		{
			// 48 6B 10 is the header, with 10 as the sender, and D4 is the checksum. The code
			// pairs follow the mode byte 43.
			ElmReply reply = ElmReplyParser.Parse("48 6B 10 43 01 33 41 23 C1 00 D4\r", "03", true, CommunicationProtocol.SAEJ1850PWM);

			// The top two bits of each pair pick the letter: 01 33 is P0133, 41 23 is C0123, and
			// C1 00 is U0100.
			Assert.Equal(new[] { "P0133", "C0123", "U0100" }, TroubleCode.FromMessages(reply.Messages, TroubleCodeType.Confirmed, false, new EcuId[0]).Select(c => c.Code));
			Assert.Equal("10", reply.Messages[0].Ecu.ToString());
		}

		[Theory]
		[InlineData("SEARCHING...\rNO DATA\r", ConnectionFailureReason.VehicleNotResponding)]
		[InlineData("NODATA\r", ConnectionFailureReason.VehicleNotResponding)]
		[InlineData("SEARCHING...\rUNABLE TO CONNECT\r", ConnectionFailureReason.VehicleNotResponding)]
		[InlineData("CAN ERROR\r", ConnectionFailureReason.BusError)]
		[InlineData("?\r", ConnectionFailureReason.AdapterNotResponding)]
		public void ErrorLinesBecomeFailures(string text, ConnectionFailureReason reason)
		{
			ElmReply reply = ElmReplyParser.Parse(text, "010C", false, CommunicationProtocol.Unknown);

			Assert.Empty(reply.Messages);
			Assert.Equal(reason, reply.ToException("010C").Reason);
		}

		[Fact]
		public void NoDataIsItsOwnException()
		{
			Assert.IsType<NoDataException>(ElmReplyParser.Parse("NO DATA\r", "07", false, CommunicationProtocol.ISO15765CAN11Bit500K).ToException("07"));
		}

		[Fact]
		public void RefusalsAnswerTheRequestButPendingOnesDoNot()
		{
			// 78 marks a pending reply and yields no message. 22 is the refusal that answers the
			// request.
			ElmReply reply = ElmReplyParser.Parse("7F 04 78\r7F 04 22\r", "04", false, CommunicationProtocol.ISO15765CAN11Bit500K);

			Assert.Equal("CONDITIONS NOT CORRECT", reply.Messages.Single().NegativeResponseText);
		}

		[Fact]
		public void CommunicationSettingsSurviveTheirCsvFile()
		{
			CommunicationSettings settings = new CommunicationSettings { Protocol = CommunicationProtocol.ISO9141, LogData = true };
			settings.Port.IPAddress = "127.0.0.1";
			settings.Port.TcpPort = 35001;
			MemoryStream file = new MemoryStream();
			// The writer leaves the stream open, so the stream can still be rewound and read after
			// the writer is disposed.
			using (StreamWriter writer = new StreamWriter(file, Encoding.UTF8, 1024, true))
				settings.WriteToStream(writer, true);
			file.Position = 0;

			CommunicationSettings read = CommunicationSettings.ReadFromCsvV1(new StreamReader(file), true);

			Assert.Equal(CommunicationProtocol.ISO9141, read.Protocol);
			Assert.Equal("127.0.0.1", read.Port.IPAddress);
			Assert.Equal(35001u, read.Port.TcpPort);
			Assert.True(read.LogData);
		}
	}
}
