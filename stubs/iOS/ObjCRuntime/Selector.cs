// Stand-in of iOS's ObjCRuntime.Selector (host): the name of an Objective-C method.
namespace ObjCRuntime
{
	/// <summary>
	/// The name of a method, such as an edit-menu action.
	/// </summary>
	public class Selector
	{
		/// <summary>
		/// The selector of the named method.
		/// </summary>
		public Selector(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The method's name.
		/// </summary>
		public string Name { get; private set; }
	}
}
