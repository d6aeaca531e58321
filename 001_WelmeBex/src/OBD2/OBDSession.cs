using System;
using System.IO;
using SQLite;
using WelmeBex.Utilities;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the app keeps of its work with vehicles: the repositories of its database.
	/// </summary>
	public static partial class OBDSession
	{
		private static readonly Lazy<UnitOfWork> unitOfWork = new Lazy<UnitOfWork>(() =>
		{
			Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
			return new UnitOfWork(new SQLiteConnection(Path.Combine(ApplicationPaths.ApplicationDataPath, "WelmeBex.db")));
		});

		/// <summary>
		/// The repositories, over the database in the app's data folder (opened on first use).
		/// </summary>
		public static UnitOfWork UnitOfWork
		{
			get { return unitOfWork.Value; }
		}
	}

	/// <summary>
	/// The repositories that share one database connection.
	/// </summary>
	public sealed partial class UnitOfWork
	{
		internal UnitOfWork(SQLiteConnection connection)
		{
			this.DataProvider = connection;
			this.AdvancedUserPidRepository = new AdvancedUserPidRepository(connection);
			this.AccelRepository = new AccelRepository(connection);
			this.PerformanceTestRepository = new PerformanceTestRepository(connection);
		}

		/// <summary>
		/// The database connection the repositories share.
		/// </summary>
		internal SQLiteConnection DataProvider { get; }

		/// <summary>
		/// Whether an installed enhanced definition covers the vehicle: one for the manufacturer network recorded
		/// for it.
		/// </summary>
		public EnhancedSupportLevel IsVehicleEnhancedSupported(WelmeBex.Utilities.VehicleManagement.Vehicle vehicle)
		{
			Enhanced.EnhancedNetwork network = vehicle.EnhancedNetwork;
			return network != null && ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks.Contains(network) ? EnhancedSupportLevel.Supported : EnhancedSupportLevel.NotSupported;
		}

		/// <summary>
		/// The user-defined parameters.
		/// </summary>
		public AdvancedUserPidRepository AdvancedUserPidRepository { get; }
	}
}
