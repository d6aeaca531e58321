/*
 * Binds a sealed managed class, derived from NSObject, to the Objective-C class registered as
 * ZipArchive.
 */
using Foundation;
using ObjCRuntime;
using System.Runtime.CompilerServices;

namespace MiniZip
{
	[Foundation.RegisterAttribute("ZipArchive", true)]
	public sealed class ZipArchive : Foundation.NSObject
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		static ZipArchive()
		{
		}
	}
}
