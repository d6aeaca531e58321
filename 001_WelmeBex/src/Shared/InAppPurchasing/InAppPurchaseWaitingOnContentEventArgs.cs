using System;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// A purchase waiting for its content to be downloaded. (InAppPurchaseManager.2.cs holds the full class,
	/// built from a StoreKit transaction, which comes into the build with the store; this file then goes.)
	/// </summary>
	internal class InAppPurchaseWaitingOnContentEventArgs : EventArgs
	{
	}
}
