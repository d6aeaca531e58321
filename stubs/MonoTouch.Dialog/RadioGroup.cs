// Stand-in of the MonoTouch.Dialog library: RadioGroup, which radio row of a root is chosen.
namespace MonoTouch.Dialog
{
	/// <summary>
	/// The choice among the radio rows of a root: the index of the chosen one, or -1.
	/// </summary>
	public class RadioGroup
	{
		/// <summary>
		/// Creates the group with the given row chosen.
		/// </summary>
		public RadioGroup(int selected)
		{
			Selected = selected;
		}

		/// <summary>
		/// The group of the key, with the choice of the index.
		/// </summary>
		public RadioGroup(string key, int selected) : this(selected)
		{
			Key = key;
		}

		public string Key { get; set; }

		/// <summary>
		/// The index of the chosen radio row (counted over the root's sections), or -1.
		/// </summary>
		public int Selected { get; set; }
	}
}
