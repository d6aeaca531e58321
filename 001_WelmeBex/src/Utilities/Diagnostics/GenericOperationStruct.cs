using System;
using System.Threading.Tasks;

namespace WelmeBex.Utilities.Diagnostics
{
	/// <summary>
	/// Runs a diagnostic operation: on values given beforehand (such as a saved report's), or by reading the
	/// vehicle in the background.
	/// </summary>
	internal sealed class GenericOperationStruct
	{
		#region Private fields

		private static readonly GenericOperationStruct instance = new GenericOperationStruct();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's operation runner.
		/// </summary>
		internal static GenericOperationStruct Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// With values, hands them to useValues at once; without (null), runs read on a background thread. The
		/// operation's name goes to the app's log.
		/// </summary>
		internal void DoOperation<T>(string operationName, T values, Action read, Action<T> useValues) where T : class
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Operation: {0}", operationName);
			if (values != null)
				useValues(values);
			else
				Task.Run(read);
		}

		#endregion
	}
}
