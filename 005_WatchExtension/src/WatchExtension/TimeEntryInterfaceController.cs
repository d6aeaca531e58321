/*
 * Lets the user type up to six digits on a ten-button keypad and shows them with an a.m./p.m.
 * suffix. Awake seeds the digits from the context dictionary's "time" entry, and each button
 * appends its digit through addNumber. updateTimeLabel then splits the digits into the Header1 to
 * Header5 entries of PresentableDictionary and sets Header6, the suffix. The suffix follows the
 * current clock hour, not the typed digits. Finally it writes the label from the digits and
 * Header6.
 */
using System;

using Foundation;
using WatchKit;

namespace WatchExtension
{
    partial class TimeEntryInterfaceController : WKInterfaceController
    {
        /// <summary>
        /// base.Awake runs first; updateTimeLabel is then called once so the label shows the seeded
        /// digits before any button is pressed.
        /// </summary>
        public override void Awake(NSObject context)
        {
            base.Awake(context);

            var dictionary = context as NSDictionary;
            // A missing context, a context that is not a dictionary, or one without a "time" key
            // all start with no digits. An empty string lands in the default case of the split and
            // shows the placeholder.
            typedDigits = dictionary?["time"]?.ToString() ?? string.Empty;

            updateTimeLabel();
        }

        private void updateTimeLabel()
        {
            // Must run before the label is written, because it sets Header6 and, for an
            // unsupported length, also clears typedDigits.
            setDictionaryValuesFromTimeString(typedDigits);

            timeLabel.SetText(string.Format("{0} {1}",typedDigits,PresentableDictionary["Header6"]));
        }

        private void setDictionaryValuesFromTimeString(string timeString)
        {
            // Splits the digits by length. For example, "1" gives Header1 "1"; "12" gives "1" and
            // "2"; "123" gives "1" and "23"; "1234" gives "1", "23" and "4". Header entries beyond
            // what the length fills are set to empty so earlier values do not linger.
            switch(timeString.Length)
            {
                case 1:
                    PresentableDictionary["Header1"] = timeString;
                    PresentableDictionary["Header2"] = string.Empty;
                    PresentableDictionary["Header3"] = string.Empty;
                    PresentableDictionary["Header4"] = string.Empty;
                    PresentableDictionary["Header5"] = string.Empty;
                break;
                case 2:
                    PresentableDictionary["Header1"] = timeString.Substring(0,1);
                    PresentableDictionary["Header2"] = timeString.Substring(1);
                    PresentableDictionary["Header3"] = string.Empty;
                    PresentableDictionary["Header4"] = string.Empty;
                    PresentableDictionary["Header5"] = string.Empty;
                break;
                case 3:
                    PresentableDictionary["Header1"] = timeString.Substring(0,1);
                    PresentableDictionary["Header2"] = timeString.Substring(1,2);
                    PresentableDictionary["Header3"] = string.Empty;
                    PresentableDictionary["Header4"] = string.Empty;
                    PresentableDictionary["Header5"] = string.Empty;
                break;
                case 4:
                    PresentableDictionary["Header1"] = timeString.Substring(0,1);
                    PresentableDictionary["Header2"] = timeString.Substring(1,2);
                    PresentableDictionary["Header3"] = timeString.Substring(3);
                    PresentableDictionary["Header4"] = string.Empty;
                    PresentableDictionary["Header5"] = string.Empty;
                break;
                case 5:
                    PresentableDictionary["Header1"] = timeString.Substring(0,1);
                    PresentableDictionary["Header2"] = timeString.Substring(1,2);
                    PresentableDictionary["Header3"] = timeString.Substring(3,1);
                    PresentableDictionary["Header4"] = timeString.Substring(4);
                    PresentableDictionary["Header5"] = string.Empty;
                break;

                case 6:
                    PresentableDictionary["Header1"] = timeString.Substring(0,1);
                    PresentableDictionary["Header2"] = timeString.Substring(1,2);
                    PresentableDictionary["Header3"] = timeString.Substring(3,1);
                    PresentableDictionary["Header4"] = timeString.Substring(4,2);
                    PresentableDictionary["Header5"] = timeString.Substring(5);
                break;
                // Covers length 0, and lengths above 6, which only the Awake context can supply
                // since addNumber stops at six. All parts are cleared and the digits reset, and
                // the return skips the Header6 line below. updateTimeLabel then rewrites the label
                // from the now empty digits and the placeholder in Header6.
                default:
                    PresentableDictionary["Header1"] = string.Empty;
                    PresentableDictionary["Header2"] = string.Empty;
                    PresentableDictionary["Header3"] = string.Empty;
                    PresentableDictionary["Header4"] = string.Empty;
                    PresentableDictionary["Header5"] = string.Empty;
                    PresentableDictionary["Header6"] = "â_";
                    timeLabel.SetText("â_");

                    typedDigits = "";

                    return;
            }

            // "a.m." is chosen whenever the current hour is before noon. For example, "09"
            // and "10" give "a.m.", while "21" and "23" give "p.m.".
            PresentableDictionary["Header6"] = (DateTime.Now.Hour < 12) ? "a.m." : "p.m.";
        }

        private void addNumber(int value)
        {
            // Presses after the sixth digit are ignored, keeping typedDigits within the lengths
            // the switch splits.
            if(typedDigits.Length < 6)
            {
                typedDigits += value.ToString();
                updateTimeLabel();
            }
        }

        /// <summary>
        /// Each keypad handler only appends its own digit; the splitting and label update happen in
        /// addNumber.
        /// </summary>
        partial void eightButton_Activated(WKInterfaceButton sender)
        {
            addNumber(8);
        }

        partial void fiveButton_Activated(WKInterfaceButton sender)
        {
            addNumber(5);
        }

        partial void fourButton_Activated(WKInterfaceButton sender)
        {
            addNumber(4);
        }

        partial void nineButton_Activated(WKInterfaceButton sender)
        {
            addNumber(9);
        }

        partial void oneButton_Activated(WKInterfaceButton sender)
        {
            addNumber(1);
        }

        partial void sevenButton_Activated(WKInterfaceButton sender)
        {
            addNumber(7);
        }

        partial void sixButton_Activated(WKInterfaceButton sender)
        {
            addNumber(6);
        }

        partial void threeButton_Activated(WKInterfaceButton sender)
        {
            addNumber(3);
        }

        partial void twoButton_Activated(WKInterfaceButton sender)
        {
            addNumber(2);
        }

        partial void zeroButton_Activated(WKInterfaceButton sender)
        {
            addNumber(0);
        }
    }
}
