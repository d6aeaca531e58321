// Stand-in of the MonoTouch.Dialog library: Section, a titled group of rows.
using System;
using System.Collections;
using System.Collections.Generic;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A group of rows with a header (the caption) and a footer.
	/// </summary>
	public class Section : Element, IEnumerable<Element>
	{
		readonly List<Element> elements = new List<Element>();

		/// <summary>
		/// Creates a section without a header.
		/// </summary>
		public Section() : base(null)
		{
		}

		/// <summary>
		/// Creates a section with a header.
		/// </summary>
		public Section(string caption) : base(caption)
		{
		}

		/// <summary>
		/// Creates a section with a header view.
		/// </summary>
		public Section(UIView header) : base(null)
		{
			HeaderView = header;
		}

		/// <summary>
		/// A view shown under the section.
		/// </summary>
		public UIView FooterView { get; set; }

		/// <summary>
		/// Creates a section with a header and a footer.
		/// </summary>
		public Section(string caption, string footer) : base(caption)
		{
			Footer = footer;
		}

		/// <summary>
		/// The text above the section (its caption).
		/// </summary>
		public string Header
		{
			get { return Caption; }
			set { Caption = value; }
		}

		/// <summary>
		/// The text under the section.
		/// </summary>
		public string Footer { get; set; }

		/// <summary>
		/// A view shown as the header instead of the caption.
		/// </summary>
		public UIView HeaderView { get; set; }

		/// <summary>
		/// The rows, in order.
		/// </summary>
		public List<Element> Elements
		{
			get { return elements; }
		}

		/// <summary>
		/// The number of rows.
		/// </summary>
		public int Count
		{
			get { return elements.Count; }
		}

		/// <summary>
		/// The row at the index.
		/// </summary>
		public Element this[nint index]
		{
			get { return elements[(int)index]; }
		}

		/// <summary>
		/// Adds a row.
		/// </summary>
		public void Add(Element element)
		{
			if (element == null)
			{
				return;
			}
			element.Parent = this;
			elements.Add(element);
		}

		/// <summary>
		/// Adds rows in order.
		/// </summary>
		public void Add(Element[] newElements)
		{
			foreach (Element element in newElements)
			{
				Add(element);
			}
		}

		/// <summary>
		/// Adds rows in order.
		/// </summary>
		public void Add(IEnumerable<Element> newElements)
		{
			AddAll(newElements);
		}

		/// <summary>
		/// Adds a row that opens its own dialog.
		/// </summary>
		public void Add(RootElement element)
		{
			Add((Element)element);
		}

		/// <summary>
		/// Adds rows in order.
		/// </summary>
		public void AddAll(IEnumerable<Element> newElements)
		{
			foreach (Element element in newElements)
			{
				Add(element);
			}
		}

		/// <summary>
		/// Removes the row at the index.
		/// </summary>
		public void Remove(nint index)
		{
			elements[(int)index].Parent = null;
			elements.RemoveAt((int)index);
		}

		/// <summary>
		/// Removes every row.
		/// </summary>
		public void Clear()
		{
			foreach (Element element in elements)
			{
				element.Parent = null;
			}
			elements.Clear();
		}

		/// <summary>
		/// The rows, in order.
		/// </summary>
		public IEnumerator<Element> GetEnumerator()
		{
			return elements.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
