namespace WelmeBex.OBD2
{
	/// <summary>
	/// An OBD-II/ECU connection through a Wi-Fi adapter, at the address and port of the communication
	/// settings (the only kind of adapter the scan tool talks to).
	/// </summary>
	public sealed class WifiOBDConnection : OBDIIECUConnection
	{
	}
}
