namespace WelmeBex.Utilities
{
	public static partial class Global
	{
		#region Internal properties

		/// <summary>
		/// Whether the active vehicle is being saved again (its dashboards may then be none for a while).
		/// </summary>
		internal static bool IsActiveVehicleBeingResaved { get; set; }

		#endregion
	}
}
