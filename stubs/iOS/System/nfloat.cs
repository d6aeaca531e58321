// Stand-in of Xamarin.iOS's System.nfloat (host): the native floating-point size of CoreGraphics values.
using System.Globalization;

namespace System
{
	/// <summary>
	/// A native-size floating-point number, held as a double.
	/// </summary>
	public readonly struct nfloat : IComparable<nfloat>, IEquatable<nfloat>, IFormattable
	{
		readonly double value;

		/// <summary>
		/// Creates the number from a double.
		/// </summary>
		public nfloat(double value)
		{
			this.value = value;
		}

		/// <summary>
		/// The number as a double.
		/// </summary>
		public double Value
		{
			get { return value; }
		}

		#region Conversions

		/// <summary>
		/// Widens an integer.
		/// </summary>
		public static implicit operator nfloat(long value)
		{
			return new nfloat(value);
		}

		/// <summary>
		/// Widens an int.
		/// </summary>
		public static implicit operator nfloat(int value)
		{
			return new nfloat(value);
		}

		/// <summary>
		/// Widens a float.
		/// </summary>
		public static implicit operator nfloat(float value)
		{
			return new nfloat(value);
		}

		/// <summary>
		/// Takes a double.
		/// </summary>
		public static explicit operator nfloat(double value)
		{
			return new nfloat(value);
		}

		/// <summary>
		/// Takes a decimal.
		/// </summary>
		public static explicit operator nfloat(decimal value)
		{
			return new nfloat((double)value);
		}

		/// <summary>
		/// Gives the double.
		/// </summary>
		public static implicit operator double(nfloat value)
		{
			return value.value;
		}

		/// <summary>
		/// Narrows to a float.
		/// </summary>
		public static explicit operator float(nfloat value)
		{
			return (float)value.value;
		}

		/// <summary>
		/// Truncates to an int.
		/// </summary>
		public static explicit operator int(nfloat value)
		{
			return (int)value.value;
		}

		/// <summary>
		/// Truncates to a long.
		/// </summary>
		public static explicit operator long(nfloat value)
		{
			return (long)value.value;
		}

		/// <summary>
		/// Truncates to a native int.
		/// </summary>
		public static explicit operator nint(nfloat value)
		{
			return (nint)value.value;
		}

		/// <summary>
		/// Converts to a decimal.
		/// </summary>
		public static explicit operator decimal(nfloat value)
		{
			return (decimal)value.value;
		}

		#endregion

		#region Operators

		/// <summary>
		/// Sum.
		/// </summary>
		public static nfloat operator +(nfloat left, nfloat right)
		{
			return new nfloat(left.value + right.value);
		}

		/// <summary>
		/// Difference.
		/// </summary>
		public static nfloat operator -(nfloat left, nfloat right)
		{
			return new nfloat(left.value - right.value);
		}

		/// <summary>
		/// Product.
		/// </summary>
		public static nfloat operator *(nfloat left, nfloat right)
		{
			return new nfloat(left.value * right.value);
		}

		/// <summary>
		/// Quotient.
		/// </summary>
		public static nfloat operator /(nfloat left, nfloat right)
		{
			return new nfloat(left.value / right.value);
		}

		/// <summary>
		/// Remainder.
		/// </summary>
		public static nfloat operator %(nfloat left, nfloat right)
		{
			return new nfloat(left.value % right.value);
		}

		/// <summary>
		/// Negation.
		/// </summary>
		public static nfloat operator -(nfloat operand)
		{
			return new nfloat(-operand.value);
		}

		/// <summary>
		/// The same number.
		/// </summary>
		public static nfloat operator +(nfloat operand)
		{
			return operand;
		}

		/// <summary>
		/// Adds one.
		/// </summary>
		public static nfloat operator ++(nfloat operand)
		{
			return new nfloat(operand.value + 1);
		}

		/// <summary>
		/// Subtracts one.
		/// </summary>
		public static nfloat operator --(nfloat operand)
		{
			return new nfloat(operand.value - 1);
		}

		/// <summary>
		/// Equality.
		/// </summary>
		public static bool operator ==(nfloat left, nfloat right)
		{
			return left.value == right.value;
		}

		/// <summary>
		/// Inequality.
		/// </summary>
		public static bool operator !=(nfloat left, nfloat right)
		{
			return left.value != right.value;
		}

		/// <summary>
		/// Less than.
		/// </summary>
		public static bool operator <(nfloat left, nfloat right)
		{
			return left.value < right.value;
		}

		/// <summary>
		/// Greater than.
		/// </summary>
		public static bool operator >(nfloat left, nfloat right)
		{
			return left.value > right.value;
		}

		/// <summary>
		/// Less than or equal.
		/// </summary>
		public static bool operator <=(nfloat left, nfloat right)
		{
			return left.value <= right.value;
		}

		/// <summary>
		/// Greater than or equal.
		/// </summary>
		public static bool operator >=(nfloat left, nfloat right)
		{
			return left.value >= right.value;
		}

		#endregion

		/// <summary>
		/// Compares by value.
		/// </summary>
		public int CompareTo(nfloat other)
		{
			return value.CompareTo(other.value);
		}

		/// <summary>
		/// Equal by value.
		/// </summary>
		public bool Equals(nfloat other)
		{
			return value.Equals(other.value);
		}

		/// <summary>
		/// Equal by value.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is nfloat other && Equals(other);
		}

		/// <summary>
		/// Hash of the value.
		/// </summary>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		/// <summary>
		/// The value as text.
		/// </summary>
		public override string ToString()
		{
			return value.ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The value as text in the given format.
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return value.ToString(format, formatProvider);
		}
	}
}
