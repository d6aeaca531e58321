using System;
using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Orders PID values for display.
	/// </summary>
	public sealed class ConcretePIDRetrievalEventComparer : IComparer<GenericPIDResponse>
	{
		/// <summary>
		/// Orders PID values by their description, alphabetically.
		/// </summary>
		public static readonly ConcretePIDRetrievalEventComparer DESCRIPTION_INSTANCE = new ConcretePIDRetrievalEventComparer();

		private ConcretePIDRetrievalEventComparer()
		{
		}

		/// <inheritdoc/>
		public int Compare(GenericPIDResponse x, GenericPIDResponse y)
		{
			return string.Compare(x.Description, y.Description, StringComparison.CurrentCulture);
		}
	}
}
