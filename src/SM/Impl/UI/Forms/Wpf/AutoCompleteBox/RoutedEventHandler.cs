/*
 * Generic handler for a routed event raised before a property changes, passing the old and new
 * values.
 */
namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
    public delegate void RoutedPropertyChangingEventHandler<T>(object sender, RoutedPropertyChangingEventArgs<T> e);
}
