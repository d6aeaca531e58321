namespace WelmeBex.OBD2
{
	/// <summary>
	/// The request and response behind the value.
	/// </summary>
	public sealed partial class PIDResponseEventArgs
	{
		/// <summary>
		/// The parameter's request and response; <see cref="PIDBlock.None"/> for a value that is not a
		/// parameter's.
		/// </summary>
		public PIDBlock Block { get; internal set; } = PIDBlock.None;

		/// <summary>
		/// The value as a value of the parameter's quantity (<see cref="PIDEquation.Of"/>).
		/// </summary>
		public PIDItem PIDItem
		{
			get { return new PIDItem(PIDEquation.Of(this.Block.Response.Pid), this.Block.Response.Value); }
		}
	}
}
