using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace ApiDefinition {
	internal sealed class Messaging {
		internal static System.Reflection.Assembly this_assembly;
#if __UNIFIED__
		private const string LIBOBJC_DYLIB = "/usr/lib/libobjc.dylib";
		[DllImport (LIBOBJC_DYLIB, EntryPoint = "objc_msgSend")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static extern IntPtr objc_msgSend(IntPtr receiever, IntPtr selector);
		[DllImport (LIBOBJC_DYLIB, EntryPoint = "objc_msgSend")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static extern int int_objc_msgSend(IntPtr receiver, IntPtr selector);
		[DllImport (LIBOBJC_DYLIB, EntryPoint = "objc_msgSend")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static extern bool bool_objc_msgSend(IntPtr receiver, IntPtr selector);
#endif
	}
}
