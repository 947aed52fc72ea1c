/*
 * COM interop enum for the edge a window is docked to. The numbers must match the type library, so
 * none of them can be reordered.
 */
using System;
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
    // DockPosition Enumeration
    [TypeLibType(4160)]
    [Guid("944DE083-8FB8-45CF-BCB7-C477ACB2F897")]
    public enum DockPosition
    {
        // Fields
        DockPosition_Bottom = 2,
        DockPosition_Fill = 4,
        DockPosition_Left = 1,
        DockPosition_None = 5,
        DockPosition_Right = 3,
        DockPosition_Top = 0
    }

}
