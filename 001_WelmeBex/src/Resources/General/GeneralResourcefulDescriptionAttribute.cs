using System;
using System.ComponentModel;

namespace WelmeBex.Resources.General
{
	/// <summary>
	/// Describes an enumeration value by a text key (one of <see cref="StringsKeys"/>). The
	/// description is the key's text in the language of the user interface, read each time, so it
	/// follows a change of language.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class GeneralResourcefulDescriptionAttribute : DescriptionAttribute
	{
		#region Private fields

		private readonly string resourceKey;

		#endregion

		#region Constructors

		/// <summary>
		/// Describes the value by the text of resourceKey.
		/// </summary>
		public GeneralResourcefulDescriptionAttribute(string resourceKey) : base(resourceKey)
		{
			this.resourceKey = resourceKey;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The key of the description's text.
		/// </summary>
		public string ResourceKey
		{
			get
			{
				return this.resourceKey;
			}
		}

		/// <summary>
		/// The text of the key in the language of the user interface.
		/// </summary>
		public override string Description
		{
			get
			{
				return Localizer.Get(this.resourceKey);
			}
		}

		#endregion
	}
}
