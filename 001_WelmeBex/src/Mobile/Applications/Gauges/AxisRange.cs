namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// The whole numbers a gauge's scale runs from and to.
	/// </summary>
	internal sealed class AxisRange
	{
		internal AxisRange(int minimum, int maximum)
		{
			this.Minimum = minimum;
			this.Maximum = maximum;
		}

		internal int Minimum { get; private set; }

		internal int Maximum { get; private set; }
	}
}
