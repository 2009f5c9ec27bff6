/*
 * Gives the ActorInfo structure its protocol name and a default text form taken from the class's
 * two-flag ToString overload.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    public abstract partial class ActorInfo : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "ActorInfo";

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Both flags are passed as true, so ToString() and ToString(true, true) always return
            // identical text.
            return ToString(true, true);
        }
    }
}
