/*
 * Bit flags for modifier keys that can be combined, for example Ctrl | Shift = 6.
 */
using System;

namespace SM
{
    [Flags]
    public enum KeyModifier
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8
    }
}
