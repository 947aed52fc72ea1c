/*
 * COM interop enum for how much of an automation element is fetched. The values must match the
 * type library.
 */
using System;
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
    // AutomationElementMode
    [Guid("944DE083-8FB8-45CF-BCB7-C477ACB2F897")]
    [TypeLibType(4160)]
    public enum AutomationElementMode
    {
        AutomationElementMode_Full = 1,
        AutomationElementMode_None = 0
    }
}
