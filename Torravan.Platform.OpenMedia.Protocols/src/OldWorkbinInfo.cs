using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Same shape as WorkbinInfo but with Old-prefixed fields, used for a workbin an interaction
    /// was in before.
    /// </summary>
    [Serializable]
    public abstract class OldWorkbinInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "OldWorkbinInfo";

        //--- Fields
 
        public abstract string OldWorkbinTypeId { get; set; }
 
        public abstract string OldWorkbinAgentId { get; set; }
 
        public abstract string OldWorkbinGroupId { get; set; }
 
        public abstract string OldWorkbinPlaceId { get; set; }
 
        public abstract string OldWorkbinPlaceGroupId { get; set; }
 
        //----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the values of the indexer
        /// </summary>
        public abstract object this[string name] { get; set; }
 
        /// <summary>
        /// Determines is the value of indexer defined
        /// </summary>
        public abstract bool Contains(string name);
        /// <summary>
        /// Published fields
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        //----------------------------------------------------------------------------

        internal OldWorkbinInfo() {}

        /// <summary>
        /// Creates an instance of OldWorkbinInfo.
        /// </summary>
        public static OldWorkbinInfo Create()
        {
            return new OldWorkbinInfoData();
        }

        /// <summary>
        /// Creates an instance of OldWorkbinInfo.
        /// </summary>
 
        /// <param name="oldWorkbinTypeId"> OldWorkbinTypeId. </param>
 
        /// <param name="oldWorkbinAgentId"> OldWorkbinAgentId. </param>
 
        /// <param name="oldWorkbinGroupId"> OldWorkbinGroupId. </param>
 
        /// <param name="oldWorkbinPlaceId"> OldWorkbinPlaceId. </param>
 
        /// <param name="oldWorkbinPlaceGroupId"> OldWorkbinPlaceGroupId. </param>
        public static OldWorkbinInfo Create(string oldWorkbinTypeId, string oldWorkbinAgentId, string oldWorkbinGroupId, string oldWorkbinPlaceId, string oldWorkbinPlaceGroupId)
        {
            // There is no overload with only the type id, unlike WorkbinInfo.
            return new OldWorkbinInfoData(oldWorkbinTypeId, oldWorkbinAgentId, oldWorkbinGroupId, oldWorkbinPlaceId, oldWorkbinPlaceGroupId);
        }
        /// <summary>Protocol message name</summary>
        public string Name
        {
            get { return MessageName; }
        }
        
        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Default text form hides and truncates values.
            return ToString(true, true);
        }
    }
}
