using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The name and version of the app's assemblies, the app's own first.
	/// </summary>
	internal sealed class AssemblyInformation
	{
		private readonly AssemblyName name;

		private AssemblyInformation(Assembly assembly)
		{
			this.name = assembly.GetName();
		}

		/// <summary>
		/// The app's assembly.
		/// </summary>
		internal static IList<AssemblyInformation> Assemblies { get; } = new[] { new AssemblyInformation(typeof(AssemblyInformation).Assembly) };

		/// <summary>
		/// The assembly's version.
		/// </summary>
		internal Version Version
		{
			get { return this.name.Version; }
		}

		/// <summary>
		/// The name the assembly goes by.
		/// </summary>
		internal string GetCodename()
		{
			return this.name.Name;
		}
	}
}
