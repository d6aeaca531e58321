// Stand-in of the gauge drawing engine: Helpers, its angle conversion.
using System;

namespace GaugeEngine
{
	/// <summary>
	/// Conversions the engine's callers use.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// The angle in radians.
		/// </summary>
		public static nfloat DegreesToRadians(float degrees)
		{
			return (nfloat)(degrees * Math.PI / 180);
		}
	}
}
