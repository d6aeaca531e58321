/*
 * Names the attributes of the stored vehicle report types. The Key enum lists the report, vehicle
 * and supported-item-bitmap class and property names, a dictionary maps each key to its own text,
 * and one string field per key copies its entry. SynchronizationState is the three-valued state a
 * Vehicle keeps outside its XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.WebServices.VehicleReportingv2
{
	[System.Reflection.Obfuscation(Exclude = false)]
	public enum SynchronizationState
	{
		/// <summary>
		/// This is the zero value, so a new Vehicle starts in this state until another is assigned.
		/// </summary>
		None,
		Synchronized,
		SynchronizationRequired
	}

	internal partial class KeyedAttributeNames
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		internal enum Key
		{
			/// <summary>
			/// The keys run as ReportInformation and its properties, then SupportedItemBitmap's,
			/// then Vehicle's. Fingerprint, shared by all three, appears only once. Giving two
			/// members the same value would make ToDictionary throw on the duplicate key while the
			/// class initializes.
			/// </summary>
			ReportInformation,
			Fingerprint,
			Version,
			ApplicationVersion,
			ReportingApplication,
			ReportingPlatform,
			ReportingAdapter,
			SupportedItemBitmap,
			Id,
			Key,
			Ecu,
			SupportedItemsRequest,
			SupportedItems,
			Vehicle,
			SynchronizationState,
			Vin,
			VinSource,
			Year,
			Make,
			Model,
			Option,
			OBDProtocol,
			OBDStandard
		}

		/// <summary>
		/// The serialized name of each attribute, by key; declared first, since the fields below
		/// read it as they initialize.
		/// </summary>
		private static readonly Dictionary<Key, string> SerializedObjectAttributeNames = Enum.GetValues<Key>().ToDictionary(key => key, key => key.ToString());

		/// <summary>
		/// Each lookup returns the key's own name, e.g. Key.ReportInformation gives
		/// "ReportInformation". Every Key member is in the dictionary, so none of these lookups can
		/// miss.
		/// </summary>
		private static readonly string ReportInformation = SerializedObjectAttributeNames[Key.ReportInformation];
		private static readonly string Fingerprint = SerializedObjectAttributeNames[Key.Fingerprint];
		private static readonly string Version = SerializedObjectAttributeNames[Key.Version];
		private static readonly string ApplicationVersion = SerializedObjectAttributeNames[Key.ApplicationVersion];
		private static readonly string ReportingApplication = SerializedObjectAttributeNames[Key.ReportingApplication];
		private static readonly string ReportingPlatform = SerializedObjectAttributeNames[Key.ReportingPlatform];
		private static readonly string ReportingAdapter = SerializedObjectAttributeNames[Key.ReportingAdapter];

		private static readonly string SupportedItemBitmap = SerializedObjectAttributeNames[Key.SupportedItemBitmap];
		private static readonly string Id = SerializedObjectAttributeNames[Key.Id];
		/// <summary>
		/// The suffix is there because a member named Key would clash with the nested enum Key in
		/// this class; the value is still "Key".
		/// </summary>
		private static readonly string Key_s = SerializedObjectAttributeNames[Key.Key];
		private static readonly string Ecu = SerializedObjectAttributeNames[Key.Ecu];
		private static readonly string SupportedItemsRequest = SerializedObjectAttributeNames[Key.SupportedItemsRequest];
		private static readonly string SupportedItems = SerializedObjectAttributeNames[Key.SupportedItems];

		private static readonly string Vehicle = SerializedObjectAttributeNames[Key.Vehicle];
		/// <summary>
		/// Inside this class the simple name SynchronizationState now means this string field, not
		/// the enum of the same name.
		/// </summary>
		private static readonly string SynchronizationState = SerializedObjectAttributeNames[Key.SynchronizationState];
		private static readonly string Vin = SerializedObjectAttributeNames[Key.Vin];
		private static readonly string VinSource = SerializedObjectAttributeNames[Key.VinSource];
		private static readonly string Year = SerializedObjectAttributeNames[Key.Year];
		private static readonly string Make = SerializedObjectAttributeNames[Key.Make];
		private static readonly string Model = SerializedObjectAttributeNames[Key.Model];
		private static readonly string Option = SerializedObjectAttributeNames[Key.Option];
		private static readonly string OBDProtocol = SerializedObjectAttributeNames[Key.OBDProtocol];
		private static readonly string OBDStandard = SerializedObjectAttributeNames[Key.OBDStandard];

	}
}
