using System.Linq;
using System.Collections.Generic;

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
