// Stand-in of watchOS loading a watch app's storyboard (host, not watchOS's API): makes its controllers and their interface objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// A WatchKit storyboard file (document targetRuntime "watchKit"): its scenes' controllers (id, identifier,
	/// title, customClass) with their items (button with title, label with text, timer, map, imageView; hidden) and
	/// connections (outlet property and destination; on a button, action selector or push segue destination).
	/// A controller is made as watchOS makes it: its class (registered under customClass in the extension's
	/// assembly), its items as interface objects shown in order, the outlets set, the actions and segues joined
	/// to the buttons, then Awake with the context.
	/// </summary>
	internal sealed class WKStoryboard
	{
		readonly XElement document;
		readonly Assembly extension;

		internal WKStoryboard(string path, Assembly extension)
		{
			this.document = XDocument.Load(path).Root;
			this.extension = extension;
		}

		/// <summary>
		/// The document's initial controller, made without a context.
		/// </summary>
		internal WKInterfaceController InstantiateInitialController()
		{
			return instantiate(controllerWith("id", (string)document.Attribute("initialViewController")), null);
		}

		/// <summary>
		/// The controller with the identifier, made with the context.
		/// </summary>
		internal WKInterfaceController InstantiateController(string identifier, NSObject context)
		{
			return instantiate(controllerWith("identifier", identifier), context);
		}

		XElement controllerWith(string attribute, string value)
		{
			XElement scene = document.Descendants("controller").FirstOrDefault(c => (string)c.Attribute(attribute) == value);
			if (scene == null)
			{
				throw new InvalidOperationException("The storyboard has no controller whose " + attribute + " is \"" + value + "\".");
			}
			return scene;
		}

		WKInterfaceController instantiate(XElement scene, NSObject context)
		{
			string className = (string)scene.Attribute("customClass");
			Type type = extension.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false) != null && t.GetCustomAttribute<RegisterAttribute>(false).Name == className);
			if (type == null)
			{
				throw new InvalidOperationException("No interface controller is registered as \"" + className + "\".");
			}
			WKInterfaceController controller = (WKInterfaceController)Activator.CreateInstance(type, true);
			controller.Storyboard = this;
			controller.Screen.Title = (string)scene.Attribute("title");

			Dictionary<string, WKInterfaceObject> objects = new Dictionary<string, WKInterfaceObject>();
			foreach (XElement item in scene.Element("items").Elements())
			{
				WKInterfaceObject interfaceObject = create(item);
				interfaceObject.SetHidden((string)item.Attribute("hidden") == "YES");
				objects[(string)item.Attribute("id")] = interfaceObject;
				controller.Screen.View.AddSubview(interfaceObject.View);
				WKInterfaceButton button = interfaceObject as WKInterfaceButton;
				foreach (XElement connection in item.Descendants("action").Concat(item.Descendants("segue")))
				{
					button.Tapped += tapHandler(controller, button, connection);
				}
			}
			foreach (XElement outlet in scene.Elements("connections").Elements("outlet"))
			{
				PropertyInfo property = type.GetProperty((string)outlet.Attribute("property"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				property.SetValue(controller, objects[(string)outlet.Attribute("destination")]);
			}
			controller.Awake(context);
			return controller;
		}

		static WKInterfaceObject create(XElement item)
		{
			switch (item.Name.LocalName)
			{
				case "button":
					return new WKInterfaceButton((string)item.Attribute("title"));
				case "label":
					return new WKInterfaceLabel((string)item.Attribute("text"));
				case "timer":
					return new WKInterfaceTimer();
				case "map":
					return new WKInterfaceMap();
				case "imageView":
					return new WKInterfaceImage();
				default:
					throw new InvalidOperationException("The stand-in has no interface object for <" + item.Name.LocalName + ">.");
			}
		}

		/// <summary>
		/// What a tap on the button does: an action calls the controller's method exported with the selector
		/// ([Action], given the button); a push segue shows its destination controller, made without a context.
		/// </summary>
		EventHandler tapHandler(WKInterfaceController controller, WKInterfaceButton button, XElement connection)
		{
			if (connection.Name.LocalName == "segue")
			{
				XElement destination = controllerWith("id", (string)connection.Attribute("destination"));
				return (sender, e) => controller.Screen.NavigationController.PushViewController(instantiate(destination, null).Screen, true);
			}
			string selector = (string)connection.Attribute("selector");
			MethodInfo method = controller.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.GetCustomAttributes<ActionAttribute>().Any(a => a.Selector == selector));
			if (method == null)
			{
				throw new InvalidOperationException(controller.GetType().Name + " has no action \"" + selector + "\".");
			}
			return (sender, e) => method.Invoke(controller, new object[] { button });
		}
	}
}
