// Stand-in host (not part of iOS): launches the app, prints the key window's screen as numbered lines and runs commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Runs the app in place of iOS. Launch creates the app delegate and calls FinishedLaunching
	/// and OnActivated; Screen gives what the key window shows as numbered lines (title, bar
	/// buttons, labels, buttons, text fields, switches, table rows, alerts and their actions);
	/// Execute runs one command: "tap N|TEXT", "delete N|TEXT", "type N TEXT", "pull", "back", "wait SECONDS" or "quit".
	/// UIApplication.Main does Launch and then Run on standard input and output.
	/// </summary>
	public static class Host
	{
		static readonly List<UIView> modals = new List<UIView>();

		#region Launch

		/// <summary>
		/// Starts the app without the command loop: resets the host, makes the calling thread the
		/// main thread, creates the UIApplicationDelegate subclass registered ([Register]) under
		/// the name, calls FinishedLaunching and OnActivated, and runs the queued work.
		/// </summary>
		public static void Launch(string delegateClassName)
		{
			Reset();
			MainThreadQueue.Claim();
			Type delegateType = FindRegisteredType(delegateClassName);
			if (delegateType == null)
			{
				throw new InvalidOperationException("No class is registered as \"" + delegateClassName + "\": the app delegate needs [Register (\"" + delegateClassName + "\")].");
			}
			if (!typeof(UIApplicationDelegate).IsAssignableFrom(delegateType))
			{
				throw new InvalidOperationException("The class registered as \"" + delegateClassName + "\" (" + delegateType.FullName + ") is not a UIApplicationDelegate.");
			}
			UIApplication application = UIApplication.SharedApplication;
			UIApplicationDelegate appDelegate = (UIApplicationDelegate)Activator.CreateInstance(delegateType);
			application.Delegate = appDelegate;
			appDelegate.FinishedLaunching(application, null);
			appDelegate.OnActivated(application);
			RunPending();
		}

		/// <summary>
		/// Takes the app's screens off the screen, then forgets the running app: its windows, alerts, timers and queued work, the loaded user defaults,
		/// its notifications, its App Store payment queue and the device (IOS_IDIOM is read again). The main thread is given up.
		/// </summary>
		public static void Reset()
		{
			// The screens shown go off the screen first, so that they stop what they started as they appeared.
			UIWindow window = UIApplication.SharedApplication.KeyWindow;
			for (UIViewController shown = topController(window == null ? null : window.RootViewController); shown != null; shown = shown.PresentingViewController)
			{
				shown.Disappear(false);
			}
			MainThreadQueue.Release();
			NSTimer.InvalidateAll();
			UIApplication.Reset();
			UIDevice.Reset();
			NSUserDefaults.ResetStandard();
			UserNotifications.UNUserNotificationCenter.Reset();
			StoreKit.SKPaymentQueue.Reset();
			lock (modals)
			{
				modals.Clear();
			}
		}

		/// <summary>
		/// Runs the work queued for the main thread; returns how many items ran.
		/// </summary>
		public static int RunPending()
		{
			return MainThreadQueue.RunPending();
		}

		/// <summary>
		/// The class registered ([Register]) under the name in the loaded assemblies; null when none is.
		/// </summary>
		internal static Type FindRegisteredType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type type in types)
				{
					RegisterAttribute register = type.GetCustomAttribute<RegisterAttribute>(false);
					if (register != null && register.Name == name)
					{
						return type;
					}
				}
			}
			return null;
		}

		#endregion

		#region Loop

		/// <summary>
		/// The command loop: prints the screen, then reads commands from the input, running
		/// queued work while it waits. After each command the queued work runs and the screen is
		/// printed again. Ends on "quit" or at the end of the input.
		/// </summary>
		public static void Run(TextReader input, TextWriter output)
		{
			Queue<string> commands = new Queue<string>();
			bool inputEnded = false;
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null)
				{
					lock (commands)
					{
						commands.Enqueue(line);
					}
					MainThreadQueue.Signal();
				}
				lock (commands)
				{
					inputEnded = true;
				}
				MainThreadQueue.Signal();
			});
			reader.IsBackground = true;
			reader.Name = "Host input";

			RunPending();
			print(output);
			reader.Start();
			while (true)
			{
				RunPending();
				string command = null;
				lock (commands)
				{
					if (commands.Count > 0)
					{
						command = commands.Dequeue();
					}
					else if (inputEnded)
					{
						return;
					}
				}
				if (command == null)
				{
					MainThreadQueue.WaitForWork(TimeSpan.FromSeconds(1));
					continue;
				}
				output.WriteLine("> " + command);
				try
				{
					if (!Execute(command))
					{
						return;
					}
				}
				catch (CommandException e)
				{
					output.WriteLine("error: " + e.Message);
				}
				print(output);
			}
		}

		static void print(TextWriter output)
		{
			foreach (string line in Screen())
			{
				output.WriteLine(line);
			}
			output.WriteLine();
			output.Flush();
		}

		#endregion

		#region Commands

		/// <summary>
		/// Runs one command, then the queued work; returns false for "quit". A command that
		/// cannot be carried out (no such line, nothing to tap) throws.
		/// tap N|TEXT: does what a touch on the line would (button, bar button, row, switch,
		/// alert action, page dots: the next page, or the one before on the last); TEXT picks the
		/// first line with that text, else the first containing it.
		/// delete N|TEXT: deletes a table row as a swipe-to-delete does (the table source's
		/// CommitEditingStyle with Delete for that row).
		/// type N TEXT: sets the text field of line N and raises its editing events (a slider: moves it to the number TEXT).
		/// pull: pulls the screen's table down as a pull-to-refresh does (its refresh control's ValueChanged).
		/// back: pops the navigation stack, closes a popover, or taps an alert's cancel action; a screen
		/// presented modally closes only through its own buttons.
		/// wait SECONDS: runs queued work for that long.
		/// </summary>
		public static bool Execute(string command)
		{
			string trimmed = (command ?? string.Empty).Trim();
			if (trimmed.Length == 0)
			{
				return true;
			}
			int space = trimmed.IndexOf(' ');
			string verb = (space < 0 ? trimmed : trimmed.Substring(0, space)).ToLowerInvariant();
			string argument = space < 0 ? string.Empty : trimmed.Substring(space + 1).Trim();
			switch (verb)
			{
				case "quit":
					return false;
				case "tap":
					tap(argument);
					break;
				case "delete":
					delete(argument);
					break;
				case "type":
					type(argument);
					break;
				case "pull":
					pull();
					break;
				case "back":
					back();
					break;
				case "wait":
					double seconds;
					if (!double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
					{
						throw new CommandException("wait needs a number of seconds, not \"" + argument + "\".");
					}
					wait(TimeSpan.FromSeconds(seconds));
					break;
				default:
					throw new CommandException("unknown command \"" + verb + "\" (commands: tap N|TEXT, delete N|TEXT, type N TEXT, pull, back, wait SECONDS, quit).");
			}
			RunPending();
			return true;
		}

		static void tap(string argument)
		{
			checkTouches();
			Line line = findLine(buildScreen(), argument);
			if (line.Tap == null)
			{
				throw new CommandException("\"" + line.Text + "\" cannot be tapped.");
			}
			if (line.Disabled)
			{
				throw new CommandException("\"" + line.Text + "\" is disabled.");
			}
			line.Tap();
		}

		static void delete(string argument)
		{
			checkTouches();
			Line line = findLine(buildScreen(), argument);
			if (line.Delete == null)
			{
				throw new CommandException("\"" + line.Text + "\" is no table row.");
			}
			line.Delete();
		}

		static void type(string argument)
		{
			checkTouches();
			int space = argument.IndexOf(' ');
			string number = space < 0 ? argument : argument.Substring(0, space);
			string text = space < 0 ? string.Empty : argument.Substring(space + 1);
			List<Line> lines = buildScreen();
			int index;
			if (!int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 1 || index > lines.Count)
			{
				throw new CommandException("type needs a line number from 1 to " + lines.Count + ", not \"" + number + "\".");
			}
			Line line = lines[index - 1];
			if (line.Type == null)
			{
				throw new CommandException("line " + index + " is not a text field.");
			}
			line.Type(text);
		}

		static void pull()
		{
			checkTouches();
			UIWindow window = UIApplication.SharedApplication.KeyWindow;
			UIRefreshControl control = window == null ? null : refreshControlIn(topController(window.RootViewController));
			if (control == null)
			{
				throw new CommandException("no table on the screen can be pulled to refresh.");
			}
			control.SendValueChanged();
		}

		static UIRefreshControl refreshControlIn(UIViewController controller)
		{
			if (controller == null)
			{
				return null;
			}
			foreach (UIViewController child in controller.VisibleChildren.Reverse())
			{
				UIRefreshControl control = refreshControlIn(child);
				if (control != null)
				{
					return control;
				}
			}
			UITableView table = controller.IsViewLoaded ? controller.View as UITableView : null;
			return table == null ? null : table.RefreshControl;
		}

		static void back()
		{
			checkTouches();
			UIView modal = null;
			lock (modals)
			{
				if (modals.Count > 0)
				{
					modal = modals[modals.Count - 1];
				}
			}
			if (modal != null)
			{
				cancelModal(modal);
				return;
			}
			UIWindow window = UIApplication.SharedApplication.KeyWindow;
			UIViewController top = window == null ? null : topController(window.RootViewController);
			if (top == null)
			{
				throw new CommandException("there is no screen to go back from.");
			}
			UINavigationController navigation = navigationToPop(top);
			if (navigation != null)
			{
				navigation.PopViewController(true);
				return;
			}
			UIAlertController alert = top as UIAlertController;
			if (alert != null)
			{
				UIAlertAction cancel = alert.Actions.FirstOrDefault(a => a.Style == UIAlertActionStyle.Cancel);
				if (cancel == null)
				{
					throw new CommandException("the alert has no cancel action; tap one of its actions.");
				}
				alert.Tap(cancel);
				return;
			}
			if (top.PresentingViewController != null)
			{
				if (!UIPopoverController.Shows(top))
				{
					throw new CommandException("this screen is presented over the one beneath and closes only through its own buttons; tap one of them.");
				}
				top.DismissViewController(true, null);
				return;
			}
			throw new CommandException("there is nothing to go back to.");
		}

		static void cancelModal(UIView modal)
		{
			UIAlertView alertView = modal as UIAlertView;
			if (alertView != null)
			{
				if (alertView.CancelButtonIndex < 0)
				{
					throw new CommandException("the alert has no cancel button; tap one of its buttons.");
				}
				alertView.Tap(alertView.CancelButtonIndex);
				return;
			}
			UIActionSheet sheet = (UIActionSheet)modal;
			if (sheet.CancelButtonIndex < 0)
			{
				throw new CommandException("the action sheet has no cancel button; tap one of its buttons.");
			}
			sheet.Tap(sheet.CancelButtonIndex);
		}

		static UINavigationController navigationToPop(UIViewController controller)
		{
			if (controller == null)
			{
				return null;
			}
			UINavigationController navigation = controller as UINavigationController;
			if (navigation != null)
			{
				UINavigationController inner = navigationToPop(navigation.TopViewController);
				if (inner != null)
				{
					return inner;
				}
				return navigation.ViewControllers.Length > 1 ? navigation : null;
			}
			foreach (UIViewController child in controller.VisibleChildren.Reverse())
			{
				UINavigationController inner = navigationToPop(child);
				if (inner != null)
				{
					return inner;
				}
			}
			return null;
		}

		static float number(string text)
		{
			float value;
			if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				throw new CommandException("a slider needs a number, not \"" + text + "\".");
			}
			return value;
		}

		static void wait(TimeSpan duration)
		{
			DateTime deadline = DateTime.UtcNow + duration;
			while (true)
			{
				RunPending();
				TimeSpan left = deadline - DateTime.UtcNow;
				if (left <= TimeSpan.Zero)
				{
					return;
				}
				MainThreadQueue.WaitForWork(left);
			}
		}

		static void checkTouches()
		{
			if (UIApplication.SharedApplication.IsIgnoringInteractionEvents)
			{
				throw new CommandException("the app ignores touches right now (BeginIgnoringInteractionEvents); wait and try again.");
			}
		}

		static Line findLine(List<Line> lines, string argument)
		{
			int index;
			if (int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
			{
				if (index < 1 || index > lines.Count)
				{
					throw new CommandException("there is no line " + index + " (the screen has " + lines.Count + ").");
				}
				return lines[index - 1];
			}
			if (argument.Length == 0)
			{
				throw new CommandException("tap needs a line number or text.");
			}
			Line found = lines.FirstOrDefault(l => string.Equals(l.Text, argument, StringComparison.OrdinalIgnoreCase))
				?? lines.FirstOrDefault(l => l.Text.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0);
			if (found == null)
			{
				throw new CommandException("no line shows \"" + argument + "\".");
			}
			return found;
		}

		sealed class CommandException : Exception
		{
			internal CommandException(string message) : base(message)
			{
			}
		}

		#endregion

		#region Modal views

		/// <summary>
		/// Puts an alert view or action sheet over the screen.
		/// </summary>
		internal static void ShowModal(UIView view)
		{
			lock (modals)
			{
				if (!modals.Contains(view))
				{
					modals.Add(view);
				}
			}
		}

		/// <summary>
		/// Takes an alert view or action sheet off the screen.
		/// </summary>
		internal static void DismissModal(UIView view)
		{
			lock (modals)
			{
				modals.Remove(view);
			}
		}

		/// <summary>
		/// Whether an alert view or action sheet is on the screen.
		/// </summary>
		internal static bool IsModalShown(UIView view)
		{
			lock (modals)
			{
				return modals.Contains(view);
			}
		}

		#endregion

		#region Screen

		/// <summary>
		/// What the key window shows, one numbered line per item: "N. [kind] text". The top
		/// controller is followed from the root through what is presented, the navigation
		/// stack's top, the selected tab (then the tab bar) and both panes of a split view; then come views added
		/// to the window itself. A shown alert view or action sheet covers all that: then only
		/// the last one shown is on the screen.
		/// </summary>
		public static IReadOnlyList<string> Screen()
		{
			List<Line> lines = buildScreen();
			List<string> text = new List<string>();
			for (int i = 0; i < lines.Count; i++)
			{
				text.Add((i + 1).ToString(CultureInfo.InvariantCulture) + ". [" + lines[i].Kind + "] " + lines[i].Text + (lines[i].Disabled ? " (disabled)" : string.Empty));
			}
			return text;
		}

		static List<Line> buildScreen()
		{
			List<Line> lines = new List<Line>();
			UIWindow window = UIApplication.SharedApplication.KeyWindow;
			if (window == null)
			{
				lines.Add(new Line("note", "no key window"));
				return lines;
			}
			UIView modal = null;
			lock (modals)
			{
				if (modals.Count > 0)
				{
					modal = modals[modals.Count - 1];
				}
			}
			if (modal != null)
			{
				addModal(lines, modal);
			}
			else
			{
				UIViewController top = topController(window.RootViewController);
				if (top != null)
				{
					addController(lines, top, true);
				}
				foreach (UIView view in window.Subviews)
				{
					addView(lines, view);
				}
			}
			if (UIApplication.SharedApplication.IsIgnoringInteractionEvents)
			{
				lines.Add(new Line("note", "touches are ignored"));
			}
			return lines;
		}

		static UIViewController topController(UIViewController root)
		{
			UIViewController top = root;
			while (top != null && top.PresentedViewController != null)
			{
				top = top.PresentedViewController;
			}
			return top;
		}

		static void addController(List<Line> lines, UIViewController controller, bool showTitle)
		{
			UIAlertController alert = controller as UIAlertController;
			if (alert != null)
			{
				addAlert(lines, alert);
				return;
			}
			UIActivityViewController share = controller as UIActivityViewController;
			if (share != null)
			{
				addShare(lines, share);
				return;
			}
			UINavigationController navigation = controller as UINavigationController;
			if (navigation != null)
			{
				addNavigation(lines, navigation);
				return;
			}
			UISplitViewController split = controller as UISplitViewController;
			if (split != null)
			{
				foreach (UIViewController child in split.ViewControllers)
				{
					addController(lines, child, true);
				}
				return;
			}
			UITabBarController tabs = controller as UITabBarController;
			if (tabs != null)
			{
				if (tabs.SelectedViewController != null)
				{
					addController(lines, tabs.SelectedViewController, true);
				}
				addTabs(lines, tabs);
				return;
			}
			if (showTitle)
			{
				addText(lines, "title", titleOf(controller));
			}
			addView(lines, controller.View);
		}

		static void addNavigation(List<Line> lines, UINavigationController navigation)
		{
			UIViewController top = navigation.TopViewController;
			if (top == null)
			{
				return;
			}
			if (!navigation.NavigationBarHidden)
			{
				addText(lines, "title", titleOf(top));
				UINavigationItem item = top.NavigationItem;
				UIViewController[] stack = navigation.ViewControllers;
				if (item.LeftBarButtonItems.Length == 0 && !item.HidesBackButton && stack.Length > 1)
				{
					string previous = titleOf(stack[stack.Length - 2]);
					lines.Add(new Line("back", string.IsNullOrEmpty(previous) ? "Back" : previous) { Tap = () => navigation.PopViewController(true) });
				}
				foreach (UIBarButtonItem barItem in item.LeftBarButtonItems)
				{
					addBarItem(lines, barItem);
				}
				foreach (UIBarButtonItem barItem in item.RightBarButtonItems)
				{
					addBarItem(lines, barItem);
				}
				foreach (UIView view in navigation.NavigationBar.Subviews)
				{
					addView(lines, view);
				}
			}
			addController(lines, top, false);
			if (top.ToolbarItems != null)
			{
				foreach (UIBarButtonItem barItem in top.ToolbarItems)
				{
					addBarItem(lines, barItem);
				}
			}
		}

		/// <summary>
		/// The tab bar: one line per tab (its controller's title, or its navigation root's; else "Tab N"), the
		/// selected one marked; tapping a tab selects it.
		/// </summary>
		static void addTabs(List<Line> lines, UITabBarController tabs)
		{
			UIViewController[] children = tabs.ViewControllers;
			for (int i = 0; i < children.Length; i++)
			{
				UINavigationController navigation = children[i] as UINavigationController;
				UIViewController root = navigation != null && navigation.ViewControllers.Length > 0 ? navigation.ViewControllers[0] : children[i];
				string text = children[i].Title ?? root.Title ?? "Tab " + (i + 1).ToString(CultureInfo.InvariantCulture);
				string badge = children[i].TabBarItem.BadgeValue ?? root.TabBarItem.BadgeValue;
				if (badge != null)
				{
					text += " (" + badge + ")";
				}
				if (i == tabs.SelectedIndex)
				{
					text += " (selected)";
				}
				nint index = i;
				lines.Add(new Line("tab", flatten(text)) { Tap = () => tabs.SelectedIndex = index });
			}
		}

		static string titleOf(UIViewController controller)
		{
			return controller.NavigationItem.Title ?? controller.Title;
		}

		static void addBarItem(List<Line> lines, UIBarButtonItem item)
		{
			if (item == null || item.SystemItem == UIBarButtonSystemItem.FlexibleSpace)
			{
				return;
			}
			string text = item.Title;
			if (string.IsNullOrEmpty(text))
			{
				UIButton button = item.CustomView as UIButton;
				if (button != null)
				{
					text = buttonText(button);
				}
				else if (item.Image != null)
				{
					text = "<image " + item.Image.Name + ">";
				}
				else if (item.SystemItem.HasValue)
				{
					text = item.SystemItem.Value.ToString();
				}
				else
				{
					text = "<bar button>";
				}
			}
			UIControl control = item.CustomView as UIControl;
			bool enabled = item.Enabled && (control == null || control.Enabled);
			lines.Add(new Line("bar", flatten(text)) { Tap = item.Tap, Disabled = !enabled });
		}

		static void addAlert(List<Line> lines, UIAlertController alert)
		{
			addText(lines, alert.PreferredStyle == UIAlertControllerStyle.ActionSheet ? "sheet" : "alert", alert.Title);
			addText(lines, "message", alert.Message);
			foreach (UITextField field in alert.TextFields)
			{
				addField(lines, field.Placeholder, field, null);
			}
			foreach (UIAlertAction action in alert.Actions)
			{
				UIAlertAction tapped = action;
				lines.Add(new Line("action", flatten(action.Title)) { Tap = () => alert.Tap(tapped) });
			}
		}

		/// <summary>
		/// The share sheet: the names of its items (a file's name), each of the app's actions that can act on them, and Close.
		/// </summary>
		static void addShare(List<Line> lines, UIActivityViewController share)
		{
			addText(lines, "share", string.Join(", ", share.ActivityItems.Select(i => i is NSUrl ? Path.GetFileName(((NSUrl)i).Path) : i.ToString())));
			foreach (UIActivity activity in share.ApplicationActivities.Where(a => a.CanPerform(share.ActivityItems)))
			{
				UIActivity tapped = activity;
				lines.Add(new Line("action", flatten(activity.Title)) { Tap = () => share.Tap(tapped) });
			}
			lines.Add(new Line("action", "Close") { Tap = () => share.DismissViewController(true, null) });
		}

		static void addModal(List<Line> lines, UIView modal)
		{
			UIAlertView alertView = modal as UIAlertView;
			if (alertView != null)
			{
				addText(lines, "alert", alertView.Title);
				addText(lines, "message", alertView.Message);
				foreach (UITextField field in alertView.TextFields)
				{
					addField(lines, field.Placeholder, field, null);
				}
				string[] buttons = alertView.ButtonTitles;
				for (int i = 0; i < buttons.Length; i++)
				{
					nint index = i;
					lines.Add(new Line("action", flatten(buttons[i])) { Tap = () => alertView.Tap(index) });
				}
				return;
			}
			UIActionSheet sheet = modal as UIActionSheet;
			if (sheet != null)
			{
				addText(lines, "sheet", sheet.Title);
				string[] buttons = sheet.ButtonTitles;
				for (int i = 0; i < buttons.Length; i++)
				{
					nint index = i;
					lines.Add(new Line("action", flatten(buttons[i])) { Tap = () => sheet.Tap(index) });
				}
			}
		}

		static void addView(List<Line> lines, UIView view)
		{
			if (view == null || view.Hidden)
			{
				return;
			}
			if (view is MapKit.MKMapView)
			{
				addText(lines, "map", view.ToString());
				return;
			}
			UILabel label = view as UILabel;
			if (label != null)
			{
				addText(lines, "label", label.Text);
				return;
			}
			UIButton button = view as UIButton;
			if (button != null)
			{
				lines.Add(new Line("button", buttonText(button)) { Tap = button.SendTouchUpInside, Disabled = !button.Enabled });
				return;
			}
			UITextField field = view as UITextField;
			if (field != null)
			{
				addField(lines, field.Placeholder, field, null);
				return;
			}
			UISwitch toggle = view as UISwitch;
			if (toggle != null)
			{
				lines.Add(new Line("switch", toggle.On ? "on" : "off") { Tap = toggle.Toggle, Disabled = !toggle.Enabled });
				return;
			}
			UISlider slider = view as UISlider;
			if (slider != null)
			{
				lines.Add(new Line("slider", slider.Value.ToString(CultureInfo.InvariantCulture)) { Type = text => slider.Slide(number(text)), Disabled = !slider.Enabled });
				return;
			}
			UISegmentedControl segments = view as UISegmentedControl;
			if (segments != null)
			{
				for (int i = 0; i < segments.Titles.Length; i++)
				{
					nint segment = i;
					lines.Add(new Line("segment", segments.Titles[i] + (segments.SelectedSegment == i ? " (selected)" : string.Empty)) { Tap = () => segments.Select(segment), Disabled = !segments.Enabled });
				}
				return;
			}
			UITableView table = view as UITableView;
			if (table != null)
			{
				addTable(lines, table);
				addView(lines, table.TableFooterView);
				return;
			}
			UIPageControl pageDots = view as UIPageControl;
			if (pageDots != null)
			{
				if (pageDots.NumberOfPages > 1 || (pageDots.NumberOfPages == 1 && !pageDots.HidesForSinglePage))
				{
					lines.Add(new Line("pages", "page " + (pageDots.CurrentPage + 1).ToString(CultureInfo.InvariantCulture) + " of " + pageDots.NumberOfPages.ToString(CultureInfo.InvariantCulture)) { Tap = pageDots.Tap, Disabled = !pageDots.Enabled });
				}
				return;
			}
			if (view.HostText != null)
			{
				addText(lines, "view", view.HostText);
				return;
			}
			foreach (UIView subview in view.Subviews)
			{
				addView(lines, subview);
			}
		}

		static void addTable(List<Line> lines, UITableView table)
		{
			UITableViewSource source = table.Source;
			if (source == null)
			{
				return;
			}
			nint sections = source.NumberOfSections(table);
			for (nint section = 0; section < sections; section++)
			{
				addText(lines, "header", source.TitleForHeader(table, section));
				nint rows = source.RowsInSection(table, section);
				for (nint row = 0; row < rows; row++)
				{
					NSIndexPath path = NSIndexPath.FromRowSection(row, section);
					int first = lines.Count;
					addCell(lines, table, source.GetCell(table, path), () => source.RowSelected(table, path));
					if (lines.Count > first)
					{
						lines[first].Delete = () => source.CommitEditingStyle(table, UITableViewCellEditingStyle.Delete, path);
					}
				}
				addText(lines, "footer", source.TitleForFooter(table, section));
			}
		}

		static void addCell(List<Line> lines, UITableView table, UITableViewCell cell, Action select)
		{
			if (cell == null)
			{
				lines.Add(new Line("row", string.Empty) { Tap = select });
				return;
			}
			if (cell.Hidden)
			{
				return;
			}
			string caption = flatten(cell.TextLabel.Text);
			UITextField field = findView<UITextField>(cell.ContentView);
			if (field != null)
			{
				addField(lines, caption, field, select);
				return;
			}
			UISwitch toggle = cell.AccessoryView as UISwitch ?? findView<UISwitch>(cell.ContentView);
			if (toggle != null)
			{
				lines.Add(new Line("switch", join(caption, toggle.On ? "on" : "off", ": ")) { Tap = toggle.Toggle, Disabled = !toggle.Enabled });
				foreach (UIButton button in buttonsIn(cell.ContentView))
				{
					addView(lines, button);
				}
				return;
			}
			string text = join(caption, cell.DetailTextLabel == null ? null : flatten(cell.DetailTextLabel.Text), " - ");
			if (text.Length == 0)
			{
				text = string.Join(" | ", labelsIn(cell.ContentView));
			}
			if (cell.Accessory == UITableViewCellAccessory.Checkmark)
			{
				text += " (checked)";
			}
			else if (cell.Accessory == UITableViewCellAccessory.DisclosureIndicator)
			{
				text += " >";
			}
			lines.Add(new Line("row", text.Trim()) { Tap = select });
			foreach (UIButton button in buttonsIn(cell.ContentView))
			{
				addView(lines, button);
			}
		}

		static void addField(List<Line> lines, string caption, UITextField field, Action select)
		{
			lines.Add(new Line("field", join(flatten(caption), field.Text ?? string.Empty, ": ")) { Tap = select, Type = field.Type, Disabled = !field.Enabled });
		}

		static void addText(List<Line> lines, string kind, string text)
		{
			string flat = flatten(text);
			if (flat.Length > 0)
			{
				lines.Add(new Line(kind, flat));
			}
		}

		static string buttonText(UIButton button)
		{
			string title = flatten(button.CurrentTitle);
			if (title.Length > 0)
			{
				return title;
			}
			UIImage image = button.CurrentImage;
			return image == null ? "<button>" : "<image " + image.Name + ">";
		}

		static T findView<T>(UIView view) where T : UIView
		{
			foreach (UIView subview in view.Subviews)
			{
				if (subview.Hidden)
				{
					continue;
				}
				T found = subview as T ?? findView<T>(subview);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static IEnumerable<string> labelsIn(UIView view)
		{
			foreach (UIView subview in view.Subviews.Where(v => !v.Hidden))
			{
				UILabel label = subview as UILabel;
				if (label != null)
				{
					string text = flatten(label.Text);
					if (text.Length > 0)
					{
						yield return text;
					}
				}
				else if (!(subview is UIButton))
				{
					foreach (string text in labelsIn(subview))
					{
						yield return text;
					}
				}
			}
		}

		static IEnumerable<UIButton> buttonsIn(UIView view)
		{
			foreach (UIView subview in view.Subviews.Where(v => !v.Hidden))
			{
				UIButton button = subview as UIButton;
				if (button != null)
				{
					yield return button;
				}
				else
				{
					foreach (UIButton inner in buttonsIn(subview))
					{
						yield return inner;
					}
				}
			}
		}

		static string join(string first, string second, string separator)
		{
			if (string.IsNullOrEmpty(second))
			{
				return first ?? string.Empty;
			}
			return string.IsNullOrEmpty(first) ? second : first + separator + second;
		}

		static string flatten(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			return string.Join(" ", text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// One line of the screen and what a tap or typing on it does.
		/// </summary>
		sealed class Line
		{
			internal Line(string kind, string text)
			{
				Kind = kind;
				Text = text;
			}

			internal string Kind { get; private set; }

			internal string Text { get; private set; }

			internal Action Tap { get; set; }

			internal Action<string> Type { get; set; }

			internal Action Delete { get; set; }

			internal bool Disabled { get; set; }
		}

		#endregion
	}
}
