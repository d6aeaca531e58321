using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

#if __UNIFIED__
using Foundation;
using UIKit;
using MonoTouch.Dialog;
#else
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.Dialog;
#endif

using WelmeBex.OBD2;
using WelmeBex.Utilities.VehicleReporting;

namespace WelmeBex.Mobile.Applications
{
	public class SupportedPIDsViewer : BaseDialogViewController
	{
		#region UIViewController

		/// <summary>
		/// Reads the PIDs the connected vehicle's ECUs support (off the main thread) and shows them.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			Root = new RootElement("Supported PIDs") { new Section { new StyledStringElement("Reading the vehicle...") } };
			Task.Run(() =>
			{
				List<EcuSupportedItemsViewModel> supportedSaePids = EcuSupportedItemsViewModel.ReadSupportedSaePids();
				InvokeOnMainThread(() => CreateRoot(supportedSaePids));
			});
		}

		#endregion

		#region Private Methods

		void CreateRoot(List<EcuSupportedItemsViewModel> supportedSaePids)
		{
			var rootElement = new RootElement("Supported PIDs");
			var groups = supportedSaePids
				.Select(s => new
					{
						Title = s.Title,
						Elements = s.EcuSupportedItems
							.Select(e => new
								{
									Title = e.Title,
									Items = e
										.Items
										.Select(i => new
										    {
												Title = i.IsSupported ? i.Command.CommandString : "None",
												Description = i.IsSupported ? i.Name : i.DisplayableMessage
											})
								})
					});

			foreach (var group1 in groups)
			{
				var group1Section = new Section
				{
				   new RootElement(group1.Title)
				   {
					   group1.Elements.Select(g => 
					    new Section
					    {
							new RootElement(g.Title)
							{
								new Section
								{
									g.Items.Select(i => new StyledStringElement (i.Title, i.Description))
								}
							}
						})
					}
			    };

				rootElement.Add(group1Section);
			}

			Root = rootElement;
		}

		#endregion
	}
}
