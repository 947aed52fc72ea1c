/*
 * Delegate that converts a raw property value into a more usable form.
 */
namespace UIAComWrapperInternal
{
	internal delegate object PropertyConverter(object valueAsObject);
}
