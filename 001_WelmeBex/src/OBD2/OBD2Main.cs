using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WelmeBex.Utilities;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the screens ask of the OBD-II layer: the vehicle's modules, whether the engine runs, what the scan
	/// tool and its extensions can do, and the end of a screen's use of the scan tool.
	/// </summary>
	public static class OBD2Main
	{
		#region Public properties

		/// <summary>
		/// The name the app is known by to the OBD-II layer (its assembly name).
		/// </summary>
		public static string ClientApplicationIdentifier
		{
			get
			{
				return typeof(OBD2Main).Assembly.GetName().Name;
			}
		}

		/// <summary>
		/// Whether the scan tool plays a simulated vehicle; it always reads a vehicle through an adapter.
		/// </summary>
		public static bool IsSimulationActive
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the user is asked which enhanced modules and code statuses to read; the app has no
		/// manufacturer (enhanced) diagnostics for the scan tool.
		/// </summary>
		public static bool SupportsPromptFansSensorAndCompHarmoniousNoxTrapMenus
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the user is asked which modules to read with the older manufacturer protocol; the app has no
		/// manufacturer (enhanced) diagnostics for the scan tool.
		/// </summary>
		public static bool SupportsPromptingForHarmoniousPIMenus
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the vehicle left the permanent codes unanswered (NO DATA) at the last read, though they
		/// were asked for.
		/// </summary>
		public static bool WronglyAssumedSupportForPermanentCodes
		{
			get
			{
				return ScanTool.Instance.PermanentCodesUnanswered;
			}
		}

		/// <summary>
		/// Set by a scan tool extension: whether it supports a function. Null when no extension is installed.
		/// </summary>
		public static Func<ScanToolFunction, bool> ScanToolFunctionDelegate { get; set; }

		/// <summary>
		/// Set by a scan tool extension: the delegate that carries out an extended function, or null when it
		/// has none for it. Null when no extension is installed.
		/// </summary>
		public static Func<ExtendedScanToolFunction, Delegate> GetExtendedScanToolFunctionDelegate { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Whether the engine must be found stopped before a request is sent (see
		/// <see cref="OBDIIECUConnection.CanPerformScanToolCommandsWhileEngineRunning"/>).
		/// </summary>
		public static bool IsEngineRunningRequiredForScanToolCommand()
		{
			return !OBDIIECUConnection.CanPerformScanToolCommandsWhileEngineRunning;
		}

		/// <summary>
		/// Whether the vehicle tells whether the engine runs: it gives the engine speed (service 01 PID 0C).
		/// False when it cannot be asked.
		/// </summary>
		public static bool IsEngineRunningCommandSupported()
		{
			try
			{
				return ScanTool.Instance.SupportsCurrentDataPid(0x0C);
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the supported PIDs failed: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Whether the vehicle tells through OBD-II whether the engine runs (see
		/// <see cref="IsEngineRunningCommandSupported"/>).
		/// </summary>
		public static bool IsOBD2EngineRunningCommandSupported()
		{
			return IsEngineRunningCommandSupported();
		}

		/// <summary>
		/// Whether the engine runs: its speed is above 0 rpm. False when it cannot be read.
		/// </summary>
		public static bool IsEngineRunning()
		{
			try
			{
				return ScanTool.Instance.ReadEngineRpm() > 0;
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the engine speed failed: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The modules that take requests addressed to them: the ECUs that answered on connecting.
		/// </summary>
		public static List<IModule> CodeModulesAvailableToSupportEnhancedLayer3DataRequests()
		{
			return answeringModules();
		}

		/// <summary>
		/// The modules whose codes can be read: the ECUs that answered on connecting.
		/// </summary>
		public static List<IModule> GetAvailableCodeModulesAndInitializeTroubleshootingMode()
		{
			return answeringModules();
		}

		/// <summary>
		/// The modules whose codes can be cleared: the ECUs that answered on connecting.
		/// </summary>
		public static List<IModule> GetCodeModulesSupportedCodeClearOptions()
		{
			return answeringModules();
		}

		/// <summary>
		/// Has the scan tool extension read the statuses of the enhanced codes of the modules: the current and
		/// or the historical ones (the extension's <see cref="ExtendedScanToolFunction.EnhancedMAT2Features"/>
		/// function, which must be there).
		/// </summary>
		public static void EnableEnhancedMAT2Features(List<IModule> modules, bool uds, bool currentCodes, bool historicalCodes)
		{
			GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.EnhancedMAT2Features).DynamicInvoke(modules, uds, currentCodes, historicalCodes);
		}

		/// <summary>
		/// The screen that used the scan tool has closed: its requests still being exchanged are canceled, and
		/// the connection is no longer in use (<see cref="ClosingStatus.Closed"/>).
		/// </summary>
		public static void ApplicationClosed()
		{
			ScanTool.Instance.Cancel();
			Global.Connection.ClosingStatus = ClosingStatus.Closed;
		}

		#endregion

		#region Private methods

		private static List<IModule> answeringModules()
		{
			return ScanTool.Instance.AnsweringEcus.Cast<IModule>().ToList();
		}

		#endregion
	}
}
