using System;
using WelmeBex.OBD2;

namespace WelmeBex.DataLink
{
	/// <summary>
	/// The parameter definitions a scan tool is to read the vehicle with.
	/// </summary>
	public sealed class ChangeProtocolEventArgs : EventArgs
	{
		#region Initialization

		/// <summary>
		/// Arguments naming the parameter definitions to read with.
		/// </summary>
		public ChangeProtocolEventArgs(InterfaceProtocolType protocol)
		{
			this.Protocol = protocol;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The parameter definitions to read with.
		/// </summary>
		public InterfaceProtocolType Protocol { get; }

		#endregion
	}
}
