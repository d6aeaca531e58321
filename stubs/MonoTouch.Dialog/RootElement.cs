// Stand-in of the MonoTouch.Dialog library: RootElement, the sections of a dialog (or a row opening one).
using System;
using System.Collections;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// The sections a dialog shows. Inside a section it is a row that opens its own dialog;
	/// with a radio group it holds which of its radio rows is chosen.
	/// </summary>
	public class RootElement : Element, IEnumerable<Section>
	{
		readonly List<Section> sections = new List<Section>();
		readonly RadioGroup group;

		/// <summary>
		/// Makes the controller shown when this root is tapped as a row; when null a dialog of
		/// this root is shown.
		/// </summary>
		public Func<RootElement, UIViewController> createOnSelected;

		/// <summary>
		/// Creates the root with its caption (the dialog's title).
		/// </summary>
		public RootElement(string caption) : base(caption)
		{
		}

		/// <summary>
		/// Creates the root with its caption and a radio group for its radio rows.
		/// </summary>
		public RootElement(string caption, RadioGroup group) : base(caption)
		{
			this.group = group;
		}

		/// <summary>
		/// The table showing the root, once a dialog has loaded it.
		/// </summary>
		public UITableView TableView { get; internal set; }

		/// <summary>
		/// Whether the rows may differ in height.
		/// </summary>
		public bool UnevenRows { get; set; }

		/// <summary>
		/// The number of sections.
		/// </summary>
		public int Count
		{
			get { return sections.Count; }
		}

		/// <summary>
		/// The section at the index.
		/// </summary>
		public Section this[nint index]
		{
			get { return sections[(int)index]; }
		}

		/// <summary>
		/// The index of the chosen radio row, or -1 (also without a radio group).
		/// </summary>
		public int RadioSelected
		{
			get { return group == null ? -1 : group.Selected; }
			set
			{
				if (group != null)
				{
					group.Selected = value;
				}
			}
		}

		/// <summary>
		/// Adds a section.
		/// </summary>
		public void Add(Section section)
		{
			if (section == null)
			{
				return;
			}
			section.Parent = this;
			sections.Add(section);
		}

		/// <summary>
		/// Adds sections in order.
		/// </summary>
		/// <summary>
		/// Puts the sections at the index.
		/// </summary>
		public void Insert(int idx, params Section[] newSections)
		{
			foreach (Section section in newSections)
			{
				section.Parent = this;
				sections.Insert(idx++, section);
			}
		}

		public void Add(IEnumerable<Section> newSections)
		{
			foreach (Section section in newSections)
			{
				Add(section);
			}
		}

		/// <summary>
		/// Shows the element's row afresh.
		/// </summary>
		public void Reload(Element element, UITableViewRowAnimation animation)
		{
			if (TableView != null)
			{
				TableView.ReloadData();
			}
		}

		/// <summary>
		/// Removes every section.
		/// </summary>
		public void Clear()
		{
			foreach (Section section in sections)
			{
				section.Parent = null;
			}
			sections.Clear();
		}

		/// <summary>
		/// The index of a radio row among the radio rows of all sections, or -1.
		/// </summary>
		internal int IndexOfRadio(RadioElement radio)
		{
			int index = 0;
			foreach (Section section in sections)
			{
				foreach (Element element in section)
				{
					if (element == radio)
					{
						return index;
					}
					if (element is RadioElement)
					{
						index++;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// The cell as a row: the caption, the chosen radio row's caption, and an arrow.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Value1, GetType().Name);
			cell.TextLabel.Text = Caption;
			cell.DetailTextLabel.Text = chosenCaption();
			cell.Accessory = UITableViewCellAccessory.DisclosureIndicator;
			return cell;
		}

		/// <summary>
		/// Opens the root as a row: pushes its controller onto the navigation controller (or
		/// presents it when there is none).
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			UIViewController controller = createOnSelected != null ? createOnSelected(this) : new DialogViewController(this);
			if (dvc.NavigationController != null)
			{
				dvc.NavigationController.PushViewController(controller, true);
			}
			else
			{
				dvc.PresentViewController(new UINavigationController(controller), true, null);
			}
		}

		string chosenCaption()
		{
			if (RadioSelected < 0)
			{
				return null;
			}
			int index = 0;
			foreach (Section section in sections)
			{
				foreach (Element element in section)
				{
					if (element is RadioElement)
					{
						if (index == RadioSelected)
						{
							return element.Caption;
						}
						index++;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The sections, in order.
		/// </summary>
		public IEnumerator<Section> GetEnumerator()
		{
			return sections.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
