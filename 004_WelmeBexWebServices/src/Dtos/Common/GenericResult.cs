using System;

namespace WelmeBex.WebServices.Dtos.Common
{
	/// <summary>
	/// The outcome of a request: its result, or none when the request did not succeed.
	/// </summary>
	public class GenericResult<T> where T : class
	{
		/// <summary>
		/// The outcome with result (null: the request did not succeed).
		/// </summary>
		public GenericResult(T result)
		{
			this.Result = result;
		}

		/// <summary>
		/// The result; null when the request did not succeed.
		/// </summary>
		public T Result { get; private set; }

		/// <summary>
		/// Runs onSuccess when the request succeeded (an exception it throws is not caught); does nothing
		/// otherwise.
		/// </summary>
		public void ProcessResultNoTrycatch(Action onSuccess)
		{
			if (this.Result != null)
				onSuccess();
		}
	}
}
