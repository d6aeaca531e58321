/*
 * Keeps the identification and description an adapter gave, and pulls a version number out of the
 * identification text.
 */
using System.Text.RegularExpressions;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The identification an adapter gave when it was set up.
	/// </summary>
	internal sealed class ElmDevice : IElmDevice
	{
		/// <summary>
		/// Takes the first "v" or "V" followed by dot-separated digits, e.g. "ELM327 v1.5" gives
		/// "1.5"; any trailing letters are left out.
		/// </summary>
		private static readonly Regex versionPattern = new Regex(@"[vV](\d+(?:\.\d+)*)", RegexOptions.CultureInvariant);

		internal ElmDevice(string identification, string description)
		{
			this.Identification = identification;
			this.Description = description ?? string.Empty;
			Match match = versionPattern.Match(identification ?? string.Empty);
			// With no match or a null identification, Version is empty rather than null.
			this.Version = match.Success ? match.Groups[1].Value : string.Empty;
		}

		/// <inheritdoc/>
		public string Identification { get; }

		/// <inheritdoc/>
		public string Version { get; }

		/// <inheritdoc/>
		public string Description { get; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return this.Identification;
		}
	}
}
