// Part of the stand-in OBD-II adapter (a device stand-in): the small car model the adapter is plugged into.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace ObdAdapter
{
	/// <summary>
	/// A small car with one engine ECU on ISO 15765-4 CAN (11 bit, 500 kbaud). Its live values move with time
	/// (a repeating drive cycle, warming temperatures, falling fuel), and it keeps stored, pending and permanent
	/// trouble codes, a freeze frame and monitor readiness. The OBD-II services it answers are in CarServices.cs.
	/// Every public member is safe to call from several threads.
	/// </summary>
	public sealed partial class Car
	{
		#region Constants

		const double StepSeconds = 0.1;
		const double AmbientC = 18;
		const double BaroKpa = 101;
		const double TankLiters = 55;
		const double DisplacementLiters = 2.0;
		/// <summary>The engine reference torque (mode 01 PID 63): the torque at 100 % actual engine percent torque.</summary>
		const double ReferenceTorqueNm = 320;

		/// <summary>Non-continuous monitors the car supports: bit in PID 01 bytes C/D, and driving seconds after a clear before it completes.</summary>
		static readonly (int Bit, double Seconds)[] monitors =
		{
			(0x01, 300), // catalyst
			(0x04, 600), // evaporative system
			(0x20, 120), // oxygen sensor
			(0x40, 60),  // oxygen sensor heater
		};

		#endregion

		#region Fields

		readonly object sync = new object();
		readonly Stopwatch clock = Stopwatch.StartNew();
		double advancedSeconds;
		double simulatedSeconds;

		bool engineRunning = true;
		double runSeconds;
		double runStartCoolantC;
		bool warmUpCounted;
		double coolantC = AmbientC;
		double intakeC = AmbientC;
		double fuelLiters = TankLiters * 0.62;
		double odometerKm = 48213;
		double distanceWithMilKm = 87;
		double distanceSinceClearKm = 1532;
		int warmUpsSinceClear = 41;
		double monitorSeconds = 450;

		string vin = "0WBDX2E16RA000173";
		readonly List<string> storedCodes = new List<string>();
		readonly List<string> pendingCodes = new List<string>();
		readonly List<string> permanentCodes = new List<string>();
		FreezeFrame freezeFrame;

		#endregion

		#region Construction

		/// <summary>
		/// Creates the car with its engine just started from cold, two stored codes (P0301 with its freeze frame, P0420),
		/// one pending code (P0171) and the stored codes also kept as permanent codes.
		/// </summary>
		public Car()
		{
			// The freeze frame was captured on an earlier drive: a warm engine cruising.
			this.coolantC = 88;
			this.intakeC = 26;
			this.runSeconds = 75;
			this.freezeFrame = new FreezeFrame("P0301", this.Compute());
			this.coolantC = AmbientC;
			this.intakeC = AmbientC;
			this.runSeconds = 0;
			this.runStartCoolantC = this.coolantC;

			this.storedCodes.Add("P0301");
			this.storedCodes.Add("P0420");
			this.permanentCodes.AddRange(this.storedCodes);
			this.pendingCodes.Add("P0171");
		}

		#endregion

		#region Public state

		/// <summary>The 17-character vehicle identification number (mode 09 PID 02).</summary>
		public string Vin
		{
			get { lock (this.sync) return this.vin; }
			set
			{
				if (value == null || value.Length != 17)
					throw new ArgumentException("A VIN has 17 characters.", nameof(value));
				lock (this.sync)
					this.vin = value;
			}
		}

		/// <summary>The engine ECU's name (mode 09 PID 0A): acronym and text name.</summary>
		public string EcuName { get { return "ECM-EngineControl"; } }

		/// <summary>The engine ECU's calibration id (mode 09 PID 04).</summary>
		public string CalibrationId { get { return "CAL-ENG-7104"; } }

		/// <summary>Whether the engine runs. Starting it begins a new run (run time 0, drive cycle from idle).</summary>
		public bool EngineRunning
		{
			get { lock (this.sync) return this.engineRunning; }
			set
			{
				lock (this.sync)
				{
					this.Update();
					if (value && !this.engineRunning)
					{
						this.runSeconds = 0;
						this.runStartCoolantC = this.coolantC;
						this.warmUpCounted = false;
					}
					this.engineRunning = value;
				}
			}
		}

		/// <summary>Whether the malfunction indicator lamp is on (it is while a stored code exists).</summary>
		public bool MilOn
		{
			get { lock (this.sync) return this.storedCodes.Count > 0; }
		}

		/// <summary>The stored (confirmed) trouble codes, e.g. "P0301" (mode 03).</summary>
		public IReadOnlyList<string> StoredCodes
		{
			get { lock (this.sync) return this.storedCodes.ToArray(); }
		}

		/// <summary>The pending trouble codes (mode 07).</summary>
		public IReadOnlyList<string> PendingCodes
		{
			get { lock (this.sync) return this.pendingCodes.ToArray(); }
		}

		/// <summary>The permanent trouble codes (mode 0A); mode 04 keeps them, they go once every monitor has completed without the code stored.</summary>
		public IReadOnlyList<string> PermanentCodes
		{
			get
			{
				lock (this.sync)
				{
					this.Update();
					return this.permanentCodes.ToArray();
				}
			}
		}

		/// <summary>The freeze frame captured when the first stored code was set, or null when there is none.</summary>
		public FreezeFrame FreezeFrame
		{
			get { lock (this.sync) return this.freezeFrame; }
		}

		/// <summary>The PIDs of mode 01 the car supports (besides the bitmap PIDs 00, 20, 40).</summary>
		public IReadOnlyCollection<int> SupportedPids
		{
			get { return supportedPids; }
		}

		#endregion

		#region Public actions

		/// <summary>Reads the live values now.</summary>
		public CarValues Read()
		{
			lock (this.sync)
			{
				this.Update();
				return this.Compute();
			}
		}

		/// <summary>Moves the car's clock forward (the car drives meanwhile when its engine runs).</summary>
		public void Advance(TimeSpan time)
		{
			lock (this.sync)
			{
				this.advancedSeconds += Math.Max(0, time.TotalSeconds);
				this.Update();
			}
		}

		/// <summary>Stores a confirmed trouble code (e.g. "P0133"): the MIL comes on, the code becomes permanent, and the freeze frame is captured if none is held.</summary>
		public void AddStoredCode(string code)
		{
			EncodeDtc(code);
			lock (this.sync)
			{
				this.Update();
				if (this.freezeFrame == null)
					this.freezeFrame = new FreezeFrame(code, this.Compute());
				if (!this.storedCodes.Contains(code))
					this.storedCodes.Add(code);
				if (!this.permanentCodes.Contains(code))
					this.permanentCodes.Add(code);
				this.pendingCodes.Remove(code);
			}
		}

		/// <summary>Adds a pending trouble code (e.g. "P0171").</summary>
		public void AddPendingCode(string code)
		{
			EncodeDtc(code);
			lock (this.sync)
			{
				if (!this.pendingCodes.Contains(code))
					this.pendingCodes.Add(code);
			}
		}

		/// <summary>
		/// Does what mode 04 does: clears stored and pending codes and the freeze frame, turns the MIL off, resets the
		/// distances and warm-ups since the clear and sets every monitor back to incomplete. Permanent codes stay.
		/// </summary>
		public void ClearCodes()
		{
			lock (this.sync)
			{
				this.Update();
				this.storedCodes.Clear();
				this.pendingCodes.Clear();
				this.freezeFrame = null;
				this.distanceWithMilKm = 0;
				this.distanceSinceClearKm = 0;
				this.warmUpsSinceClear = 0;
				this.monitorSeconds = 0;
			}
		}

		#endregion

		#region Trouble code encoding

		/// <summary>Encodes a code like "P0301" (capital letter) into its two bytes (P/C/B/U in the top two bits, then the digits).</summary>
		public static byte[] EncodeDtc(string code)
		{
			int digits;
			if (code == null || code.Length != 5 || "PCBU".IndexOf(code[0]) < 0 || code[1] < '0' || code[1] > '3'
				|| !int.TryParse(code.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out digits))
				throw new ArgumentException("A trouble code looks like P0301.", nameof(code));
			int value = ("PCBU".IndexOf(code[0]) << 14) | digits;
			return new byte[] { (byte)(value >> 8), (byte)value };
		}

		/// <summary>Decodes the two bytes of a trouble code into its text, e.g. 03 01 into "P0301".</summary>
		public static string DecodeDtc(byte high, byte low)
		{
			return "PCBU"[high >> 6] + ((high >> 4) & 0x03).ToString() + (high & 0x0F).ToString("X") + low.ToString("X2");
		}

		#endregion

		#region Simulation

		/// <summary>Seconds on the car's clock.</summary>
		double Now()
		{
			return this.clock.Elapsed.TotalSeconds + this.advancedSeconds;
		}

		/// <summary>Steps the model forward to the car's clock. Call inside the lock.</summary>
		void Update()
		{
			double now = this.Now();
			while (this.simulatedSeconds < now)
			{
				double dt = Math.Min(StepSeconds, now - this.simulatedSeconds);
				this.Step(dt);
				this.simulatedSeconds += dt;
			}
			if (this.MonitorsIncomplete() == 0)
				this.permanentCodes.RemoveAll(code => !this.storedCodes.Contains(code));
		}

		void Step(double dt)
		{
			if (!this.engineRunning)
			{
				this.coolantC += (AmbientC - this.coolantC) * (1 - Math.Exp(-dt / 1800));
				this.intakeC += (AmbientC - this.intakeC) * (1 - Math.Exp(-dt / 300));
				return;
			}
			CarValues values = this.Compute();
			double km = values.SpeedKmh * dt / 3600;
			this.odometerKm += km;
			this.distanceSinceClearKm += km;
			if (this.storedCodes.Count > 0)
				this.distanceWithMilKm += km;
			// Fuel mass = air mass / 14.7; petrol weighs about 745 g per litre.
			this.fuelLiters = Math.Max(0, this.fuelLiters - values.MafGramsPerSecond / 14.7 / 745 * dt);
			this.coolantC += (90 - this.coolantC) * (1 - Math.Exp(-dt / 150));
			double intakeTarget = AmbientC + (values.SpeedKmh < 20 ? 14 : 5);
			this.intakeC += (intakeTarget - this.intakeC) * (1 - Math.Exp(-dt / 60));
			if (!this.warmUpCounted && this.coolantC >= 71 && this.coolantC - this.runStartCoolantC >= 22)
			{
				this.warmUpCounted = true;
				this.warmUpsSinceClear = Math.Min(255, this.warmUpsSinceClear + 1);
			}
			this.runSeconds += dt;
			this.monitorSeconds += dt;
		}

		/// <summary>Bits (PID 01 byte D) of the supported monitors that have not completed since the last clear.</summary>
		int MonitorsIncomplete()
		{
			int bits = 0;
			foreach ((int bit, double seconds) in monitors)
				if (this.monitorSeconds < seconds)
					bits |= bit;
			return bits;
		}

		/// <summary>Bits (PID 01 byte C) of the supported monitors.</summary>
		static int MonitorsSupported()
		{
			int bits = 0;
			foreach ((int bit, double _) in monitors)
				bits |= bit;
			return bits;
		}

		/// <summary>The live values from the current state: a drive cycle of idle, acceleration, cruise and braking.</summary>
		CarValues Compute()
		{
			CarValues v = new CarValues();
			v.CoolantC = this.coolantC;
			v.IntakeC = this.intakeC;
			v.AmbientC = AmbientC;
			v.BaroKpa = BaroKpa;
			v.FuelLevelPercent = this.fuelLiters / TankLiters * 100;
			v.OdometerKm = this.odometerKm;
			v.DistanceWithMilKm = this.distanceWithMilKm;
			v.DistanceSinceClearKm = this.distanceSinceClearKm;
			v.WarmUpsSinceClear = this.warmUpsSinceClear;
			v.LongTermFuelTrimPercent = 11.7; // the lean condition behind P0171
			v.ClosedLoop = this.engineRunning && this.coolantC >= 40;
			if (!this.engineRunning)
			{
				v.ThrottlePercent = 14.5;
				v.MapKpa = BaroKpa;
				v.ModuleVoltage = 12.6;
				return v;
			}

			double t = this.runSeconds;
			v.RunTimeSeconds = t;
			double speed = 0, load = 22, throttle = 14.5;
			if (t >= 20)
			{
				double c = (t - 20) % 90;
				if (c < 10)
				{
				}
				else if (c < 30)
				{
					speed = 3.5 * (c - 10);
					load = 68;
					throttle = 38;
				}
				else if (c < 60)
				{
					speed = 70 + 3 * Math.Sin((c - 30) / 30 * 2 * Math.PI);
					load = 34;
					throttle = 22;
				}
				else if (c < 75)
				{
					speed = 70 * (1 - (c - 60) / 15);
					load = 8;
				}
			}
			double idleRpm = 750 + Math.Max(0, 60 - this.coolantC) * 6;
			double rpmPerKmh = speed < 18 ? 120 : speed < 35 ? 70 : speed < 52 ? 48 : speed < 65 ? 36 : 29;
			v.SpeedKmh = speed;
			v.Rpm = Math.Max(idleRpm, speed * rpmPerKmh) + 12 * Math.Sin(t * 5.1) + 6 * Math.Sin(t * 13.7);
			v.LoadPercent = load + 1.5 * Math.Sin(t * 2.3);
			v.ThrottlePercent = throttle;
			this.ComputeRun(v, idleRpm);
			v.MapKpa = Math.Min(BaroKpa, 25 + v.LoadPercent * 0.75);
			v.MafGramsPerSecond = v.Rpm / 120 * DisplacementLiters * (v.MapKpa / BaroKpa) * 1.2 * 0.85;
			v.TimingAdvanceDegrees = 8 + v.Rpm / 250 - v.LoadPercent / 8;
			v.ShortTermFuelTrimPercent = v.ClosedLoop ? 2.3 * Math.Sin(t * 0.9) : 0;
			v.ModuleVoltage = 14.2 + 0.05 * Math.Sin(t * 0.7);
			return v;
		}

		#endregion
	}

	/// <summary>The car's live values at one moment, in physical units.</summary>
	public sealed class CarValues
	{
		/// <summary>Engine speed in rpm.</summary>
		public double Rpm { get; internal set; }
		/// <summary>Vehicle speed in km/h.</summary>
		public double SpeedKmh { get; internal set; }
		/// <summary>Engine coolant temperature in °C.</summary>
		public double CoolantC { get; internal set; }
		/// <summary>Intake air temperature in °C.</summary>
		public double IntakeC { get; internal set; }
		/// <summary>Ambient air temperature in °C.</summary>
		public double AmbientC { get; internal set; }
		/// <summary>Calculated engine load in %.</summary>
		public double LoadPercent { get; internal set; }
		/// <summary>Absolute throttle position in %.</summary>
		public double ThrottlePercent { get; internal set; }
		/// <summary>Intake manifold absolute pressure in kPa.</summary>
		public double MapKpa { get; internal set; }
		/// <summary>Barometric pressure in kPa.</summary>
		public double BaroKpa { get; internal set; }
		/// <summary>Mass air flow in g/s.</summary>
		public double MafGramsPerSecond { get; internal set; }
		/// <summary>Timing advance in degrees before top dead centre.</summary>
		public double TimingAdvanceDegrees { get; internal set; }
		/// <summary>Short-term fuel trim, bank 1, in %.</summary>
		public double ShortTermFuelTrimPercent { get; internal set; }
		/// <summary>Long-term fuel trim, bank 1, in %.</summary>
		public double LongTermFuelTrimPercent { get; internal set; }
		/// <summary>Whether the fuel system runs in closed loop.</summary>
		public bool ClosedLoop { get; internal set; }
		/// <summary>Fuel tank level in %.</summary>
		public double FuelLevelPercent { get; internal set; }
		/// <summary>Control module voltage in volts.</summary>
		public double ModuleVoltage { get; internal set; }
		/// <summary>Seconds since the engine started (0 when it is off).</summary>
		public double RunTimeSeconds { get; internal set; }
		/// <summary>Odometer in km (not an OBD-II PID here; for tests).</summary>
		public double OdometerKm { get; internal set; }
		/// <summary>Distance driven with the MIL on, in km.</summary>
		public double DistanceWithMilKm { get; internal set; }
		/// <summary>Distance driven since the codes were cleared, in km.</summary>
		public double DistanceSinceClearKm { get; internal set; }
		/// <summary>Warm-ups since the codes were cleared.</summary>
		public int WarmUpsSinceClear { get; internal set; }
	}

	/// <summary>The values captured when a trouble code was stored.</summary>
	public sealed class FreezeFrame
	{
		/// <summary>Creates a freeze frame for a code and the values captured with it.</summary>
		public FreezeFrame(string dtc, CarValues values)
		{
			this.Dtc = dtc;
			this.Values = values;
		}

		/// <summary>The trouble code that stored the frame (mode 02 PID 02).</summary>
		public string Dtc { get; }

		/// <summary>The values captured.</summary>
		public CarValues Values { get; }
	}
}
