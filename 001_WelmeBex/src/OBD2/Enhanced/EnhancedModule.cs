using System.Collections.Generic;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// A vehicle module reached with the manufacturer's own (enhanced) requests.
	/// </summary>
	public sealed class EnhancedModule : IModule
	{
		/// <summary>
		/// The module with its name.
		/// </summary>
		public EnhancedModule(string displayTitle)
		{
			this.DisplayTitle = displayTitle;
		}

		/// <inheritdoc/>
		public string DisplayTitle { get; }

		/// <summary>
		/// The module's enhanced parameters, as its definition gives them.
		/// </summary>
		public IList<PID> AllPIDs { get; } = new List<PID>();

		/// <summary>
		/// The module's parameters by category: a definition names none, so they are all in one, of the module's
		/// name (none without parameters).
		/// </summary>
		public IEnumerable<EnhancedPIDCategory> Categories
		{
			get
			{
				if (this.AllPIDs.Count > 0)
					yield return new EnhancedPIDCategory(this.DisplayTitle, this.AllPIDs);
			}
		}
	}
}
