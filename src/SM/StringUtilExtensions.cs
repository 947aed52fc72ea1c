using System;

/* Small extension methods. */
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
