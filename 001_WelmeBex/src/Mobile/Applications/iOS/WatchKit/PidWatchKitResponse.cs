/*
 * Replies to a watch request with one PID reading: its name, value and unit. The constructor
 * stores only the request code; Name, Value and UnitName have private setters and start as null, 0
 * and null.
 */
using Foundation;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class PidWatchKitResponse : WatchKitResponse
    {
        string name;
        /// <summary>
        /// Backs Value; the name pidValue avoids clashing with the setter's implicit value
        /// parameter.
        /// </summary>
        double pidValue;
        string unitName;

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { name = value; }
        }

        public double Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pidValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { pidValue = value; }
        }

        public string UnitName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return unitName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { unitName = value; }
        }

        /// <summary>
        /// The response to the request with the code; nothing is set on it.
        /// </summary>
        public PidWatchKitResponse(WatchRequestCode requestCode) : base(requestCode)
        {
        }

        /// <summary>
        /// The reply: Name, Value and UnitName.
        /// </summary>
        public override NSDictionary<NSString, NSObject> GetResponse()
        {
            // Value is a double, so Reply turns it into an NSNumber, while the two texts become
            // NSStrings.
            return Reply("Name", Name, "Value", Value, "UnitName", UnitName);
        }
    }
}
