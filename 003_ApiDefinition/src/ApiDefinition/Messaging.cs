/*
 * Declares managed entry points for the Objective-C runtime's objc_msgSend, so callers can send a
 * selector to a receiver handle with zero, one or two pointer-sized arguments. Every declaration
 * binds the same native symbol, so the declared signature alone decides how arguments and the
 * result are marshalled.
 */
using Foundation;
using ObjCRuntime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ApiDefinition
{
    internal sealed class Messaging
    {
        internal static System.Reflection.Assembly this_assembly;
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static Messaging()
        {
        }

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static extern nint objc_msgSend(nint receiver, nint selector);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static extern bool objc_msgSend(nint receiver, nint selector, nint arg1, nint arg2);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static extern bool objc_msgSend(nint receiver, nint selector, nint arg1);

        /// <summary>
        /// This needs its own name because C# overloads cannot differ only by return type, and the
        /// nint-returning version has the same parameter list.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static extern bool bool_objc_msgSend(nint receiver, nint selector);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static extern bool objc_msgSend(nint receiver, nint selector, nint arg1, bool arg2);
    }
}
