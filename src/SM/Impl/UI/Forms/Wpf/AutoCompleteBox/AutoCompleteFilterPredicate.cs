namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
	/// <summary>
	/// Represents the method that determines if an item should be filtered based
	/// on the current search text.  true to keep the item in the filtered list,
	/// otherwise false.
	/// </summary>
	/// <typeparam name="T">The type of item to filter.</typeparam>
	/// <param name="search">The current search text.</param>
	/// <param name="item">The item to compare to search.</param>
	/// <returns>Whether the item is a valid match against the search text.</returns>
	public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);

	
}
