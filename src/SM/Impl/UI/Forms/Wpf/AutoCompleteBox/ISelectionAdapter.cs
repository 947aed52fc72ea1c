using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
	/// <summary>
	/// Interface for AutoCompleteBox's SelectionAdapter.
	/// </summary>
	public interface ISelectionAdapter
	{
		/// <summary>
		/// Gets or sets the selected item of the SelectionAdapter.
		/// </summary>
		object SelectedItem { get; set; }

      /// <summary>
      /// Gets or sets the ItemsSource for the SelectionAdapter.
      /// </summary>
      IEnumerable ItemsSource { get; set; }

		/// <summary>
		/// Event raised when the current selection has changed.
		/// </summary>
		event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Occurs when a selection is made through interaction.
		/// </summary>
		event RoutedEventHandler Commit;

		/// <summary>
		/// Occurs when the selection is cancelled through interaction.
		/// </summary>
		event RoutedEventHandler Cancel;

		/// <summary>
		/// Give the SelectionAdapter the opportunity to handle a KeyDown event.
		/// </summary>
		/// <param name="e">The key event data.</param>
		void HandleKeyDown(KeyEventArgs e);

		/// <summary>
		/// Gets the an automation peer.
		/// </summary>
		/// <returns>The automation peer.</returns>
		AutomationPeer CreateAutomationPeer();
	}
}
