/*
 * Carries the result of a population step as routed event data; the Data sequence is fixed at
 * construction and read-only to handlers.
 */
using System.Collections;
using System.Windows;

namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
    public class PopulatedEventArgs : RoutedEventArgs
    {
        public IEnumerable Data { get; private set; }

        public PopulatedEventArgs(IEnumerable data)
        {
            Data = data;
        }

        public PopulatedEventArgs(IEnumerable data, RoutedEvent routedEvent) : base(routedEvent)
        {
            Data = data;
        }
    }
}
