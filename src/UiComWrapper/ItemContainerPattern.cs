/*
 * Wraps the native UI Automation item container pattern for an AutomationElement. Wrap builds an
 * instance from a native pattern object, or returns null when there is none. FindItemByProperty
 * converts its managed arguments to native ones, wraps the found element, and maps COM errors
 * through the shared converter.
 */
namespace UiComWrapper
{
	using System;
	using System.Runtime.InteropServices;
	using UIAutomationClient;

	public class ItemContainerPattern : BasePattern
	{
		public static readonly AutomationPattern Pattern = ItemContainerPatternIdentifiers.Pattern;

		private IUIAutomationItemContainerPattern _pattern;

		private ItemContainerPattern(AutomationElement el, IUIAutomationItemContainerPattern pattern, bool cached) : base(el, cached)
		{
			_pattern = pattern;
		}

		public AutomationElement FindItemByProperty(AutomationElement startAfter, AutomationProperty property, object value)
		{
			try
			{
				// A null startAfter becomes a native null and a null property becomes id 0. The
				// value is unwrapped before the native call.
				return AutomationElement.Wrap(_pattern.FindItemByProperty(startAfter == null ? null : startAfter.NativeElement, property == null ? 0 : property.Id, UIAComWrapperInternal.Utility.UnwrapObject(value)));
			}
			catch (COMException e)
			{
				Exception e2;
				// Throws the converted exception when the converter supplies one; otherwise
				// rethrows the original with its stack intact.
				if (UIAComWrapperInternal.Utility.ConvertException(e, out e2)) throw e2;
				throw;
			}
		}

		internal static object Wrap(AutomationElement el, object pattern, bool cached)
		{
			if (pattern != null)
			{
				return new ItemContainerPattern(el, (IUIAutomationItemContainerPattern)pattern, cached);
			}
			else
			{
				return null;
			}
		}
	}
}
