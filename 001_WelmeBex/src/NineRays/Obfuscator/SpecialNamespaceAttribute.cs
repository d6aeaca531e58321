using System;
using System.Runtime.CompilerServices;

namespace NineRays.Obfuscator {
	/// <summary>
	/// Attribute can be placed only on type declarations such as classes, structs, enums,
	/// interfaces and delegates. It cannot go on members or assemblies.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
	class SpecialNamespaceAttribute : Attribute {
		string name;
	
		/// <summary>
		/// NoInlining keeps the runtime from inlining this constructor into its callers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SpecialNamespaceAttribute(string Name) { name = Name; }
		public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get { return name; } }
	}
}
