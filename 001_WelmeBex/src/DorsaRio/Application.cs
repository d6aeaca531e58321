using System.Runtime.CompilerServices;
using UIKit;
using WelmeBex.Shared.InAppPurchasing;

namespace DorsaRio
{
	public class Application
	{
		// This is the main entry point of the application.
		[MethodImpl(MethodImplOptions.NoInlining)]
		static void Main(string[] args)
		{
			// A null principal class means UIKit creates the plain UIApplication. The delegate is
			// found by its registered name, so this string must match the name the app delegate is
			// registered under.
			UIApplication.Main(args, null, "AppDelegate");
		}
	}
}
