using System;
using System.IO;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The items chosen for logging and the one the map colours its path by.
	/// </summary>
	public sealed class LoggingManager
	{
		private static readonly LoggingManager shared = new LoggingManager();
		private LoggableItem mapDisplayLoggableItem;

		private LoggingManager()
		{
			this.SelectedLoggableItems = new LoggableItem[0];
		}

		/// <summary>
		/// The one logging manager of the app.
		/// </summary>
		public static LoggingManager Shared
		{
			get { return shared; }
		}

		/// <summary>
		/// Raised when the item shown on the map changes (null: the trip ends).
		/// </summary>
		public static event EventHandler MapDisplayLoggableItemChanged;

		/// <summary>
		/// The items chosen for logging (none until some are chosen).
		/// </summary>
		public LoggableItem[] SelectedLoggableItems { get; set; }

		/// <summary>
		/// The items the map can colour its path by: the ones chosen for logging.
		/// </summary>
		public LoggableItem[] MapLoggableItems
		{
			get { return this.SelectedLoggableItems; }
		}

		/// <summary>
		/// The item the map colours its path by; setting it raises <see cref="MapDisplayLoggableItemChanged"/>.
		/// </summary>
		public LoggableItem MapDisplayLoggableItem
		{
			get { return this.mapDisplayLoggableItem; }
			set
			{
				this.mapDisplayLoggableItem = value;
				EventHandler handler = MapDisplayLoggableItemChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The last logged value of <see cref="MapDisplayLoggableItem"/>.
		/// </summary>
		public float MapDisplayLoggableItemValue { get; set; }

		/// <summary>
		/// The CSV log of the named item under the app's Logs folder, and whether it exists.
		/// </summary>
		public Tuple<string, bool> GetLogFilePath(string itemName)
		{
			string path = Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", itemName + ".csv");
			return Tuple.Create(path, File.Exists(path));
		}
	}
}
