namespace WelmeBex.Resources.View
{
	/// <summary>
	/// The texts of a screen's controls: those of the app's string tables whose keys start with the screen's name and
	/// a dot (e.g. "OxygenSensors.ReadSolid").
	/// </summary>
	public abstract class ScreenResources
	{
		private readonly string screenName;
		private readonly FileSystemHelper fileSystemHelper;

		/// <summary>
		/// The texts of the screen, read through the helper.
		/// </summary>
		protected ScreenResources(string screenName, FileSystemHelper fileSystemHelper)
		{
			this.screenName = screenName;
			this.fileSystemHelper = fileSystemHelper;
		}

		/// <summary>
		/// The screen's text of the key.
		/// </summary>
		internal string this[string key]
		{
			get { return this.fileSystemHelper.ReadText(this.screenName + "." + key); }
		}
	}

	/// <summary>
	/// The texts of the Oxygen Sensors screen.
	/// </summary>
	public sealed class OxygenSensorsScreenResources : ScreenResources
	{
		/// <summary>
		/// The screen's texts, read through the helper.
		/// </summary>
		public OxygenSensorsScreenResources(FileSystemHelper fileSystemHelper) : base("OxygenSensors", fileSystemHelper)
		{
		}
	}

	/// <summary>
	/// The texts of the On Board Tests screen.
	/// </summary>
	public sealed class OnboardTestsScreenResources : ScreenResources
	{
		/// <summary>
		/// The screen's texts, read through the helper.
		/// </summary>
		public OnboardTestsScreenResources(FileSystemHelper fileSystemHelper) : base("OnboardTests", fileSystemHelper)
		{
		}
	}
}
