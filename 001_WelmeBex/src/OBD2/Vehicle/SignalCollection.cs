using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.OBD2.Vehicle
{
	/// <summary>
	/// The signals the vehicle monitor keeps, one per module and parameter.
	/// </summary>
	public sealed class SignalCollection
	{
		private readonly List<Signal> signals = new List<Signal>();

		/// <summary>
		/// The module's signal of the parameter; it is added the first time it is asked for.
		/// </summary>
		public Signal Find(OBDModuleId module, byte pid)
		{
			lock (this.signals)
			{
				Signal signal = this.signals.FirstOrDefault(s => s.Module == module && s.Pid == pid);
				if (signal == null)
				{
					signal = new Signal(module, pid);
					this.signals.Add(signal);
				}
				return signal;
			}
		}
	}
}
