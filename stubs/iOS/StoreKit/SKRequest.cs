// Stand-in of iOS's StoreKit.SKRequest and SKRequestDelegate (host): a request to the App Store and who hears its answer.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// A request to the App Store; Start sends it, and its delegate hears the answer on the main thread.
	/// </summary>
	public abstract class SKRequest : NSObject
	{
		/// <summary>
		/// Who hears the answer.
		/// </summary>
		public SKRequestDelegate Delegate { get; set; }

		/// <summary>
		/// Sends the request; the answer comes later, on the main thread.
		/// </summary>
		public void Start()
		{
			BeginInvokeOnMainThread(Answer);
		}

		/// <summary>
		/// Tells the delegate the App Store's answer.
		/// </summary>
		internal abstract void Answer();
	}

	/// <summary>
	/// Hears how a request ended.
	/// </summary>
	public class SKRequestDelegate : NSObject
	{
		/// <summary>
		/// The request ended with its answer.
		/// </summary>
		public virtual void RequestFinished(SKRequest request)
		{
		}

		/// <summary>
		/// The request could not be answered.
		/// </summary>
		public virtual void RequestFailed(SKRequest request, NSError error)
		{
		}
	}
}
