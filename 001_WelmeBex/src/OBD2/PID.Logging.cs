using System.ComponentModel;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How a parameter is offered among the items that can be logged.
	/// </summary>
	public sealed partial class PID
	{
		/// <summary>
		/// The groups the parameters are offered in.
		/// </summary>
		public enum Category
		{
			/// <summary>
			/// The standard parameters of SAE J1979 (services 01 and 02): every one the app reads.
			/// </summary>
			[Description("Standard PIDs")]
			Standard,

			/// <summary>
			/// The parameters of single cylinders (none of the standard ones).
			/// </summary>
			[Description("Cylinders")]
			Cylinders
		}

		/// <summary>
		/// How the parameter is described in lists: its name.
		/// </summary>
		public string Description
		{
			get { return this.Name; }
		}
	}

	/// <summary>
	/// The texts of the parameter categories.
	/// </summary>
	public static class PIDCategoryExtensions
	{
		/// <summary>
		/// The category's name as lists show it.
		/// </summary>
		public static string GetDisplayName(this PID.Category category)
		{
			DescriptionAttribute description = (DescriptionAttribute)System.Attribute.GetCustomAttribute(typeof(PID.Category).GetField(category.ToString()), typeof(DescriptionAttribute));
			return description.Description;
		}
	}
}
