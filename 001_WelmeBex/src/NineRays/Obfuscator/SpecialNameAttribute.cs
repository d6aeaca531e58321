using System;
using System.Runtime.CompilerServices;

namespace NineRays.Obfuscator {
	/// <summary>
	/// Without an AttributeUsage, the defaults apply: any target, one use per target, and
	/// inherited.
	/// </summary>
	class SpecialNameAttribute : Attribute {
		string name;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SpecialNameAttribute(string Name) { name = Name; }
		public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get { return name; } }
	}
}
