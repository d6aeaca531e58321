/*
 * Exercises the in-app store reached from the settings screen's Purchase Extras row, driving it
 * with host taps and reading screen lines. One RegistrationServer serves content for the whole
 * process, but each constructor gives it a new temporary ContentDirectory and saves its
 * ContentAddress. A payment stays in the Purchasing state until SKTestSession.BuyProduct completes
 * it. waitFor then polls until the product button changes. Only the buy-and-stay-pending test
 * starts an AdapterServer, so Dispose disposes the adapter only when one was set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ObdAdapter;
using RegistrationService;
using StoreKit;
using StoreKitTest;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.Store
{
	/// <summary>
	/// The in-app store, from the settings screen's Purchase Extras row, over the App Store stand-in (which completes
	/// a purchase only when a test buys as the buyer) and the content service of the web services stand-in.
	/// </summary>
	[Collection("Host")]
	public class StoreTests : IDisposable
	{
		/// <summary>
		/// The product identifier the purchase tests buy. It is also the suffix of the content file
		/// and the name of the folder the download goes into.
		/// </summary>
		private const string GMLAN = "com.welmebex.dorsario.addon.GMLAN";

		/// <summary>
		/// One content service for the process: the app reads its address once.
		/// </summary>
		private static readonly RegistrationServer contentService = RegistrationServer.Start(0);

		private AdapterServer adapter;

		public StoreTests()
		{
			// The directory is new for every test, so version folders written by one test are
			// absent in the next.
			contentService.ContentDirectory = Path.Combine(Path.GetTempPath(), "welmebex-content-" + Guid.NewGuid().ToString("N"));
			PreferenceStore.Shared.Set("Content.ServiceAddress", contentService.ContentAddress);
			StartTests.PointAtAFreePort();
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Needs the app already launched: pushes the settings screen onto the root navigation
		/// controller and taps its Purchase Extras row.
		/// </summary>
		private static void openStore()
		{
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new SettingsViewController(), false);
			Host.Execute("tap Purchase Extras");
		}

		/// <summary>
		/// Polls every 0.1 seconds. If no line matches after 10 seconds, the NotNull check fails
		/// the test.
		/// </summary>
		private static void waitFor(string pattern)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (StartTests.Line(pattern) == null && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.1");
			Assert.NotNull(StartTests.Line(pattern));
		}

		[Fact]
		public void PurchaseExtrasListsTheAddOnsAtTheAppStorePricesNoneBought()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			openStore();
			Assert.Equal(new[] { "1. [title] Purchase Extras", "2. [back] Settings",
				"3. [row] ExtendedTesting | $4.99 | com.welmebex.dorsario.addon.ExtendedTesting",
				"4. [row] GMSWCAN | $4.99 | com.welmebex.dorsario.addon.GMSWCAN",
				"5. [row] GMLAN | $4.99 | " + GMLAN,
				"6. [row] Restore Purchases" }, Host.Screen());

			// Opened again, the store asks the App Store again.
			Host.Execute("back");
			Host.Execute("tap Purchase Extras");
			Assert.NotNull(StartTests.Line(@"\[row\] GMLAN \| \$4\.99 \| .*"));
		}

		[Fact]
		public void RestoreFindsNoEarlierPurchase()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			openStore();
			Host.Execute("tap Restore Purchases");
			Assert.Equal(new[] { "1. [alert] Restore Purchases", "2. [message] No previous purchases were found.", "3. [action] OK" }, Host.Screen());
			Host.Execute("tap OK");
			Assert.Equal("6. [row] Restore Purchases", Host.Screen()[5]);
		}

		[Fact]
		public void BuyLeavesThePaymentPendingAndTheAddOnItsFeatureAndTheProVersionLocked()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			openStore();
			Host.Execute("tap GMLAN");
			Assert.Equal(new[] { "1. [title] GMLAN", "2. [back] Purchase Extras", "3. [label] GMLAN", "4. [button] $4.99" }, Host.Screen());

			Host.Execute("tap $4.99");
			// Half a second of queued work lets the payment reach the queue, where it stays
			// Purchasing because no buyer completes it.
			Host.Execute("wait 0.5");
			Assert.Equal("4. [button] Processing... (disabled)", Host.Screen()[3]);
			Assert.Equal(SKPaymentTransactionState.Purchasing, SKPaymentQueue.DefaultQueue.Transactions.Single(t => t.Payment.ProductIdentifier == GMLAN).TransactionState);
			// Only a completed purchase could change this, and this one is still pending.
			Assert.False(WelmeBex.Utilities.InApp.PROVersionManagement.ProVersionEnabled);

			// The adapter's purchase prompt still offers the feature.
			MainViewControllerHelper.ShowPurchaseExtrasProductDetailsPage(VehicleManager.DefaultVehicle, (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController);
			Host.RunPending();
			Assert.Equal(new[] { "1. [alert] Purchase Extras", "2. [message] Features for your adapter " + Elm327.Version + ":", "3. [action] Cancel", "4. [action] GMLAN $4.99" }, Host.Screen());
			Host.Execute("tap Cancel");
			Host.Execute("back");
			Assert.NotNull(StartTests.Line(@"\[row\] GMLAN \| \$4\.99 \| .*"));
		}

		[Fact]
		public void ABuyerCompletingThePurchaseMakesTheAddOnPurchasedAndItsContentDownloadsIntoTheApp()
		{
			// Content files sit under version folders on the service. The download below places
			// the v1.2 file under the app's InAppContent folder in a folder named 1.2.
			string version = Path.Combine(contentService.ContentDirectory, "v1.2");
			Directory.CreateDirectory(version);
			File.WriteAllText(Path.Combine(version, "SharedDatabase." + GMLAN), "GMLAN network definitions");
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			openStore();
			Host.Execute("tap GMLAN");
			Host.Execute("tap $4.99");

			// Completing the pending payment as the buyer turns the product button into Download,
			// because the service has content for GMLAN.
			new SKTestSession().BuyProduct(GMLAN);
			waitFor(@"\[button\] Download");
			Host.Execute("tap Download");
			waitFor(@"\[button\] Purchased \(disabled\)");
			Assert.Equal("GMLAN network definitions", File.ReadAllText(Path.Combine(ApplicationPaths.ApplicationDataPath, "InAppContent", GMLAN, "1.2", "SharedDatabase." + GMLAN)));

			Host.Execute("back");
			Assert.NotNull(StartTests.Line(@"\[row\] GMLAN \| Downloaded"));
		}

		[Fact]
		public void AnAddOnTheContentServiceHasNoContentForIsPurchasedWithNothingToDownload()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			openStore();
			Host.Execute("tap GMLAN");
			Host.Execute("tap $4.99");

			// This test's content directory has no version folder, so the completed purchase goes
			// straight to Purchased with no Download step.
			new SKTestSession().BuyProduct(GMLAN);
			waitFor(@"\[button\] Purchased \(disabled\)");
			Host.Execute("back");
			// The list row shows Purchased rather than Downloaded, because nothing was downloaded.
			Assert.NotNull(StartTests.Line(@"\[row\] GMLAN \| Purchased"));
		}
	}
}
