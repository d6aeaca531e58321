/*
 * Describes a list of feature versions for XML serialization: FeatureVersions holds a List of
 * FeatureVersion entries, and each entry pairs a feature identifier string with a version string.
 * Two static classes go with these types. Each has a Keys enum naming the class and its properties
 * (FeatureVersions, Versions; FeatureVersion, FeatureIdentifier, Version), a string field per key
 * and a Names map from each key to a string.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections.Generic;
using Preserve = WelmeBex.PreserveAttribute;

namespace WelmeBex.WebServices.EnhancedDiagnostics
{
	public static class FeatureVersionsXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			FeatureVersions, Versions
		}

		internal static readonly string FeatureVersions;
		internal static readonly string Versions;

		internal static readonly Dictionary<Keys, string> Names;
	}

	public static class FeatureVersionXmlAttributes
	{
		[System.Reflection.Obfuscation(Exclude = false)]
		public enum Keys
		{
			FeatureVersion, FeatureIdentifier, Version
		}

		internal static readonly string FeatureVersion;
		internal static readonly string FeatureIdentifier;
		internal static readonly string Version;

		internal static readonly Dictionary<Keys, string> Names;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class FeatureVersions
	{
		#region Properties
		/// <summary>
		/// Replaces the whole list. The field starts null, so readers must handle a missing list as
		/// well as an empty one.
		/// </summary>
		public List<FeatureVersion> Versions
		{
			get
			{
				return versions;
			}
			set
			{
				versions = value;
			}
		}
		#endregion

		// Declare the list of FeatureVersion objects:
		private List<FeatureVersion> versions;
	}

	[Serializable]
	[@Preserve(AllMembers = true)]
	public class FeatureVersion
	{
		#region Properties
		public string FeatureIdentifier
		{
			get
			{
				return featureIdentifier;
			}
			set
			{
				featureIdentifier = value;
			}
		}
		public string Version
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
		#endregion

		#region Fields
		private string featureIdentifier;
		private string version;
		#endregion
	}
}
