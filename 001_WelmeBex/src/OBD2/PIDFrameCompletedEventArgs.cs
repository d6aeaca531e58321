using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Tells that a frame of live values is complete: a value of each parameter read has arrived since the last
	/// frame.
	/// </summary>
	public sealed class PIDFrameCompletedEventArgs : EventArgs
	{
	}
}
