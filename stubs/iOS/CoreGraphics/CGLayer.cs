// Stand-in of iOS's CoreGraphics.CGLayer (host): an offscreen layer to draw into once and reuse.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// An offscreen layer with its own context.
	/// </summary>
	public class CGLayer : IDisposable
	{
		CGLayer(CGSize size)
		{
			Size = size;
			Context = new CGContext();
		}

		/// <summary>
		/// A layer of the given size, for drawing into the context.
		/// </summary>
		public static CGLayer Create(CGContext context, CGSize size)
		{
			return new CGLayer(size);
		}

		/// <summary>
		/// The layer's size.
		/// </summary>
		public CGSize Size { get; private set; }

		/// <summary>
		/// The context that draws into the layer.
		/// </summary>
		public CGContext Context { get; private set; }

		/// <summary>
		/// Releases the layer.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
