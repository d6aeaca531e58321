// Stand-in of iOS's SystemConfiguration.StatusCode (host): the outcome of a call.
namespace SystemConfiguration
{
	/// <summary>
	/// The outcome of a SystemConfiguration call.
	/// </summary>
	public enum StatusCode
	{
		/// <summary>
		/// The call succeeded.
		/// </summary>
		OK = 0,

		/// <summary>
		/// There is no such information.
		/// </summary>
		NoKey = 1004
	}
}
