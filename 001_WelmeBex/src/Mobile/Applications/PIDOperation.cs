using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// How the screens take part in the live polling (<see cref="DorsaRioSharedDataObject"/>): they add and
	/// remove their handlers here; while a frame handler is added, the latest value of each parameter is kept,
	/// and the parameters that the handlers' screens need (the graphs' <see cref="Logs.GraphingController.RequiredPIDs"/>) form
	/// the "cart".
	/// </summary>
	internal sealed class PIDOperation
	{
		private static readonly PIDOperation instance = new PIDOperation();

		private readonly object sync = new object();
		private readonly Dictionary<string, double> latestValues = new Dictionary<string, double>();
		private readonly List<EventHandler<PIDFrameCompletedEventArgs>> frameHandlers = new List<EventHandler<PIDFrameCompletedEventArgs>>();

		private PIDOperation()
		{
		}

		/// <summary>
		/// The app's PID operation.
		/// </summary>
		internal static PIDOperation Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Whether the MIL status is read along with the graphed values.
		/// </summary>
		internal bool MIL { get; set; }

		/// <summary>
		/// Sets <see cref="MIL"/>.
		/// </summary>
		internal void SetMIL(bool mil)
		{
			this.MIL = mil;
		}

		/// <summary>
		/// The unit system of the preferences.
		/// </summary>
		internal UnitSystem SelectedUnitsType
		{
			get { return Preferences.Current.UnitSystem; }
		}

		/// <summary>
		/// Raised when the unit system changes.
		/// </summary>
		internal event EventHandler<UnitSystemChangedEventArgs> UnitSystemChangedHandlers;

		/// <summary>
		/// Removes a unit-system handler.
		/// </summary>
		internal void RemoveUnitSystemChangedHandler(EventHandler<UnitSystemChangedEventArgs> handler)
		{
			this.UnitSystemChangedHandlers -= handler;
		}

		/// <summary>
		/// Whether streaming live values can be started: the scan tool's connection is up and running and no
		/// frame handler is streaming yet.
		/// </summary>
		internal bool IsPIDStreamingEnabled
		{
			get
			{
				lock (this.sync)
				{
					if (this.frameHandlers.Count > 0)
						return false;
				}
				return ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning;
			}
		}

		/// <summary>
		/// Adds a handler of completed frames (the polling runs while one is added); adding one that is there
		/// already does nothing.
		/// </summary>
		internal void AddPIDFrameCompletedHandler(EventHandler<PIDFrameCompletedEventArgs> handler)
		{
			lock (this.sync)
			{
				if (this.frameHandlers.Contains(handler))
					return;
				if (this.frameHandlers.Count == 0)
					DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += this.RecordValue;
				this.frameHandlers.Add(handler);
			}
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted += handler;
		}

		/// <summary>
		/// Removes a handler of completed frames.
		/// </summary>
		internal void RemovePIDFrameCompletedHandler(EventHandler<PIDFrameCompletedEventArgs> handler)
		{
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= handler;
			lock (this.sync)
			{
				if (this.frameHandlers.Remove(handler) && this.frameHandlers.Count == 0)
				{
					DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= this.RecordValue;
					this.latestValues.Clear();
				}
			}
		}

		/// <summary>
		/// Adds a handler of each value that arrives.
		/// </summary>
		internal void AddNewPIDResponseArrivedHandler(EventHandler<PIDResponseEventArgs> handler)
		{
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += handler;
		}

		/// <summary>
		/// Removes a handler of values.
		/// </summary>
		internal void RemoveNewPIDResponseArrivedHandler(EventHandler<PIDResponseEventArgs> handler)
		{
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= handler;
		}

		/// <summary>
		/// The latest value of the parameter since frames are handled; NaN before the first.
		/// </summary>
		internal double LatestValue(PID pid)
		{
			double value;
			lock (this.sync)
			{
				return this.latestValues.TryGetValue(pid.PidCode, out value) ? value : double.NaN;
			}
		}

		/// <summary>
		/// Whether a screen whose frame handler is added needs the parameter, or it is logged (chosen by a graph, or
		/// among the logged items).
		/// </summary>
		internal bool IsInCart(PID pid)
		{
			List<Logs.GraphingController> readers;
			lock (this.sync)
			{
				readers = this.frameHandlers.Select(h => h.Target).OfType<Logs.GraphingController>().ToList();
			}
			PIDSupported[] logged = PIDs.Instance.OBD2LoggingPIDs;
			return (logged != null && logged.Any(p => p.Pid == pid)) ||
				PIDs.Instance.LoggedItems.OfType<PIDLoggableItem>().Any(item => item.PID == pid) ||
				readers.Any(reader => reader.RequiredPIDs.Contains(pid));
		}

		private void RecordValue(object sender, PIDResponseEventArgs e)
		{
			double value = e.Block.Response.Value;
			if (double.IsNaN(value))
				return;
			lock (this.sync)
			{
				this.latestValues[e.Block.Response.PID] = value;
			}
		}
	}
}
