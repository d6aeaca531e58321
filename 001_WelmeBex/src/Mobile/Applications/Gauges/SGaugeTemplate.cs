using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// Provides a means of distributing different styles.
	/// </summary>
	internal class SGaugeTemplate
	{
		#region Fields

		private string templateName;
		private SGaugeStyle style;

		#endregion

		#region Properties

		internal string Name
		{
			get { return this.templateName; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.templateName = value; }
		}

		internal SGaugeStyle Style
		{
			get { return this.style; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.style = value; }
		}

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SGaugeTemplate()
		{
			this.templateName = String.Empty;
		}

		#endregion
	}
}
