namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// The bus a manufacturer network is reached on.
	/// </summary>
	public enum CommunicationInterface
	{
		/// <summary>
		/// Not known.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// SAE J1850 PWM.
		/// </summary>
		J1850PWM,

		/// <summary>
		/// SAE J1850 VPW.
		/// </summary>
		J1850VPW
	}
}
