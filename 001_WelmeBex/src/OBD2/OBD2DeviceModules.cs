namespace WelmeBex.OBD2
{
	/// <summary>
	/// The modules of the vehicle that the scan tool talks to.
	/// </summary>
	internal static class OBD2DeviceModules
	{
		/// <summary>
		/// The address (e.g. "7E8") of the module the scan tool now asks for the vehicle's data: the chosen ECU,
		/// else the first that answered; null while not connected.
		/// </summary>
		internal static string DpidModuleAddress
		{
			get
			{
				EcuId ecu = ScanTool.Instance.SelectedEcu;
				return ecu == null || ecu.IsUnknown ? null : ecu.ToString();
			}
		}
	}
}
