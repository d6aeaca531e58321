using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// An ECU that answers requests, known by the header of its replies (e.g. "7E8" on 11 bit CAN, "18DAF110"
	/// on 29 bit CAN, "10" on the older buses). <see cref="Unknown"/> stands for "no particular ECU", and for the
	/// replies of an adapter whose headers are off.
	/// </summary>
	public sealed class EcuId : IEquatable<EcuId>, IComparable<EcuId>, IModule
	{
		#region Initialization

		private EcuId(string address)
		{
			this.Address = address;
		}

		/// <summary>
		/// The ECU of a reply header (hex digits, any case).
		/// </summary>
		internal static EcuId FromHeader(string header)
		{
			return string.IsNullOrEmpty(header) ? Unknown : new EcuId(header.ToUpperInvariant());
		}

		#endregion

		#region Properties

		/// <summary>
		/// No particular ECU (automatic choice), or an ECU whose address is not known.
		/// </summary>
		public static EcuId Unknown { get; } = new EcuId(null);

		/// <summary>
		/// The reply header in hex digits; null for <see cref="Unknown"/>.
		/// </summary>
		internal string Address { get; }

		/// <summary>
		/// Whether this is <see cref="Unknown"/>.
		/// </summary>
		internal bool IsUnknown
		{
			get
			{
				return this.Address == null;
			}
		}

		/// <summary>
		/// The ECU as the user sees it, e.g. "ECU 7E8".
		/// </summary>
		public string DisplayTitle
		{
			get
			{
				return Localizer.S("ECU {0}", this);
			}
		}

		/// <summary>
		/// The standard parameters of service 01 the ECU of the connected vehicle supports, in number order; empty
		/// for an ECU that did not answer.
		/// </summary>
		public IList<PID> PIDs
		{
			get
			{
				return ScanTool.Instance.CachedPids.Of(this);
			}
		}

		/// <summary>
		/// The ECU itself; <see cref="Unknown"/> (any ECU) for the OBD-II functional (broadcast) request address.
		/// </summary>
		public EcuId EmptyForBroadcast()
		{
			return this.Address == "7DF" || this.Address == "18DB33F1" ? Unknown : this;
		}

		#endregion

		#region Equality and order

		/// <inheritdoc/>
		public bool Equals(EcuId other)
		{
			return other != null && string.Equals(this.Address, other.Address, StringComparison.Ordinal);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as EcuId);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return this.Address == null ? 0 : StringComparer.Ordinal.GetHashCode(this.Address);
		}

		/// <summary>
		/// Orders ECUs by address (the engine ECU, 7E8, before the others); Unknown comes last.
		/// </summary>
		public int CompareTo(EcuId other)
		{
			if (other == null)
				return -1;
			if (this.IsUnknown || other.IsUnknown)
				return this.IsUnknown.CompareTo(other.IsUnknown);
			long mine, theirs;
			if (long.TryParse(this.Address, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out mine) &&
				long.TryParse(other.Address, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out theirs))
				return mine.CompareTo(theirs);
			return string.CompareOrdinal(this.Address, other.Address);
		}

		#endregion

		/// <summary>
		/// The ECU's address (e.g. "7E8"), or "Unknown".
		/// </summary>
		public override string ToString()
		{
			return this.Address ?? "Unknown";
		}
	}
}
