using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using WelmeBex.OBD2;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The live data the screens share. While a handler is subscribed to <see cref="PIDFrameCompleted"/> or
	/// <see cref="NewPIDResponseArrived"/>, a background thread reads frame after frame: first the scan tool's
	/// connection status, then (once the connection is up and running) each standard parameter whose sending
	/// setting is on (<see cref="PID.IsSent"/>: the vehicle supports it; the settings are updated as a connection
	/// comes up), through the scan tool. Each value the scan tool's response handler hands on
	/// (<see cref="ScanTool.HandleResponse"/>) comes through <see cref="NewPIDResponseArrived"/> (on the thread that
	/// handled it) with its statistics since the polling began, and each frame ends with
	/// <see cref="PIDFrameCompleted"/>, after the frame's timing is reported (<see cref="ScanTool.NewPIDTimingAvailable"/>).
	/// Polling stops when the last handler is removed.
	/// </summary>
	internal sealed class DorsaRioSharedDataObject
	{
		#region Constants

		/// <summary>
		/// The pause between two frames.
		/// </summary>
		private const int FramePauseMilliseconds = 250;

		#endregion

		#region Private fields

		private static readonly DorsaRioSharedDataObject instance = new DorsaRioSharedDataObject();

		private readonly object sync = new object();
		private EventHandler<PIDFrameCompletedEventArgs> pidFrameCompleted;
		private EventHandler<PIDResponseEventArgs> newPIDResponseArrived;
		private readonly Dictionary<PID, PIDStatistics> statistics = new Dictionary<PID, PIDStatistics>();
		private bool polling;
		private int run;
		private volatile bool takeUpSentPids;

		#endregion

		#region Initialization

		private DorsaRioSharedDataObject()
		{
		}

		#endregion

		#region Public members

		/// <summary>
		/// The app's shared data.
		/// </summary>
		public static DorsaRioSharedDataObject Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Raised (on the polling thread) after each frame of live values.
		/// </summary>
		public event EventHandler<PIDFrameCompletedEventArgs> PIDFrameCompleted
		{
			add
			{
				lock (this.sync)
				{
					this.pidFrameCompleted += value;
					this.UpdatePolling();
				}
			}
			remove
			{
				lock (this.sync)
				{
					this.pidFrameCompleted -= value;
					this.UpdatePolling();
				}
			}
		}

		/// <summary>
		/// Raised (on the polling thread) for each live value: the connection status, then each parameter.
		/// </summary>
		public event EventHandler<PIDResponseEventArgs> NewPIDResponseArrived
		{
			add
			{
				lock (this.sync)
				{
					this.newPIDResponseArrived += value;
					this.UpdatePolling();
				}
			}
			remove
			{
				lock (this.sync)
				{
					this.newPIDResponseArrived -= value;
					this.UpdatePolling();
				}
			}
		}

		/// <summary>
		/// Has the polling ask, from its next frame, for the parameters the sending settings now name, with their
		/// statistics begun anew.
		/// </summary>
		public void TakeUpSentPids()
		{
			this.takeUpSentPids = true;
		}

		/// <summary>
		/// Has each dashboard item work its value out from the latest value of each parameter polled (NaN for one
		/// without a value since its polling began).
		/// </summary>
		internal void UpdateCachedValues(DashboardItem[] items)
		{
			lock (this.statistics)
			{
				foreach (DashboardItem item in items)
				{
					item.UpdateCachedValue(number =>
					{
						PID pid = PID.Find(number);
						PIDStatistics pidStatistics;
						return pid != null && this.statistics.TryGetValue(pid, out pidStatistics) ? pidStatistics.Last : double.NaN;
					});
				}
			}
		}

		#endregion

		#region Polling

		/// <summary>
		/// Starts a polling thread when the first handler comes, and ends it when the last one goes (called with
		/// the lock held).
		/// </summary>
		private void UpdatePolling()
		{
			bool wanted = this.pidFrameCompleted != null || this.newPIDResponseArrived != null;
			if (wanted == this.polling)
				return;

			this.polling = wanted;
			this.run++;
			Monitor.PulseAll(this.sync);
			if (wanted)
				ScanTool.Instance.ResponseFramesHandled += this.HandleResponseFrames;
			else
				ScanTool.Instance.ResponseFramesHandled -= this.HandleResponseFrames;
			if (wanted)
				new Thread(this.Poll) { IsBackground = true, Name = "Live PID values" }.Start(this.run);
		}

		private bool IsCurrent(int thisRun)
		{
			lock (this.sync)
			{
				return thisRun == this.run;
			}
		}

		/// <summary>
		/// Waits the pause before a frame (so that a screen subscribing to both events has both handlers in
		/// before the first frame); false when the polling run has ended.
		/// </summary>
		private bool PauseBeforeFrame(int thisRun)
		{
			lock (this.sync)
			{
				if (thisRun == this.run)
					Monitor.Wait(this.sync, FramePauseMilliseconds);
				return thisRun == this.run;
			}
		}

		private void Poll(object state)
		{
			int thisRun = (int)state;
			ScanTool scanTool = ScanTool.Instance;
			IList<PID> pids = new List<PID>();
			ConnectionStatusDetails pidsReadFor = null;
			while (this.PauseBeforeFrame(thisRun))
			{
				ConnectionStatusDetails details = scanTool.ConnectionDetails;
				this.Raise(this.newPIDResponseArrived, new PIDResponseEventArgs(Localizer.S("Connection"), Describe(details.ConnectionStatus), null));
				try
				{
					// The sending settings follow each new connection; a new vehicle selection has them taken up again.
					if (details.ConnectionStatus == ConnectionStatus.UpAndRunning && (details != pidsReadFor || this.takeUpSentPids))
					{
						if (details != pidsReadFor)
						{
							foreach (PID pid in PID.All)
								pid.UpdatePidSendingSettings();
						}
						this.takeUpSentPids = false;
						pids = PID.All.Where(pid => pid.IsSent).ToList();
						pidsReadFor = details;
						lock (this.statistics)
						{
							this.statistics.Clear();
						}
					}
					Stopwatch timing = Stopwatch.StartNew();
					int read = 0;
					for (; read < pids.Count && details == pidsReadFor && this.IsCurrent(thisRun); read++)
						Read(scanTool, pids[read]);
					if (read > 0)
						scanTool.ReportPIDTiming(timing.Elapsed.TotalMilliseconds / read);
				}
				catch (ScanToolException ex)
				{
					Trace.WriteLine("Reading the live values failed: " + ex.Message);
				}

				this.Raise(this.pidFrameCompleted, new PIDFrameCompletedEventArgs());
			}
		}

		/// <summary>
		/// Asks for one parameter (its value comes through the scan tool's response handler); a parameter the
		/// vehicle does not give this time is skipped.
		/// </summary>
		private static void Read(ScanTool scanTool, PID pid)
		{
			try
			{
				scanTool.ReadPid(pid);
			}
			catch (NoDataException)
			{
			}
		}

		/// <summary>
		/// Tells the value of each sent parameter in the frames of a reply (the first ECU's that gives it).
		/// </summary>
		private void HandleResponseFrames(EcuMessage[] frames)
		{
			HashSet<PID> told = new HashSet<PID>();
			foreach (EcuMessage frame in frames)
			{
				PID pid = !frame.IsNegative && frame.Data.Length >= 2 && frame.Data[0] == 0x41 ? PID.Find(frame.Data[1]) : null;
				if (pid == null || !pid.IsSent || frame.Data.Length < 2 + pid.ByteCount || !told.Add(pid))
					continue;

				byte[] data = frame.Data.Skip(2).Take(pid.ByteCount).ToArray();
				PIDStatistics pidStatistics = null;
				if (pid.IsNumeric)
				{
					double value = pid.Decode(data);
					lock (this.statistics)
					{
						pidStatistics = this.statistics.TryGetValue(pid, out pidStatistics) ? pidStatistics.With(value) : new PIDStatistics(pid, value);
						this.statistics[pid] = pidStatistics;
					}
				}
				this.Raise(this.newPIDResponseArrived, new PIDResponseEventArgs(pid.Name, pid.Describe(data), pidStatistics) { Block = new PIDBlock(pid, data) });
			}
		}

		private static string Describe(ConnectionStatus status)
		{
			switch (status)
			{
				case ConnectionStatus.Disconnected:
					return Localizer.S("Not connected");
				case ConnectionStatus.UpAndRunning:
					return Localizer.S("Connected");
				default:
					return Localizer.S("Connecting");
			}
		}

		/// <summary>
		/// Raises an event; a handler that throws is written to the trace log and does not stop the polling.
		/// </summary>
		private void Raise<T>(EventHandler<T> handlers, T e)
		{
			if (handlers == null)
				return;
			try
			{
				handlers(this, e);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("A live data handler failed: " + ex);
			}
		}

		#endregion
	}
}
