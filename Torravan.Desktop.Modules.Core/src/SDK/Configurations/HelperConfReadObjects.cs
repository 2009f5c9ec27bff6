/*
 * Static helpers read configuration-object XML as raw elements without building typed objects.
 * Every element lookup qualifies the requested name with the namespace of the element or document
 * root it starts from, so callers pass bare local names. Null input returns early, with an empty
 * string for property reads and null for element and sequence lookups. The two name mappers turn
 * an object type into the XML element name used for its full or brief form, and give null for
 * types they do not list.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    //used for static members for reading objects, doesn't create typed objects
    public static class HelperConfReadObjects
    {
        /// <summary>
        /// Reads the value attribute of a child element in the parent's namespace. A null element,
        /// a missing child or a missing attribute all give an empty string, never null.
        /// </summary>
        public static string GetProperty(XElement element, string property)
        {
            // The null check must come first because the next step reads the element's name and
            // would throw on null.
            if (element == null)
                return "";

            // With a parent named "{ns}CfgPerson", passing "name" finds the child "{ns}name"; a
            // child with no namespace, or a different one, is not matched.
            XNamespace ns = element.Name.Namespace;
            // Element returns only the first matching child, so if several children share the
            // name, the later ones are ignored.
            XElement elt = element.Element(ns + property);
            if (elt != null)
            {
                // Only the attribute called "value" is read; the child's text content is ignored,
                // so an element holding only text gives an empty string.
                XAttribute att = elt.Attribute("value");
                if (att != null)
                    return att.Value;
            }
            // Because missing data also gives an empty string, callers cannot tell a missing
            // property from one whose value is an empty string.
            return "";
        }

        /// <summary>
        /// Child lookups inherit the parent's XML namespace, because configuration XML qualifies
        /// every element name. A null element gives null.
        /// </summary>
        public static XElement GetChild(XElement element, string name)
        {
            if (element == null)
                return null;

            XNamespace ns = element.Name.Namespace;
            // Null also comes back when no child matches, so a null result does not tell a null
            // parent from a missing child.
            return element.Element(ns + name);
        }

        /// <summary>
        /// Returns null rather than an empty sequence for a null element, so callers must check
        /// before enumerating.
        /// </summary>
        public static IEnumerable<XElement> GetChildren(XElement element, string name)
        {
            if (element == null)
                return null;

            XNamespace ns = element.Name.Namespace;
            // Only direct children are returned, and the sequence is empty rather than null when
            // none match. Elements is evaluated lazily, so the tree is read only when the caller
            // enumerates.
            return element.Elements(ns + name);
        }

        /// <summary>
        /// Uses the root's namespace for the search, or no namespace when the document has no root.
        /// A null document gives null.
        /// </summary>
        public static IEnumerable<XElement> GetDescendants(XDocument document, string name)
        {
            if (document == null)
                return null;

            // An empty document has no root, so the search falls back to names without a
            // namespace.
            XNamespace ns = XNamespace.None;
            // Only the root's namespace is used, so descendants in any other namespace are not
            // found, even when their local name matches.
            if (document.Root != null) ns = document.Root.Name.Namespace;
            // Descendants searches every level below the document, not just the root's direct
            // children, and is also read lazily.
            return document.Descendants(ns + name);
        }

        /// <summary>
        /// Maps object types to their XML element names. Unlisted types give null.
        /// </summary>
        public static string GetName(CfgObjectType type)
        {
            // Every listed case swaps the "CFG" prefix for "Cfg" and keeps the rest of the enum
            // name unchanged, for example CFGDNGroup becomes "CfgDNGroup" and CFGIVRPort becomes
            // "CfgIVRPort".
            switch (type)
            {
                case CfgObjectType.CFGSwitch:
                    return "CfgSwitch";

                case CfgObjectType.CFGDN:
                    return "CfgDN";

                case CfgObjectType.CFGPerson:
                    return "CfgPerson";
                    
                case CfgObjectType.CFGPlace:
                    return "CfgPlace";
                    
                case CfgObjectType.CFGAgentGroup:
                    return "CfgAgentGroup";
                    
                case CfgObjectType.CFGPlaceGroup:
                    return "CfgPlaceGroup";
                    
                case CfgObjectType.CFGTenant:
                    return "CfgTenant";
                    
                case CfgObjectType.CFGService:
                    return "CfgService";
                    
                case CfgObjectType.CFGApplication:
                    return "CfgApplication";
                    
                case CfgObjectType.CFGHost:
                    return "CfgHost";
                    
                case CfgObjectType.CFGPhysicalSwitch:
                    return "CfgPhysicalSwitch";
                    
                case CfgObjectType.CFGScript:
                    return "CfgScript";
                    
                case CfgObjectType.CFGSkill:
                    return "CfgSkill";
                    
                // This case returns the action-code element name.
                case CfgObjectType.CFGActionCode:
                    return "CfgActionCode";
                    
                case CfgObjectType.CFGAgentLogin:
                    return "CfgAgentLogin";
                    
                case CfgObjectType.CFGTransaction:
                    return "CfgTransaction";
                    
                case CfgObjectType.CFGDNGroup:
                    return "CfgDNGroup";
                    
                case CfgObjectType.CFGStatDay:
                    return "CfgStatDay";
                    
                case CfgObjectType.CFGStatTable:
                    return "CfgStatTable";
                    
                case CfgObjectType.CFGAppPrototype:
                    return "CfgAppPrototype";
                    
                case CfgObjectType.CFGAccessGroup:
                    return "CfgAccessGroup";
                    
                case CfgObjectType.CFGFolder:
                    return "CfgFolder";
                    
                case CfgObjectType.CFGField:
                    return "CfgField";
                    
                case CfgObjectType.CFGFormat:
                    return "CfgFormat";
                    
                case CfgObjectType.CFGTableAccess:
                    return "CfgTableAccess";
                    
                case CfgObjectType.CFGCallingList:
                    return "CfgCallingList";
                    
                case CfgObjectType.CFGCampaign:
                    return "CfgCampaign";
                    
                case CfgObjectType.CFGTreatment:
                    return "CfgTreatment";
                    
                case CfgObjectType.CFGFilter:
                    return "CfgFilter";
                    
                case CfgObjectType.CFGTimeZone:
                    return "CfgTimeZone";
                    
                case CfgObjectType.CFGVoicePrompt:
                    return "CfgVoicePrompt";
                    
                case CfgObjectType.CFGIVRPort:
                    return "CfgIVRPort";
                    
                case CfgObjectType.CFGIVR:
                    return "CfgIVR";
                    
                case CfgObjectType.CFGAlarmCondition:
                    return "CfgAlarmCondition";
                    
                case CfgObjectType.CFGEnumerator:
                    return "CfgEnumerator";
                    
                case CfgObjectType.CFGEnumeratorValue:
                    return "CfgEnumeratorValue";
                    
                case CfgObjectType.CFGObjectiveTable:
                    return "CfgObjectiveTable";
                    
                case CfgObjectType.CFGCampaignGroup:
                    return "CfgCampaignGroup";
                    
                case CfgObjectType.CFGGVPReseller:
                    return "CfgGVPReseller";
                    
                case CfgObjectType.CFGGVPCustomer:
                    return "CfgGVPCustomer";
                    
                case CfgObjectType.CFGGVPIVRProfile:
                    return "CfgGVPIVRProfile";
                    
                case CfgObjectType.CFGScheduledTask:
                    return "CfgScheduledTask";
                    
                case CfgObjectType.CFGRole:
                    return "CfgRole";
                    
                case CfgObjectType.CFGPersonLastLogin:
                    return "CfgPersonLastLogin";

            }
            // Any type without a case reaches this line, so callers must check for null before
            // building an element name from the result.
            return null;
        }

        /// <summary>
        /// Only three types have brief-form names; all others give null. The agent-group type maps
        /// to the access-group brief name.
        /// </summary>
        public static string GetBriefInfoName(CfgObjectType type)
        {
            switch (type)
            {
                // For person and tenant the brief name is the full element name with "Brief"
                // appended, for example "CfgPerson" becomes "CfgPersonBrief".
                case CfgObjectType.CFGPerson:
                    return "CfgPersonBrief";

                case CfgObjectType.CFGTenant:
                    return "CfgTenantBrief";

                case CfgObjectType.CFGAgentGroup:
                    return "CfgAccessGroupBrief";
            }
            // Every type other than these three, including types that GetName does map, gives null
            // here.
            return null;
        }
    }
}
