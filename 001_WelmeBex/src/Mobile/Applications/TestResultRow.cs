using System;
using System.Linq;
using WelmeBex.OBD2;
using Foundation;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Test result row.
	/// 
	///          ---- Knock sensor noise level ---
	/// Status: fail                  115 \/_(mV) 
	///  Min: 120                      Value: 110
	///	 Max: 350                       Pass: 350
	///          --------------------------------
	/// </summary>
	[Register ("TestResultRow")]	
	public class TestResultRow : UITableViewCell
	{
		/// <summary>
		/// The fixed height matches the cell layout; the table should use this value for these
		/// rows.
		/// </summary>
		public const float RowHeight = 115f;

		UILabel minLabelLabelOutlet;
		UILabel valueLabelLabelOutlet;
		UILabel maxLabelLabelOutlet;
		UILabel unitsLabelLabelOutlet;
		UILabel minLabelOutlet;
		UILabel valueLabelOutlet;
		UILabel maxLabelOutlet;
		UILabel unitsLabelOutlet;
		UIImageView resultImageOutlet;
		UILabel nameLabelOutlet;
		
		/// <summary>
		/// 'Min:' label
		/// </summary>
		[Outlet]
		UILabel minLabelLabel { set { minLabelLabelOutlet = value; } }
		
		/// <summary>
		/// 'Value:' label.
		/// </summary>
		[Outlet]
		UILabel valueLabelLabel { set { valueLabelLabelOutlet = value; } }
		
		/// <summary>
		/// 'Max:' label
		/// </summary>
		[Outlet]
		UILabel maxLabelLabel { set { maxLabelLabelOutlet = value; } }
		
		/// <summary>
		/// The 'units' label
		/// </summary>
		[Outlet]
		UILabel unitsLabelLabel { set { unitsLabelLabelOutlet = value; } }
		
		/// <summary>
		/// The minimum value label.
		/// </summary>
		[Outlet]
		UILabel minLabel { set { minLabelOutlet = value; } }
		
		/// <summary>
		/// The value label.
		/// </summary>
		[Outlet]
		UILabel valueLabel { set { valueLabelOutlet = value; } }
		
		/// <summary>
		/// The maximum value label.
		/// </summary>
		[Outlet]
		UILabel maxLabel { set { maxLabelOutlet = value; } }
		
		/// <summary>
		/// The units label
		/// </summary>
		[Outlet]
		UILabel unitsLabel { set { unitsLabelOutlet = value; } }
		
		/// <summary>
		/// The result image.
		/// </summary>
		[Outlet]
		UIImageView resultImage { set { resultImageOutlet = value; } }
		
		/// <summary>
		/// The name label.
		/// </summary>		
		[Outlet]
		UILabel nameLabel { set { nameLabelOutlet = value; } }
		
		#region Constructors

		public TestResultRow ()
		{
		}

		// Called when created from unmanaged code
		public TestResultRow (IntPtr handle) : 
			base (handle)
		{
		}
		
		#region Dispose
		
		private void ReleaseDesignerOutlets()
		{
		}
		
		#endregion
		#endregion
	}
}
