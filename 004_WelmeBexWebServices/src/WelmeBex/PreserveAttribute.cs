/*
 * A marker attribute with two flags, AllMembers and Conditional; several serializable classes here
 * apply it with AllMembers set to true.
 */
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex
{
	[System.Reflection.Obfuscation(Exclude = true)]
	internal sealed class PreserveAttribute : Attribute
	{
		[System.Reflection.Obfuscation(Exclude = true)]
		public bool AllMembers;

		[System.Reflection.Obfuscation(Exclude = true)]
		public bool Conditional;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreserveAttribute()
		{
		}
	}
}
