namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
	/// <summary>
	/// Represents the method that will handle the Populating event.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The event data.</param>
	public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);
}
