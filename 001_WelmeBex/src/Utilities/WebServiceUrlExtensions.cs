namespace WelmeBex.Utilities
{
	/// <summary>
	/// The form of the web services' addresses.
	/// </summary>
	public static class WebServiceUrlExtensions
	{
		/// <summary>
		/// The address as the web-service clients take it, to be followed by a method name: without surrounding
		/// white space, and ending with one "/". A null or blank address stays as it is.
		/// </summary>
		public static string ToWebServiceUrlFormat(this string address)
		{
			if (string.IsNullOrWhiteSpace(address))
				return address;
			string trimmed = address.Trim();
			return trimmed.EndsWith("/") ? trimmed : trimmed + "/";
		}
	}
}
