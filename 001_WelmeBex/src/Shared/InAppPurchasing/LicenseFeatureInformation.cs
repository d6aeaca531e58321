/*
 * Holds a feature's license flags and content version as plain settable fields, with no logic
 * tying purchased, downloaded and version together.
 */
using System;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Record of one feature's license state: identifier, purchase, download and content version.
	/// </summary>
	internal class LicenseFeatureInformation
	{
		#region private fields
		
		#endregion
		
		#region public fields
		string featureIdentifier;
		bool purchased;
		bool downloaded;
		string version;
		
		/// <summary>
		/// Settable only; the identifier cannot be read back through this class.
		/// </summary>
		internal string FeatureIdentifier 
		{ 
			set{ featureIdentifier = value; } 
		}

		internal bool Purchased
		{
			get { return purchased; }
			set { purchased = value; }
		}

		internal bool Downloaded
		{
			get { return downloaded; }
			set { downloaded = value; }
		}

		internal string Version 
		{ 
			get { return version; }
			set{ version = value; } 
		}
		#endregion
	}
}
