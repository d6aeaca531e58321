// Stand-in of iOS's Foundation.RegisterAttribute (host): the name a class is known by to the runtime.
using System;

namespace Foundation
{
	/// <summary>
	/// Gives a class the name under which the runtime finds it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		/// <summary>
		/// Registers the class under its own name.
		/// </summary>
		public RegisterAttribute()
		{
		}

		/// <summary>
		/// Registers the class under the given name.
		/// </summary>
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Registers the class under the given name; a wrapper stands for an existing native class.
		/// </summary>
		public RegisterAttribute(string name, bool isWrapper)
		{
			Name = name;
			IsWrapper = isWrapper;
		}

		/// <summary>
		/// The registered name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Whether the class wraps an existing native class.
		/// </summary>
		public bool IsWrapper { get; set; }
	}
}
