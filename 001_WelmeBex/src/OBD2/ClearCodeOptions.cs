using System.Collections.Generic;
using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How the trouble codes are cleared: which modules, and whether the historical codes go too.
	/// </summary>
	public sealed class ClearCodeOptions
	{
		/// <summary>
		/// The choice of clearing nothing.
		/// </summary>
		public static string None_Option
		{
			get { return Localizer.S("None"); }
		}

		/// <summary>
		/// The choice of clearing the current codes only.
		/// </summary>
		public static string ClearCurrentCodes_Option
		{
			get { return Localizer.S("Clear Current Codes"); }
		}

		/// <summary>
		/// The choice of clearing the historical codes as well.
		/// </summary>
		public static string ClearHistoricalCodes_Option
		{
			get { return Localizer.S("Clear Historical Codes"); }
		}

		/// <summary>
		/// Whether the user is asked what to clear.
		/// </summary>
		public bool PromptForOptions { get; set; }

		/// <summary>
		/// The modules whose codes are cleared; null for every module.
		/// </summary>
		public List<IModule> ModulesToClear { get; set; }

		/// <summary>
		/// Whether one request clears the codes of all modules.
		/// </summary>
		public bool AllModulesEnabled { get; set; }

		/// <summary>
		/// The address that request goes to.
		/// </summary>
		public string AllModulesName { get; set; }

		/// <summary>
		/// Whether the codes of one module can be cleared alone.
		/// </summary>
		public bool OneModuleEnabled { get; set; }

		/// <summary>
		/// Whether the historical codes are cleared as well as the current ones.
		/// </summary>
		public bool ClearHistoricalCodes { get; set; }

		/// <summary>
		/// The choice the user made (one of the *_Option texts); null when not asked.
		/// </summary>
		public string SelectedOption { get; set; }
	}
}
