using System.Collections.Generic;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The features (products) licensed in this run of the app, and their content downloaded. The app starts with
	/// none (<see cref="Reset"/>); a feature is licensed only as the App Store tells of its purchase: a completed
	/// or restored transaction, or the verified receipt.
	/// </summary>
	internal sealed class LicenseController
	{
		#region Fields

		readonly Dictionary<string, LicenseFeatureInformation> features = new Dictionary<string, LicenseFeatureInformation>();

		#endregion

		#region Instance

		/// <summary>
		/// The app's licences.
		/// </summary>
		internal static LicenseController Instance { get; private set; } = new LicenseController();

		/// <summary>
		/// Forgets every licence, as the app starts.
		/// </summary>
		internal static void Reset()
		{
			Instance = new LicenseController();
		}

		#endregion

		#region Licences

		/// <summary>
		/// The App Store sold (or restored) the feature.
		/// </summary>
		internal void LicenseFeature(string featureIdentifier)
		{
			feature(featureIdentifier).Purchased = true;
		}

		/// <summary>
		/// The version of the feature's content was downloaded and kept.
		/// </summary>
		internal void SetFeatureDownloaded(string featureIdentifier, string version)
		{
			LicenseFeatureInformation information = feature(featureIdentifier);
			information.Downloaded = true;
			information.Version = version;
		}

		internal bool IsFeatureLicensed(string featureIdentifier)
		{
			LicenseFeatureInformation information = find(featureIdentifier);
			return information != null && information.Purchased;
		}

		internal bool IsFeatureLicensedAndDownloaded(string featureIdentifier)
		{
			LicenseFeatureInformation information = find(featureIdentifier);
			return information != null && information.Purchased && information.Downloaded;
		}

		internal bool IsFeatureLicensedButNotDownloaded(string featureIdentifier)
		{
			LicenseFeatureInformation information = find(featureIdentifier);
			return information != null && information.Purchased && !information.Downloaded;
		}

		/// <summary>
		/// Whether the feature's downloaded content is of another version than the one given.
		/// </summary>
		internal bool VersionForDownloadableFeatureLicenseIsOutOfDate(string featureIdentifier, string version)
		{
			LicenseFeatureInformation information = find(featureIdentifier);
			return information != null && information.Purchased && information.Downloaded && !string.IsNullOrEmpty(version) && information.Version != version;
		}

		/// <summary>
		/// The size in bytes of the version of the feature's content, as the content service has it.
		/// </summary>
		internal long GetVersionedContentAmountHTTPBytes(string featureIdentifier, string version)
		{
			return FeatureDownloadManager.GetContentLength(SharedDatabaseDownloadHelper.ContentFileName(featureIdentifier), version);
		}

		LicenseFeatureInformation find(string featureIdentifier)
		{
			LicenseFeatureInformation information;
			lock (features)
			{
				return features.TryGetValue(featureIdentifier, out information) ? information : null;
			}
		}

		LicenseFeatureInformation feature(string featureIdentifier)
		{
			lock (features)
			{
				LicenseFeatureInformation information;
				if (!features.TryGetValue(featureIdentifier, out information))
					features.Add(featureIdentifier, information = new LicenseFeatureInformation { FeatureIdentifier = featureIdentifier });
				return information;
			}
		}

		#endregion
	}
}
