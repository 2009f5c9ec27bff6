using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Reason attached to a request such as stopping processing; concrete instances come from the
    /// Create methods.
    /// </summary>
    public abstract partial class ReasonInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "ReasonInfo";

        /// <summary>
        /// Creates an instance of ReasonInfo.
        /// </summary>
        /// <param name="reasonSystemName"> ReasonSystemName. </param>
        /// <param name="reasonDescription"> ReasonDescription. </param>
        public static ReasonInfo Create(string reasonSystemName, string reasonDescription)
        {
            return new ReasonInfoData(reasonSystemName, reasonDescription);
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
