using SQLite;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// The record of a dashboard: its name and file.
	/// </summary>
	[Table("Dashboard")]
	internal sealed class DashboardData
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string Name { get; set; }

		public string Filename { get; set; }

		/// <summary>
		/// Whether the dashboard is shared by the vehicles linked to it, rather than a vehicle's own copy.
		/// </summary>
		public bool IsLinked { get; set; }
	}

	/// <summary>
	/// The link of a vehicle (its VIN) to a dashboard's record.
	/// </summary>
	[Table("VehicleDashboard")]
	internal sealed class VehicleDashboard
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		[Indexed]
		public string VIN { get; set; }

		public string DashboardUniqueIdentifier { get; set; }
	}

	/// <summary>
	/// A record written, with the identifier it was given.
	/// </summary>
	internal sealed class TransactionResult<T>
	{
		internal TransactionResult(T item, string uniqueIdentifier)
		{
			this.Item = item;
			this.UniqueIdentifier = uniqueIdentifier;
		}

		internal T Item { get; }

		internal string UniqueIdentifier { get; }
	}
}
