/*
 * Base screen for editing a gauge's style. It builds the layout: a square preview with name and
 * value fields on the left, the properties table on the right, a bottom strip, and a debug slider
 * and label. Subclasses supply the preview gauge and the template storage through the abstract
 * members. The menu loads a template, which stores its name in app settings and calls
 * SetStyleFromTemplate. It can also save the current style under a timestamped name through
 * SaveActiveStyleAsTemplate. Cancel sets Canceled and dismisses the screen. ViewWillDisappear
 * raises ViewClosed before ViewDidDisappear tears down the views and disposes View.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	abstract class SGaugeDesignerViewController : UIViewController
	{
		protected UITableView propertiesTableView;
		protected UIView bottomView;

		/// <summary>
		/// The area of the gauge's preview, the gauge's name and the value shown as text.
		/// </summary>
		protected UIView gaugeBackgroundImage;
		protected UITextField nameTextField;
		protected UITextField valueTextField;

		UIBarButtonItem menuButton;
		UIBarButtonItem cancelButton;
		protected string activeTemplateName;

		//optional needle debug
		UILabel needleSliderLabel;
		protected UISlider valueSlider;

		UIColor backgroundColor;
		bool canceled;

		GaugeConfiguration gaugeConfiguration;

		protected abstract void SetupValueSlider(UISlider slider);

		protected abstract IList<SGaugeTemplate> GetUserTemplates();

		protected abstract IList<SGaugeTemplate> GetBuiltInTemplates();

		protected abstract void SetStyleFromTemplate(SGaugeStyle style);

		protected abstract void SaveActiveStyleAsTemplate(string templateName);

		/// <summary>
		/// Places the preview gauge in the preview area (its bounds).
		/// </summary>
		protected abstract void SetGaugeFrame(CoreGraphics.CGRect frame);

		/// <summary>
		/// The folder under which the templates are saved (the app's data folder unless set).
		/// </summary>
		internal string ApplicationDataDirectory { get; set; } = WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath;

		public event EventHandler ViewClosed;

		public SGaugeDesignerViewController(GaugeConfiguration gaugeConfiguration, UIColor backgroundColor)
		{
			this.gaugeConfiguration = gaugeConfiguration;
			this.backgroundColor = backgroundColor;
			this.canceled = false;

			// Reading View loads the view and runs ViewDidLoad at this point. The fields above
			// have to be assigned first, because ViewDidLoad reads Configuration.Title1.
			View.BackgroundColor = UIColor.LightGray;
		}

		/// <summary>
		/// Set only by the Cancel button, and before the dismissal. Handlers of ViewClosed
		/// therefore already see true when the user cancelled.
		/// </summary>
		public bool Canceled
		{
			get { return canceled; }
			private set { canceled = value; }
		}

		public GaugeConfiguration Configuration
		{
			get { return gaugeConfiguration; }
			private set { gaugeConfiguration = value; }
		}

		public override void ViewDidLoad()
		{
			NavigationItem.SetHidesBackButton(true, false);

			//make the buttons
			menuButton = new UIBarButtonItem("MENU", UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
			cancelButton = new UIBarButtonItem("CANCEL", UIBarButtonItemStyle.Plain, CancelButton_Clicked);
			NavigationItem.SetLeftBarButtonItem(menuButton, true);
			NavigationItem.SetRightBarButtonItem(cancelButton, true);

			//make the table view and bottom view
			propertiesTableView = new UITableView(UITableViewStyle.Plain);
			propertiesTableView.RowHeight = 45f;
			propertiesTableView.ScrollEnabled = true;

			bottomView = new UIView();

			gaugeBackgroundImage = new UIView();
			nameTextField = new UITextField { Placeholder = "Name", Text = Configuration.Title1 };
			valueTextField = new UITextField { Placeholder = "Value" };

			View.AddSubview(gaugeBackgroundImage);
			View.AddSubview(nameTextField);
			View.AddSubview(valueTextField);
			View.AddSubview(propertiesTableView);
			View.AddSubview(bottomView);

			//needle debug
			var NEEDLE_SLIDER_WIDTH = 200;

			valueSlider = new UISlider { Value = 0 };
			valueSlider.TranslatesAutoresizingMaskIntoConstraints = false;

			View.AddSubview(valueSlider);

			// Centred horizontally with the left edge 200 points in, so the right edge is also 200
			// points in. On a view 1024 wide the slider is 624 wide.
			var centerXConstraint = NSLayoutConstraint.Create(valueSlider, NSLayoutAttribute.CenterX, NSLayoutRelation.Equal, View, NSLayoutAttribute.CenterX, 1.0f, 0);
			var leftConstraint = NSLayoutConstraint.Create(valueSlider, NSLayoutAttribute.Left, NSLayoutRelation.Equal, View, NSLayoutAttribute.Left, 1.0f, NEEDLE_SLIDER_WIDTH);

			needleSliderLabel = new UILabel();
			needleSliderLabel.Text = "NEEDLE VALUE 0";
			needleSliderLabel.Font = UIFont.SystemFontOfSize(24f);
			needleSliderLabel.TranslatesAutoresizingMaskIntoConstraints = false;

			View.AddSubview(needleSliderLabel);

			var centerXConstraintLabel = NSLayoutConstraint.Create(needleSliderLabel, NSLayoutAttribute.CenterX, NSLayoutRelation.Equal, View, NSLayoutAttribute.CenterX, 1.0f, 0);
			// Pins the slider's top to the label's bottom, so the label sits directly above the
			// slider.
			var bottomConstraintLabel = NSLayoutConstraint.Create(valueSlider, NSLayoutAttribute.Top, NSLayoutRelation.Equal, needleSliderLabel, NSLayoutAttribute.Bottom, 1, 0);

			View.AddConstraints(centerXConstraint, leftConstraint, centerXConstraintLabel, bottomConstraintLabel);

			// Activates every constraint on View, including the four just added.
			foreach (var constraint in View.Constraints)
				constraint.Active = true;
		}

		public override void ViewDidAppear(bool animated)
		{
		}

		public override void ViewWillLayoutSubviews()
		{
			// Example with a 1024 by 768 view: bottomHeight is 64 and previewSide is 512. The
			// preview is 512 square at the top left. The name field sits at y 512 and the value
			// field at y 544, each 32 high. The table is at x 512, 512 wide and 704 high.
			var bottomHeight = View.Frame.Height / 12;

			// The preview and the name and value fields on the left, the table on the right.
			var previewSide = View.Frame.Width / 2;
			gaugeBackgroundImage.Frame = new CoreGraphics.CGRect(0, 0, previewSide, previewSide);
			nameTextField.Frame = new CoreGraphics.CGRect(0, previewSide, previewSide, bottomHeight / 2);
			valueTextField.Frame = new CoreGraphics.CGRect(0, previewSide + bottomHeight / 2, previewSide, bottomHeight / 2);
			// Passes the preview's bounds, whose origin is zero, after its frame is set. This has
			// to follow the frame assignment above so the gauge gets the current size.
			SetGaugeFrame(gaugeBackgroundImage.Bounds);
			propertiesTableView.Frame = new CoreGraphics.CGRect(previewSide, 0, View.Frame.Width - previewSide, View.Frame.Height - bottomHeight);
			bottomView.Frame = new CoreGraphics.CGRect(0, View.Frame.Height - bottomHeight, View.Frame.Width, bottomHeight);

			//move the bottom stuff up to make room for needle debug stuff
			bottomView.Frame = new CoreGraphics.CGRect(0, View.Frame.Height - 150f - bottomHeight, View.Frame.Width, bottomHeight);
		}

		public override void ViewWillDisappear(bool animated)
		{
			ViewClosed?.Invoke(this, new EventArgs());
		}

		public override void ViewDidDisappear(bool animated)
		{
			Teardown();
			View.RemoveFromSuperview();
			View.Dispose();
		}

		public void Teardown()
		{
			teardown(propertiesTableView);
			teardown(bottomView);
		}

		/// <summary>
		/// Depth first: each subview's own subviews are removed before the subview itself, and the
		/// given view is removed last.
		/// </summary>
		void teardown(UIView view)
		{
			if (view != null)
			{
				if (view.Subviews != null)
				{
					foreach (var subview in view.Subviews)
						teardown(subview);
				}

				view.RemoveFromSuperview();
			}
		}

		/// <summary>
		/// Has the Action&lt;UIViewController&gt; shape that ColorPickerTableViewCell takes for
		/// presenting its picker.
		/// </summary>
		protected void PresentViewControllerDelegate(UIViewController viewController)
		{
			PresentViewController(viewController, true, null);
		}

		void CancelButton_Clicked(object sender, EventArgs e)
		{
			Canceled = true;
			CommonServices.DismissViewController(animated: true);
		}

		//popup menu that lets user:
		//load template, save as template
		void HandleMenuButtonClicked(object sender, EventArgs e)
		{
			var alertController = UIAlertController.Create("", "", UIAlertControllerStyle.ActionSheet);

			var loadTemplateAction = UIAlertAction.Create("Load Template", UIAlertActionStyle.Default, _ => promptLoadTemplate());
			var saveAsTemplateAction = UIAlertAction.Create("Save as New Template", UIAlertActionStyle.Default, _ => promptSaveAsTemplate());

			alertController.AddAction(loadTemplateAction);
			alertController.AddAction(saveAsTemplateAction);
			alertController.AddAction(CommonViews.CreateCancelAction());

			PresentViewController(alertController, true, null);

			// Disposed right after being handed to PresentViewController.
			alertController.Dispose();
		}

		void promptLoadTemplate()
		{
			var root = new RootElement("Select a template to load:");
			root.UnevenRows = true;
			// One group covers both sections, and index 0 is preselected. The selected index
			// counts the built-in rows first, then the user rows.
			var group = new RadioGroup(0);
			var builtInTemplates = GetBuiltInTemplates();
			var userTemplates = GetUserTemplates();

			var builtInSection = new Section();
			foreach (var template in builtInTemplates)
				builtInSection.Add(new RadioElement(template.Name) { Group = group });

			var userSection = new Section();
			foreach (var template in userTemplates)
				userSection.Add(new RadioElement(template.Name) { Group = group });

			root.Add(builtInSection);
			root.Add(userSection);
			var dvc = new DialogViewController(root, true) { View = { BackgroundColor = backgroundColor } };

			SGaugeTemplateManager templateManager = new SGaugeTemplateManager(dvc);
			dvc.NavigationItem.RightBarButtonItem = templateManager.CreateEditButton();

			// Runs whenever the dialog closes, so the preselected first built-in template is
			// loaded even if the user picked nothing. Example: with 3 built-ins and 2 user
			// templates, index 4 gives userTemplates[4 - 3], which is userTemplates[1].
			dvc.ViewClosing += (ss, ee) =>
			{
				var index = group.Selected;
				SGaugeTemplate template;

				if (index < builtInTemplates.Count)
					template = builtInTemplates[group.Selected];
				else
					template = userTemplates[group.Selected - builtInTemplates.Count];

				LoadTemplate(template);
			};

			var nav = new UINavigationController(dvc);
			PresentViewController(nav, true, null);
		}

		/// <summary>
		/// Makes the template the active one and applies its style to the gauge.
		/// </summary>
		internal void LoadTemplate(SGaugeTemplate template)
		{
			activeTemplateName = template.Name;
			// The name is stored in the app settings before the style is applied.
			AppSettingsManager.Current.GaugeActiveUserTemplateName = activeTemplateName;
			SetStyleFromTemplate(template.Style);
		}

		void promptSaveAsTemplate()
		{
			// double check that they actually want to save
			var confirmSaveAlertController = UIAlertController.Create(null, "Save style as new custom gauge template?", UIAlertControllerStyle.Alert);

			var yesAction = UIAlertAction.Create("Yes", UIAlertActionStyle.Default, _ =>
			{
				// The name comes from local time to the second, written as year-month-day and then
				// hour:minute:second on a 24-hour clock. Two saves in the same second get the same
				// name.
				var templateName = $"User Template {DateTime.Now.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss")}";

				activeTemplateName = templateName;
				AppSettingsManager.Current.GaugeActiveUserTemplateName = templateName;
				SaveActiveStyleAsTemplate(templateName);
			});

			confirmSaveAlertController.AddAction(yesAction);
			confirmSaveAlertController.AddAction(CommonViews.CreateCancelAction());

			PresentViewController(confirmSaveAlertController, true, null);

			confirmSaveAlertController.Dispose();
		}
	}
}
