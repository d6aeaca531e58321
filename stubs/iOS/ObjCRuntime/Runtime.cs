// Stand-in of iOS's ObjCRuntime.Runtime (host): this stand-in always runs as a device.
namespace ObjCRuntime
{
	/// <summary>
	/// The kind of machine the app runs on.
	/// </summary>
	public enum Arch
	{
		DEVICE,
		SIMULATOR
	}

	/// <summary>
	/// Facts about the running app.
	/// </summary>
	public static class Runtime
	{
		/// <summary>
		/// The kind of machine the app runs on.
		/// </summary>
		public static Arch Arch
		{
			get { return Arch.DEVICE; }
		}
	}
}
