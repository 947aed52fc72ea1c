/*
 * Delegate that builds a wrapper around a raw pattern object for an element, using cached or
 * current values.
 */
namespace UIAComWrapperInternal
{
	internal delegate object PatternWrapper(UiComWrapper.AutomationElement el, object pattern, bool cached);
}
