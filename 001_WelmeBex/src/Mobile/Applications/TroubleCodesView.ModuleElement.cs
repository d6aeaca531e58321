/*
 * A switch row nested in the trouble codes view's module options helper, carrying an IModule.
 */
using WelmeBex.Utilities.Logging;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

using WelmeBex.Utilities.VehicleManagement;

using UIKit;
using MonoTouch.Dialog;
using ObjCRuntime;
using Foundation;


namespace WelmeBex.Mobile.Applications
{
    public partial class TroubleCodesView : ScanToolConnectionUIViewController
    {
        #region CodeModulesOptionsHelper class
        private partial class CodeModulesOptionsHelper
        {
            private class EnhancedModuleBooleanElement : StyledBooleanElement
            {
                /// <summary>
                /// Code outside the element can read the module but cannot replace it.
                /// </summary>
                public IModule Module
                {
                    get;
                    private set;
                }
            }
        }
        #endregion
    }
}
