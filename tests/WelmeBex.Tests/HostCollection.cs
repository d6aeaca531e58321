using Xunit;

namespace WelmeBex.Tests
{
	/// <summary>
	/// The tests that run the app on the host (UIKit.Host) share its static state, and the app's one scan tool: they
	/// run one after the other, and apart from every other collection.
	/// </summary>
	[CollectionDefinition("Host", DisableParallelization = true)]
	public class HostCollection
	{
	}
}
