/*
 * Checks the web service data types: the registration and the vehicle report are written by the
 * helper's XML serializer and read back by a plain XmlSerializer, and the report rows are stored
 * through SQLite. The round trips show which fields travel and which local ones stay out of the
 * XML.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using SQLite;
using WelmeBex.WebServices;
using WelmeBex.WebServices.OBDLink;
using WelmeBex.WebServices.VehicleReportingv2;
using Xunit;

namespace WelmeBex.Tests.WebServices
{
	public class WebServiceDataTests
	{
		/// <summary>
		/// Serializes with the app's helper, keeps the XML text for checks, then rewinds the stream
		/// so the standard XmlSerializer reads the same bytes back.
		/// </summary>
		static T RoundTrip<T>(T data, out string xml)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				WebServiceHelper.SerializeToXml(data, stream);
				xml = Encoding.UTF8.GetString(stream.ToArray());
				stream.Position = 0;
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}

		[Fact]
		public void RegistrationIsWrittenAsXmlWithItsBuildInformation()
		{
			OBDLinkiOSRegistration registration = new OBDLinkiOSRegistration
			{
				Authentication = "token",
				DeviceName = "Wi-Fi adapter",
				SerialNumber = "SN-42",
				Build = new iOSBuildInformation { Model = "iPhone", SystemVersion = "17.1" }
			};

			OBDLinkiOSRegistration read = RoundTrip(registration, out string xml);

			Assert.Equal("token", read.Authentication);
			Assert.Equal("Wi-Fi adapter", read.DeviceName);
			Assert.Equal("SN-42", read.SerialNumber);
			Assert.Equal("iPhone", read.Build.Model);
			Assert.Equal("17.1", read.Build.SystemVersion);
		}

		[Fact]
		public void RegistrationConstructorKeepsTheAdapterDetails()
		{
			// The constructor's six arguments land in these six properties in this order.
			OBDLinkRegistration read = RoundTrip(new OBDLinkRegistration("MX", "Vendor", "fw", "hw", "SN", "summary"), out string xml);

			Assert.Equal(new[] { "MX", "Vendor", "fw", "hw", "SN", "summary" },
				new[] { read.DeviceName, read.Vendor, read.FirmwareId, read.HardwareId, read.SerialNumber, read.DeviceSummary });
		}

		[Fact]
		public void VehicleReportIsWrittenWithoutItsLocalBookkeeping()
		{
			VehicleReport report = new VehicleReport
			{
				ReportInformation = new ReportInformation { Fingerprint = "fp-1", Version = 2, ReportingAdapter = "ELM327" },
				Vehicle = new Vehicle { Fingerprint = "fp-1", Vin = "1FTFW1ET5DFC10312", Year = 2013, SynchronizationState = SynchronizationState.SynchronizationRequired },
				SupportedItems = new List<SupportedItemBitmap> { new SupportedItemBitmap { Id = 7, Key = "01", Ecu = "7E8", SupportedItems = 0xBE1FA813 } }
			};

			VehicleReport read = RoundTrip(report, out string xml);

			Assert.Equal(2, read.ReportInformation.Version);
			Assert.Equal("ELM327", read.ReportInformation.ReportingAdapter);
			Assert.Equal("1FTFW1ET5DFC10312", read.Vehicle.Vin);
			Assert.Equal(2013, read.Vehicle.Year);
			Assert.Equal(0xBE1FA813, read.SupportedItems[0].SupportedItems);
			// Fingerprint, SynchronizationState and Id are not carried by the XML, so after
			// reading they hold their defaults, null, None and 0, whatever was set before.
			Assert.Null(read.ReportInformation.Fingerprint);
			Assert.Equal(SynchronizationState.None, read.Vehicle.SynchronizationState);
			Assert.Equal(0, read.SupportedItems[0].Id);
			// The enum name is absent from the text too, so the field is left out of the XML
			// rather than written and ignored on reading.
			Assert.DoesNotContain("SynchronizationRequired", xml);
		}

		[Fact]
		public void VehicleReportRowsAreStoredAndReadBackThroughSqlite()
		{
			// A random file in the temp folder, deleted in finally even when an assertion fails.
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
			try
			{
				using (SQLiteConnection connection = new SQLiteConnection(path))
				{
					connection.CreateTable<Vehicle>();
					connection.CreateTable<SupportedItemBitmap>();
					connection.Insert(new Vehicle { Fingerprint = "fp-1", Vin = "1FTFW1ET5DFC10312", Make = "Ford", SynchronizationState = SynchronizationState.Synchronized });
					connection.Insert(new SupportedItemBitmap { Fingerprint = "fp-1", Key = "01", SupportedItems = 0xBE1FA813 });
					connection.Insert(new SupportedItemBitmap { Fingerprint = "fp-1", Key = "09", SupportedItems = 0x55400000 });

					Vehicle vehicle = connection.Get<Vehicle>("fp-1");
					List<SupportedItemBitmap> bitmaps = connection.Table<SupportedItemBitmap>().Where(b => b.Fingerprint == "fp-1").OrderBy(b => b.Id).ToList();

					Assert.Equal("Ford", vehicle.Make);
					Assert.Equal(SynchronizationState.Synchronized, vehicle.SynchronizationState);
					// Ids were not set on insert; reading back 1 and 2 in insert order shows
					// SQLite assigns them.
					Assert.Equal(new[] { 1, 2 }, bitmaps.ConvertAll(b => b.Id));
					Assert.Equal(0xBE1FA813, bitmaps[0].SupportedItems);
					// A second Vehicle with the same fingerprint is rejected, so the fingerprint
					// is the table's unique key, the one Get looked up above.
					Assert.Throws<SQLiteException>(() => connection.Insert(new Vehicle { Fingerprint = "fp-1" }));
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
