// Stand-in of iOS's Foundation.NSError (host): the error a call reports.
namespace Foundation
{
	/// <summary>
	/// An error with its text.
	/// </summary>
	public class NSError : NSObject
	{
		/// <summary>
		/// Creates the error with its description.
		/// </summary>
		public NSError(string description)
		{
			LocalizedDescription = description;
		}

		/// <summary>
		/// The error's text for the user.
		/// </summary>
		public string LocalizedDescription { get; private set; }

		/// <summary>
		/// The error's text for the developer.
		/// </summary>
		public string DebugDescription { get { return LocalizedDescription; } }

		/// <summary>
		/// The error's text.
		/// </summary>
		public string Description { get { return LocalizedDescription; } }

		/// <summary>
		/// What the user may do about the error; none here.
		/// </summary>
		public string LocalizedRecoverySuggestion { get { return null; } }
	}
}
