/*
 * Holds, for the life of the process, whether VersionChecker reports the platform at or past each
 * of eight version thresholds. The static constructor runs all eight checks once, before any
 * property is first read, so later reads only return stored values.
 */
using System;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	internal static class VersionHelper
	{
		// Version Specific Methods ---------------------------------------------------------------
		[MethodImpl(MethodImplOptions.NoInlining)]
		static VersionHelper()
		{
			// These get-only auto-properties can be assigned only here, so every flag is fixed
			// once this constructor runs; adding a threshold needs both a property and a line
			// here.
			IsVersion8OrLater = VersionChecker.IsVersion8OrLater();
			IsVersion8p4OrLater = VersionChecker.IsVersion8p4OrLater();
			IsVersion9OrLater = VersionChecker.IsVersion9OrLater();
			IsVersion9p1OrLater = VersionChecker.IsVersion9p1OrLater();
			IsVersion10p3OrLater = VersionChecker.IsVersion10p3OrLater();
			IsVersion11OrLater = VersionChecker.IsVersion11OrLater();
            IsVersion13OrLater = VersionChecker.IsVersion13OrLater();
            IsVersion14OrLater = VersionChecker.IsVersion14OrLater();
		}

		public static bool IsVersion8OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		public static bool IsVersion8p4OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		public static bool IsVersion9OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		public static bool IsVersion9p1OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		public static bool IsVersion10p3OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		public static bool IsVersion11OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public static bool IsVersion13OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public static bool IsVersion14OrLater { [MethodImpl(MethodImplOptions.NoInlining)] get; }
	}

}
