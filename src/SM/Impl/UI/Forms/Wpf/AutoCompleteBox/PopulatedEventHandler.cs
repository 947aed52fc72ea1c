using System.Windows;

namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
	/// <summary>
	/// Represents the method that will handle the Populated event.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The event data.</param>
	public delegate void PopulatedEventHandler(object sender, PopulatedEventArgs e);

	
}
