namespace WelmeBex.OBD2
{
	/// <summary>
	/// A test of service 06 that an ECU gave a result of.
	/// </summary>
	public sealed class Mode06EcuTest
	{
		private readonly TestResult result;

		internal Mode06EcuTest(TestResult result)
		{
			this.result = result;
		}

		/// <summary>
		/// The test (see <see cref="TestResult.Id"/>).
		/// </summary>
		public int TestId
		{
			get { return this.result.Id; }
		}
	}
}
