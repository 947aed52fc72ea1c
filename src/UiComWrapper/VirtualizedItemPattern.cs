/*
 * Wraps the native UI Automation virtualized item pattern for an AutomationElement. Wrap returns
 * null when no native pattern exists. Realize forwards to the native call and passes COM errors
 * through the shared converter.
 */
namespace UiComWrapper
{
	using System;
	using System.Runtime.InteropServices;
	using UIAutomationClient;

	public class VirtualizedItemPattern : BasePattern
	{
		public static readonly AutomationPattern Pattern = VirtualizedItemPatternIdentifiers.Pattern;

		private IUIAutomationVirtualizedItemPattern _pattern;

		private VirtualizedItemPattern(AutomationElement el, IUIAutomationVirtualizedItemPattern pattern, bool cached) : base(el, cached)
		{
			_pattern = pattern;
		}

		public void Realize()
		{
			try
			{
				_pattern.Realize();
				return;
			}
			catch (COMException e)
			{
				Exception e2;
				// A converted exception replaces the COM one when the converter yields it;
				// otherwise the original is rethrown.
				if (UIAComWrapperInternal.Utility.ConvertException(e, out e2)) throw e2;
				throw;
			}
		}

		internal static object Wrap(AutomationElement el, object pattern, bool cached)
		{
			if (pattern != null)
			{
				return new VirtualizedItemPattern(el, (IUIAutomationVirtualizedItemPattern)pattern, cached);
			}
			else
			{
				return null;
			}
		}
	}
}
