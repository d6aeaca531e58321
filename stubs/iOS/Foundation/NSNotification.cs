// Stand-in of iOS's Foundation.NSNotification (host): a message with extra information.
namespace Foundation
{
	/// <summary>
	/// A notification and its extra information.
	/// </summary>
	public class NSNotification : NSObject
	{
		/// <summary>
		/// Creates a notification.
		/// </summary>
		internal NSNotification(NSDictionary userInfo)
		{
			UserInfo = userInfo ?? new NSDictionary();
		}

		/// <summary>
		/// The extra information.
		/// </summary>
		public NSDictionary UserInfo { get; private set; }
	}
}
