using System.Collections.Generic;

namespace WelmeBex.Utilities.Diagnostics
{
	/// <summary>
	/// The scan tool operations that the messages after an operation describe. Connecting is the one that
	/// identifies the vehicle (and so leads to the vehicle dialogs): it is the current operation.
	/// </summary>
	internal static class OperationDescriptionController
	{
		#region Internal constants

		/// <summary>
		/// Connecting to the vehicle.
		/// </summary>
		internal const string Connect = "Connect";

		#endregion

		#region Internal properties

		/// <summary>
		/// What each operation did, by operation.
		/// </summary>
		internal static IReadOnlyDictionary<string, string> Operations { get; } = new Dictionary<string, string>
		{
			{ Connect, "The scan tool is connected to the vehicle." }
		};

		/// <summary>
		/// The operation under way.
		/// </summary>
		internal static string CurrentOperation
		{
			get
			{
				return Connect;
			}
		}

		/// <summary>
		/// The operation last performed.
		/// </summary>
		internal static string OperationPerformed
		{
			get
			{
				return CurrentOperation;
			}
		}

		#endregion
	}
}
