using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Serialization;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Reason attached to a request such as stopping processing; concrete instances come from the
    /// Create methods.
    /// </summary>
    [Serializable]
    public abstract class ReasonInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "ReasonInfo";

        //--- Fields
        /// <summary>
        /// ReasonSystemName: 
        /// </summary>
        public abstract string ReasonSystemName { get; set; }


        /// <summary>
        /// ReasonDescription: 
        /// </summary>
        public abstract string ReasonDescription { get; set; }


        /// <summary>
        /// Reason: (OBSOLETE)
        /// Obsolete. Must be always 0. Will be removed in future version.
        /// </summary>
        [Obsolete("Obsolete. Must be always 0. Will be removed in future version.")]
        public abstract int Reason { get; set; }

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

        internal ReasonInfo() {}

        /// <summary>
        /// Creates an instance of ReasonInfo.
        /// </summary>
        public static ReasonInfo Create()
        {
            return new ReasonInfoData();
        }

        /// <summary>
        /// Creates an instance of ReasonInfo.
        /// </summary>
        /// <param name="reasonSystemName"> ReasonSystemName. </param>
        /// <param name="reasonDescription"> ReasonDescription. </param>
        /// <param name="reason"> Reason. </param>
        [Obsolete("Contains obsolete parameters.")]
        public static ReasonInfo Create(string reasonSystemName, string reasonDescription, int reason)
        {
            return new ReasonInfoData(reasonSystemName, reasonDescription, reason);
        }

        /// <summary>
        /// Creates an instance of ReasonInfo.
        /// </summary>
        /// <param name="reasonSystemName"> ReasonSystemName. </param>
        /// <param name="reasonDescription"> ReasonDescription. </param>
        public static ReasonInfo Create(string reasonSystemName, string reasonDescription)
        {
            return new ReasonInfoData(reasonSystemName, reasonDescription);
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
            // Default text form hides and truncates values, in line with ToString(true, true).
            return ToString(true, true);
        }
    }
}
