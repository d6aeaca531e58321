/*
 * Defines report types that carry both XmlSerializer and SQLite attributes. A VehicleReport holds
 * one ReportInformation, one Vehicle and a list of SupportedItemBitmap entries. PrimaryKey marks
 * each stored type's key, and XmlIgnore keeps database-only values out of the XML: the report
 * fingerprint, the vehicle's synchronization state and the bitmap row id. Each static class has a
 * Keys enum listing a class name and its XML property names, a string field per key and a Names
 * map.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Preserve = WelmeBex.PreserveAttribute;
using System.Reflection;
using System.Xml.Serialization;

namespace WelmeBex.WebServices.VehicleReportingv2
{
	public static class SupportedItemKeys
	{
		public static readonly string Mode01;
		public static readonly string Mode06;
		public static readonly string Mode08;
		public static readonly string Mode09;
	}

	/// <summary>
	/// Keys lists the report root and its three parts, in the order VehicleReport declares them.
	/// </summary>
	public static class VehicleReportXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			VehicleReport, ReportInformation, Vehicle, SupportedItems
		}

		internal static readonly string VehicleReport;
		internal static readonly string ReportInformation;
		internal static readonly string Vehicle;
		internal static readonly string SupportedItems;

		internal static readonly Dictionary<Keys, string> Names;
	}

	/// <summary>
	/// Like the Vehicle and bitmap Keys below, these list only the properties written to XML;
	/// Fingerprint, marked XmlIgnore, has no key here.
	/// </summary>
	public static class ReportInformationXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			ReportInformation, Version, ApplicationVersion, ReportingApplication, ReportingPlatform, ReportingAdapter
		}

		internal static readonly string ReportInformation;
		internal static readonly string Version;
		internal static readonly string ApplicationVersion;
		internal static readonly string ReportingApplication;
		internal static readonly string ReportingPlatform;
		internal static readonly string ReportingAdapter;

		internal static readonly Dictionary<Keys, string> Names;
	}

	/// <summary>
	/// SynchronizationState has no key, matching its XmlIgnore.
	/// </summary>
	public static class VehicleXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			Vehicle, Fingerprint, Vin, VinSource, Year, Make, Model, Option, OBDProtocol, OBDStandard
		}

		internal static readonly string Vehicle;
		internal static readonly string Fingerprint;
		internal static readonly string Vin;
		internal static readonly string VinSource;
		internal static readonly string Year;
		internal static readonly string Make;
		internal static readonly string Model;
		internal static readonly string Option;
		internal static readonly string OBDProtocol;
		internal static readonly string OBDStandard;

		internal static readonly Dictionary<Keys, string> Names;
	}

	/// <summary>
	/// Id has no key, matching its XmlIgnore; Fingerprint is listed because the bitmap writes it.
	/// </summary>
	public static class SupportedItemBitmapXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			SupportedItemBitmap, Key, Fingerprint, Ecu, SupportedItemsRequest, SupportedItems
		}

		internal static readonly string SupportedItemBitmap;
		internal static readonly string Key;
		internal static readonly string Fingerprint;
		internal static readonly string Ecu;
		internal static readonly string SupportedItemsRequest;
		internal static readonly string SupportedItems;

		internal static readonly Dictionary<Keys, string> Names;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class VehicleReport
	{
		public ReportInformation ReportInformation
		{
			get
			{
				return reportInformation;
			}
			set
			{
				reportInformation = value;
			}
		}
		public Vehicle Vehicle
		{
			get
			{
				return vehicle;
			}
			set
			{
				vehicle = value;
			}
		}
		/// <summary>
		/// Each bitmap becomes one child element of SupportedItems. A null list writes no
		/// SupportedItems element, while an empty list writes an empty one.
		/// </summary>
		public List<SupportedItemBitmap> SupportedItems
		{
			get
			{
				return supportedItems;
			}
			set
			{
				supportedItems = value;
			}
		}

		private ReportInformation reportInformation;
		private Vehicle vehicle;
		private List<SupportedItemBitmap> supportedItems;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class ReportInformation
	{
		/// <summary>
		/// This is the primary key of the stored row but is never written to the XML, so a report
		/// read back from XML has a null Fingerprint.
		/// </summary>
		[XmlIgnore]
		[PrimaryKey]
		public string Fingerprint
		{
			get
			{
				return fingerprint;
			}
			set
			{
				fingerprint = value;
			}
		}
		/// <summary>
		/// It is an int, so it defaults to 0 and is always written, even when never set.
		/// </summary>
		public int Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
		public string ApplicationVersion
		{
			get
			{
				return applicationVersion;
			}
			set
			{
				applicationVersion = value;
			}
		}
		public string ReportingApplication
		{
			get
			{
				return reportingApplication;
			}
			set
			{
				reportingApplication = value;
			}
		}
		public string ReportingPlatform
		{
			get
			{
				return reportingPlatform;
			}
			set
			{
				reportingPlatform = value;
			}
		}
		public string ReportingAdapter
		{
			get
			{
				return reportingAdapter;
			}
			set
			{
				reportingAdapter = value;
			}
		}

		private string fingerprint;
		private int version;
		private string applicationVersion;
		private string reportingApplication;
		private string reportingPlatform;
		private string reportingAdapter;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class Vehicle
	{
		/// <summary>
		/// Kept only in the database, never in XML; a new or deserialized Vehicle reads None, the
		/// enum's zero value.
		/// </summary>
		[XmlIgnore]
		public SynchronizationState SynchronizationState
		{
			get
			{
				return synchronizationState;
			}
			set
			{
				synchronizationState = value;
			}
		}
		/// <summary>
		/// Unlike ReportInformation's key, this one is also written to the XML, so it survives a
		/// round trip.
		/// </summary>
		[PrimaryKey]
		public string Fingerprint
		{
			get
			{
				return fingerprint;
			}
			set
			{
				fingerprint = value;
			}
		}
		public string Vin
		{
			get
			{
				return vin;
			}
			set
			{
				vin = value;
			}
		}
		/// <summary>
		/// VinSource, Year, OBDProtocol and OBDStandard are ints. Each defaults to 0 and is always
		/// written, so in the XML a 0 can't be told apart from an unset value.
		/// </summary>
		public int VinSource
		{
			get
			{
				return vinSource;
			}
			set
			{
				vinSource = value;
			}
		}
		public int Year
		{
			get
			{
				return year;
			}
			set
			{
				year = value;
			}
		}
		public string Make
		{
			get
			{
				return make;
			}
			set
			{
				make = value;
			}
		}
		public string Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}
		public string Option
		{
			get
			{
				return option;
			}
			set
			{
				option = value;
			}
		}
		public int OBDProtocol
		{
			get
			{
				return obdProtocol;
			}
			set
			{
				obdProtocol = value;
			}
		}
		public int OBDStandard
		{
			get
			{
				return obdStandard;
			}
			set
			{
				obdStandard = value;
			}
		}

		private SynchronizationState synchronizationState;
		private string fingerprint;
		private string vin;
		private int vinSource;
		private int year;
		private string make;
		private string model;
		private string option;
		private int obdProtocol;
		private int obdStandard;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class SupportedItemBitmap
	{
		/// <summary>
		/// This is the database row id only. AutoIncrement lets SQLite assign it on insert, and it
		/// is never written to the XML, so every bitmap read from XML has Id 0.
		/// </summary>
		[XmlIgnore]
		[PrimaryKey, AutoIncrement]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}
		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
		/// <summary>
		/// A plain column with no key or unique attribute, so several bitmap rows may hold the same
		/// fingerprint.
		/// </summary>
		public string Fingerprint
		{
			get
			{
				return fingerprint;
			}
			set
			{
				fingerprint = value;
			}
		}
		public string Ecu
		{
			get
			{
				return ecu;
			}
			set
			{
				ecu = value;
			}
		}
		public int SupportedItemsRequest
		{
			get
			{
				return supportedItemsRequest;
			}
			set
			{
				supportedItemsRequest = value;
			}
		}
		/// <summary>
		/// A 32-bit unsigned value that XmlSerializer writes as a decimal number; all bits set
		/// gives 4294967295.
		/// </summary>
		public uint SupportedItems
		{
			get
			{
				return supportedItems;
			}
			set
			{
				supportedItems = value;
			}
		}

		private int id;
		private string key;
		private string fingerprint;
		private string ecu;
		private int supportedItemsRequest;
		private uint supportedItems;
	}
}
