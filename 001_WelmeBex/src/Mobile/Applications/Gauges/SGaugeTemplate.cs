/*
 * Pairs a display name with a gauge style, and builds the lists of built-in templates for radial
 * and digital gauges from their style enums. Each built-in template takes its name from the enum
 * member's Description attribute and its style from a factory that constructs the style for that
 * member. Each read of either property builds a new list with new style objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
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

		#region Built-in templates

		/// <summary>
		/// A template per built-in radial style, named as the style.
		/// </summary>
		internal static IList<SGaugeTemplate> BuiltInRadialGaugeTemplates
		{
			get { return builtInTemplates<SGaugeRadialBuiltInStyle>(style => new SGaugeRadialStyle(style)); }
		}

		/// <summary>
		/// A template per built-in digital style, named as the style.
		/// </summary>
		internal static IList<SGaugeTemplate> BuiltInDigitalGaugeTemplates
		{
			get { return builtInTemplates<SGaugeDigitalBuiltInStyle>(style => new SGaugeDigitalStyle(style)); }
		}

		private static IList<SGaugeTemplate> builtInTemplates<TStyle>(Func<TStyle, SGaugeStyle> createStyle) where TStyle : struct, Enum
		{
			// Produces one template per enum value, in the order Enum.GetValues returns them.
			// Every member needs a DescriptionAttribute: without one, GetCustomAttribute returns
			// null and reading Description throws.
			return Enum.GetValues<TStyle>().Select(style => new SGaugeTemplate
			{
				Name = typeof(TStyle).GetField(style.ToString()).GetCustomAttribute<DescriptionAttribute>().Description,
				Style = createStyle(style),
			}).ToList();
		}

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SGaugeTemplate()
		{
			// A new template starts with an empty name and no style until Style is set.
			this.templateName = String.Empty;
		}

		#endregion
	}
}
