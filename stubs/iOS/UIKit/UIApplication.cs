// Stand-in of iOS's UIKit.UIApplication (host): starts the app and its delegate.
using System;
using System.Reflection;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The running app.
	/// </summary>
	public class UIApplication : NSObject
	{
		/// <summary>
		/// Starts the app with the delegate class registered under the given name.
		/// </summary>
		public static void Main(string[] args, string principalClassName, string delegateClassName)
		{
			Type delegateType = FindRegisteredType(delegateClassName);
			if (delegateType == null)
			{
				throw new InvalidOperationException("No class is registered as " + delegateClassName + ".");
			}
			Activator.CreateInstance(delegateType);
		}

		static Type FindRegisteredType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetTypes())
				{
					RegisterAttribute register = type.GetCustomAttribute<RegisterAttribute>(false);
					if (register != null && register.Name == name)
					{
						return type;
					}
				}
			}
			return null;
		}
	}
}
