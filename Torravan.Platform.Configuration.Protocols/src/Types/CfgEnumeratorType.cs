/*
 * Enumerator kinds 1 to 9 between none at 0 and Max 10; the GVP kinds take 5 to 9 as master and
 * custom lists, defaults and an alias.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgEnumeratorType
    {
        CFGENTNoEnumeratorType = 0,
        CFGENTInteractionOperationalAttribute = 1,
        CFGENTRole = 2,
        CFGENTContactAttribute = 3,
        CFGENTCustom = 4,
        CFGENTGVPMasterList = 5,
        CFGENTGVPCustomList = 6,
        CFGENTGVPMasterDefault = 7,
        CFGENTGVPCustomDefault = 8,
        CFGENTGVPAlias = 9,
        CFGENTMaxEnumeratorType = 10
    };
}
