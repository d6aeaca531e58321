using System;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Setter-only record of one feature's license state: identifier, purchase, download and
	/// content version.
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
		
		internal string FeatureIdentifier 
		{ 
			set{ featureIdentifier = value; } 
		}

		internal bool Purchased
		{
			set { purchased = value; }
		}

		internal bool Downloaded
		{
			set { downloaded = value; }
		}

		internal string Version 
		{ 
			set{ version = value; } 
		}
		#endregion
	}
}
