/*
 * Holds the package and command-set identifiers: the package attribute uses the string form, and
 * the menu command uses the parsed Guid.
 */
using System;

namespace BrideDex.Bridge.VisualStudio
{
    public static class GuidList
    {
        public const string GuidBridgeStudioPkgString = "39e724af-1c45-444c-8413-49f8aeb5b035";
        public const string GuidBridgeStudioCmdSetString = "888ce7e9-3661-4671-a207-6b64bedabb61";

        public static readonly Guid GuidBridgeStudioCmdSet = new Guid(GuidBridgeStudioCmdSetString);
    }
}
