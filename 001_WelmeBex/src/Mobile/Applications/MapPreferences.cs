/*
 * Saves the map display mode as the int value of MKMapType under one key.
 */
using Foundation;
using MapKit;

namespace WelmeBex.Mobile.Applications
{
    internal class MapPreferences : PreferencesBase
    {
        public static readonly string DisplayModeKey = "mapDisplayMode";

        internal MapPreferences()
        {
        }

        public MKMapType DisplayMode
        {
            set
            {
                // Stores the MKMapType numeric raw value; readers must cast it back to MKMapType.
                SetInt(DisplayModeKey, (int)value);
            }
        }
    }
}
