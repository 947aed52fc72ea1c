/*
 * Routed event data for the start of a population step: it holds a parameter string fixed at
 * construction, and a Cancel flag that handlers may set.
 */
using System.Windows;

namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
    public class PopulatingEventArgs : RoutedEventArgs
    {
        public string Parameter { get; private set; }

        public bool Cancel { get; set; }

        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        public PopulatingEventArgs(string parameter, RoutedEvent routedEvent) : base(routedEvent)
        {
            Parameter = parameter;
        }
    }
}
