/*
 * Caches "annex" display values that formatters compute from the user properties of agent groups,
 * action codes, business attributes and scripts. Each GenerateAnnexValue overload stores a
 * non-empty value under a key made by joining the formatter's Key, the tenant name and the object
 * name, with the parent added for business attributes. The matching GetAnnexValue overload
 * rebuilds the same key from a formatter and returns the cached value or an empty string. Values
 * therefore have to be generated before they can be read.
 */
using System.Collections;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public class AnnexValuesHelper
    {
        /// <summary>
        /// Shared by every overload. Keys are plain concatenations without separators, so formatter
        /// Key "AG", tenant "T1" and name "Sales" give "AGT1Sales".
        /// </summary>
        static private IDictionary<string, string> annexValues = new Dictionary<string, string>();

        #region AgentGroup
        public static void GenerateAnnexValue(CfgAgentGroup agentGroup, string workingTenantName)
        {
            // A formatter is resolved per call only to compute the value and supply its Key, and
            // is released afterwards.
            IFormattedCfgAgentGroup formattedAgentGroup = ContainerAccessPoint.Container.Resolve<IFormattedCfgAgentGroup>();
            string annexValue = ((IFormattedObject)formattedAgentGroup).GetAnnexValue(agentGroup.GroupInfo.UserProperties);
            // Empty results are not stored, so an earlier value under the same key is kept; a
            // non-empty one overwrites it.
            if (!string.IsNullOrEmpty(annexValue))
            {
                annexValues[((IFormattedObject)formattedAgentGroup).Key + workingTenantName + agentGroup.GroupInfo.Name] = annexValue;
            }
            ((IFormattedObject)formattedAgentGroup).Release();
        }

        internal static string GetAnnexValue(IFormattedCfgAgentGroup formatedAgentGroup, string workingTenantName)
        {
            // Uses the formatter's Name in place of the group name, so a lookup only hits when the
            // two match.
            string key = ((IFormattedObject)formatedAgentGroup).Key + workingTenantName + formatedAgentGroup.Name;
            if (annexValues.ContainsKey(key))
            {
                return annexValues[key];
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region ActionCode
        public static void GenerateAnnexValue(CfgActionCode actionCode, string workingTenantName)
        {
            IFormattedCfgActionCode formattedActionCode = ContainerAccessPoint.Container.Resolve<IFormattedCfgActionCode>();
            string annexValue = formattedActionCode.GetAnnexValue(actionCode.UserProperties);
            if (!string.IsNullOrEmpty(annexValue))
            {
                // Same key scheme as agent groups: formatter Key, tenant, then action-code name.
                annexValues[formattedActionCode.Key + workingTenantName + actionCode.Name] = annexValue;
            }
            formattedActionCode.Release();
        }

        internal static string GetAnnexValue(IFormattedCfgActionCode formatedActionCode, string workingTenantName)
        {
            // Built from the formatter's Key and Name exactly as stored by the matching
            // GenerateAnnexValue.
            string key = formatedActionCode.Key + workingTenantName + formatedActionCode.Name;
            if (annexValues.ContainsKey(key))
            {
                return annexValues[key];
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region BusinessAttribute
        /// <summary>
        /// The caller supplies the formatter and the user properties, and this overload does not
        /// release the formatter.
        /// </summary>
        public static void GenerateAnnexValue(IFormattedCfgBusinessAttribute formatedBusinessAttribute, Torravan.Platform.Commons.Collections.KeyValueCollection userProperties, string workingTenantName)
        {
            string annexValue = formatedBusinessAttribute.GetAnnexValue(userProperties);
            if (!string.IsNullOrEmpty(annexValue))
            {
                // The Parent is included so attributes with the same name under different parents
                // do not share an entry.
                annexValues[formatedBusinessAttribute.Key + workingTenantName + formatedBusinessAttribute.Parent + formatedBusinessAttribute.Name] = annexValue;
            }           
        }

        internal static string GetAnnexValue(IFormattedCfgBusinessAttribute formatedBusinessAttribute, string workingTenantName)
        {
            string key = formatedBusinessAttribute.Key + workingTenantName + formatedBusinessAttribute.Parent + formatedBusinessAttribute.Name;
            if (annexValues.ContainsKey(key))
            {
                return annexValues[key];
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region Script
        public static void GenerateAnnexValue(CfgScript script, string workingTenantName)
        {
            // Scripts are formatted with an interaction-queue formatter, so the stored key starts
            // with that formatter's Key.
            IFormattedCfgInteractionQueue formattedInteractionQueue = ContainerAccessPoint.Container.Resolve<IFormattedCfgInteractionQueue>();
            string annexValue = formattedInteractionQueue.GetAnnexValue(script.UserProperties);
            if (!string.IsNullOrEmpty(annexValue))
            {
                annexValues[formattedInteractionQueue.Key + workingTenantName + script.Name] = annexValue;
            }
            formattedInteractionQueue.Release();
        }

        /// <summary>
        /// Pairs with the script overload above: it looks up the key made from the formatter's Key,
        /// the tenant and the formatter's Name.
        /// </summary>
        internal static string GetAnnexValue(IFormattedCfgInteractionQueue formatedInteractionQueue, string workingTenantName)
        {
            string key = formatedInteractionQueue.Key + workingTenantName + formatedInteractionQueue.Name;
            if (annexValues.ContainsKey(key))
            {
                return annexValues[key];
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
