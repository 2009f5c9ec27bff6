/*
 * Maps enum literal names to Cfg-prefixed names and back. The five listed names swap between the
 * CFGS and Cfg prefixes, and every other name swaps between CFG and Cfg, so CFGSAddress and
 * CfgAddress convert into each other.
 */
using System;

namespace Torravan.Platform.Configuration.Protocols.Utilities
{
    partial class CfgUtilities
    {
        internal static String EnumLiteralToName(String name)
        {
            switch (name)
            {
                case "CFGSAgentInfo":
                case "CFGSAddress":
                case "CFGSPhones":
                case "CFGSOSInfo":
                case "CFGSOwnerID":
                    {
                        return name.Replace("CFGS", "Cfg");
                    }
                default:
                    {
                        // String.Replace rewrites every occurrence, not only a leading prefix, and
                        // a name without CFG is returned unchanged.
                        return name.Replace("CFG", "Cfg");
                    }
            }
        }

        internal static String NameToEnumLiteral(String name)
        {
            switch (name)
            {
                case "CfgAgentInfo":
                case "CfgAddress":
                case "CfgPhones":
                case "CfgOSInfo":
                case "CfgOwnerID":
                    {
                        return name.Replace("Cfg", "CFGS");
                    }
                default:
                    {
                        return name.Replace("Cfg", "CFG");
                    }
            }
        }
    }
}
