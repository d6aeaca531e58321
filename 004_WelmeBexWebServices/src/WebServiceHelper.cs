using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Preserve = WelmeBex.PreserveAttribute;

namespace WelmeBex.WebServices
{
	public static class WebServiceHelper
	{
		/// <summary>
		/// NoInlining keeps this method a separate call that the linker and stack traces can see.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SerializeToXml(Object data, Stream stream)
		{
			new XmlSerializer(data.GetType()).Serialize(stream, data);
		}
	}
}
