/*
 * A switch row in the chooser carrying an option of type TT.
 */
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	public partial class MultipleOptionChooser<T>
	{
		private class TBooleanElement<TT> : StyledBooleanElement
		{
			public TT Option
			{
				get;
				private set;
			}
		}
	}
}
