using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Describes the workbin an interaction is in; owner fields beyond the type id are optional.
    /// </summary>
    [Serializable]
    public abstract class WorkbinInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "WorkbinInfo";

        //--- Fields
 
        public abstract string WorkbinTypeId { get; set; }
 
        public abstract string WorkbinAgentId { get; set; }
 
        public abstract string WorkbinGroupId { get; set; }
 
        public abstract string WorkbinPlaceId { get; set; }
 
        public abstract string WorkbinPlaceGroupId { get; set; }
 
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

        internal WorkbinInfo() {}

        /// <summary>
        /// Creates an instance of WorkbinInfo.
        /// </summary>
        public static WorkbinInfo Create()
        {
            return new WorkbinInfoData();
        }

        /// <summary>
        /// Creates an instance of WorkbinInfo.
        /// </summary>
 
        /// <param name="workbinTypeId"> WorkbinTypeId. </param>
 
        /// <param name="workbinAgentId"> WorkbinAgentId. </param>
 
        /// <param name="workbinGroupId"> WorkbinGroupId. </param>
 
        /// <param name="workbinPlaceId"> WorkbinPlaceId. </param>
 
        /// <param name="workbinPlaceGroupId"> WorkbinPlaceGroupId. </param>
        public static WorkbinInfo Create(string workbinTypeId, string workbinAgentId, string workbinGroupId, string workbinPlaceId, string workbinPlaceGroupId)
        {
            return new WorkbinInfoData(workbinTypeId, workbinAgentId, workbinGroupId, workbinPlaceId, workbinPlaceGroupId);
        }

        /// <summary>
        /// Creates an instance of WorkbinInfo.
        /// </summary>
 
        /// <param name="workbinTypeId"> WorkbinTypeId. </param>
        public static WorkbinInfo Create(string workbinTypeId)
        {
            return new WorkbinInfoData(workbinTypeId);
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
