using System;

/* Contains what seem to be tiny C# extension methods. Convenience, mind as well use
 * that they are intended for. */
namespace SM {

public static class StringUtilExtensions
{
	public static string OfItems(this int count, string itemName, string format = "{0}")
	{
		var postFix = count == 1 ? String.Empty :
			itemName.EndsWith("s") ? "es" : "s"; // trivial of course
		return String.Format("{0} {1}{2}", String.Format(format, count), itemName, postFix);
	}
}

} // namespace SM
