/*
 * Category table screen that inherits all behaviour from the loading dialog controller.
 */
namespace WelmeBex.Mobile.Applications
{
	public class IAPCategoryTableView : LoadingIAPDialogViewController
	{
	}
}
