namespace WelmeBex.OBD2
{
	/// <summary>
	/// The outcome of an on-board test, in order: the outcomes up to <see cref="INCOMPLETE"/> come from a test the
	/// vehicle ran.
	/// </summary>
	public enum PassFailType
	{
		/// <summary>
		/// The value is within the test's limits.
		/// </summary>
		PASS = 0,

		/// <summary>
		/// The value is outside the test's limits.
		/// </summary>
		FAIL,

		/// <summary>
		/// The test has not completed since the codes were cleared.
		/// </summary>
		INCOMPLETE,

		/// <summary>
		/// The vehicle does not run the test.
		/// </summary>
		UNSUPPORTED
	}
}
