using System.Collections.Generic;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// A group of a module's enhanced parameters.
	/// </summary>
	public sealed class EnhancedPIDCategory
	{
		/// <summary>
		/// The group with its name and parameters.
		/// </summary>
		public EnhancedPIDCategory(string name, IEnumerable<PID> pids)
		{
			this.Name = name;
			this.PIDs = pids;
		}

		/// <summary>
		/// The group's name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Its parameters.
		/// </summary>
		public IEnumerable<PID> PIDs { get; }
	}
}
