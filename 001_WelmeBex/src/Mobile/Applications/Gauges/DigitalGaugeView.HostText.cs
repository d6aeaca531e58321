namespace WelmeBex.Mobile.Applications.Gauges
{
    sealed partial class DigitalGaugeView
    {
        /// <summary>
        /// The width of the grid's border between the panels of a dashboard page.
        /// </summary>
        const float gridBorder = 4;

        /// <summary>
        /// The gauge as the host prints it: its title, the value text and its footer.
        /// </summary>
        protected override string HostText
        {
            get { return (configuration.Title1 + " " + CurrentValueString + " " + configuration.Title2).Trim(); }
        }
    }
}
