using System.Linq;
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// Shows a graph configuration: the graphed items (hidden ones marked), what is collected, and whether
	/// graphing starts and stops with the connection.
	/// </summary>
	class GraphSettingsEditor : DialogViewController
	{
		readonly BooleanElement autoStopAndStartElement;

		/// <summary>
		/// Creates the screen of a configuration and collection.
		/// </summary>
		internal GraphSettingsEditor(GraphConfiguration graphConfiguration, GraphingController.GraphDataCollection collection) : base(new RootElement("Graph Settings"))
		{
			var items = new Section("Graphed items");
			items.Add(graphConfiguration.GraphItems.Select(item => (Element)new StyledStringElement(item.Hide ? item.Label + " (hidden)" : item.Label)).ToArray());
			this.autoStopAndStartElement = new BooleanElement("Start and stop with the connection", false);
			var collecting = new Section("Collection") { new StyledStringElement(collection.Name), this.autoStopAndStartElement };
			this.Root.Add(items);
			this.Root.Add(collecting);
		}

		/// <summary>
		/// Whether graphing starts and stops with the connection.
		/// </summary>
		internal bool AutoStopAndStart
		{
			set { this.autoStopAndStartElement.Value = value; }
		}
	}
}
