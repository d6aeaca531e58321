using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// A section of rows of one kind.
    /// </summary>
    public class Section<T> : Section where T : Element
    {
        /// <summary>
        /// The section with its header.
        /// </summary>
        public Section(string caption) : base(caption)
        {
        }
    }
}
