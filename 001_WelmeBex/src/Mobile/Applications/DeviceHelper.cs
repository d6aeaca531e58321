/*
 * Model returns the deviceTable entry keyed by ApplicationDevice, looked up again on every read.
 */
using System.Runtime.CompilerServices;
using WelmeBex.Mobile.Applications;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	internal static partial class DeviceHelper
	{
		internal static string Model
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return deviceTable[ApplicationDevice]; }
		}
	}
}
