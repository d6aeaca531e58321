/*
 * A radio row for a gauge template. When its cell becomes checked, it walks the cell's content
 * view tree depth first, and each SingleNeedleGaugeView found is told to remove its PID for
 * Vehicle.
 */
using WelmeBex.OBD2;

using UIKit;
using MonoTouch.Dialog;


namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
    internal abstract class SGaugeTemplateElement : RadioElement
    {
		public SGaugeTemplate Template
		{
			get;
			private set;
		}

        private void RecurseRemoveGaugeView(UIView view)
        {
            if (view is SingleNeedleGaugeView)
            {
                (view as SingleNeedleGaugeView).RemovePID(Vehicle);
            }

            // Subviews is checked for null before recursing, and a view with no subviews ends that
            // branch.
            if (view.Subviews != null)
            {
                foreach (UIView subView in view.Subviews)
                {
                    RecurseRemoveGaugeView(subView);
                }
            }
        }

        public override void SetAccessory(UITableViewCell cell, bool isChecked)
        {
            base.SetAccessory(cell, isChecked);

            if (isChecked)
            {
                RecurseRemoveGaugeView(cell.ContentView);
            }
        }
    }
}
