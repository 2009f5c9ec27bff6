/*
 * Gives the AgentDescription event structure its protocol name and routes its parameterless
 * ToString through the class's two-flag overload.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    public abstract partial class AgentDescription : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "AgentDescription";

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Passing true for both flags makes the default text form identical to calling
            // ToString(true, true) directly.
            return ToString(true, true);
        }
    }
}
