using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Reads the parameters of a query from the vehicle through the scan tool and shows one row per parameter: its
	/// value with its units, or why it has none (e.g. the vehicle does not answer). Done closes it.
	/// </summary>
	public class PidQueryingViewController : BaseDialogViewController
	{
		#region Private fields

		private readonly PerformanceQuery query;
		private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
		private bool started;

		#endregion

		#region Initialization

		/// <summary>
		/// The screen of the query; it reads as it first appears.
		/// </summary>
		public PidQueryingViewController(PerformanceQuery query)
		{
			this.query = query;
			this.Root = new RootElement(query.Name)
			{
				new Section("Values") { query.Pids.Select(pid => (Element)new StyledStringElement(pid.Name, "Reading...", UITableViewCellStyle.Value1)) }
			};
		}

		#endregion

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			NavigationItem.SetLeftBarButtonItem(new UIBarButtonItem(DynamicText.Done, UIBarButtonItemStyle.Done, (sender, e) =>
			{
				this.cancellation.Cancel();
				DismissViewController(true, null);
			}), false);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
			if (this.started)
				return;
			this.started = true;
			Task.Run(() => this.read(this.cancellation.Token));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Reads each parameter in turn after the query's delay, then again for each repeat, and shows each value
		/// as it comes.
		/// </summary>
		private void read(CancellationToken token)
		{
			if (token.WaitHandle.WaitOne(this.query.DelayMilliseconds))
				return;
			for (int round = 0; round <= this.query.Repeats; round++)
			{
				if (round > 0 && token.WaitHandle.WaitOne(this.query.IntervalMilliseconds))
					return;
				for (int i = 0; i < this.query.Pids.Count && !token.IsCancellationRequested; i++)
				{
					PID pid = this.query.Pids[i];
					string value;
					try
					{
						value = pid.Format(pid.Decode(ScanTool.Instance.ReadPid(pid)));
					}
					catch (Exception ex) when (ex is ScanToolException || ex is FormatException || ex is ArithmeticException)
					{
						value = ex.Message;
					}
					StyledStringElement row = (StyledStringElement)this.Root[0][i];
					InvokeOnMainThread(() =>
					{
						row.Value = value;
						this.Root.Reload(row, UITableViewRowAnimation.None);
					});
				}
			}
		}

		#endregion
	}
}
