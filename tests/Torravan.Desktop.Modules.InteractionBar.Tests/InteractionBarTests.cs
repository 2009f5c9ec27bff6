/*
 * Tests the interaction bar's mapping from an open interaction to the media name its options are
 * read under. Fake is a remoting proxy that can stand in for any interface and answers each
 * property read from a dictionary. This lets an interaction, its enterprise interaction and its id
 * type be nested without the core. Each test builds such interactions and checks the name returned
 * by HelperOptionMediaName.GetMediaType.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Torravan.Desktop.Modules.InteractionBar.Views;
using Torravan.Enterprise.Model.Interaction;
using Xunit;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.InteractionBar.Tests
{
    /// <summary>An interface whose property reads answer from a dictionary, as the core's objects would.</summary>
    class Fake : RealProxy
    {
        /// <summary>
        /// Keys are property names without the get_ prefix.
        /// </summary>
        readonly Dictionary<string, object> values;

        Fake(Type type, Dictionary<string, object> values) : base(type) { this.values = values; }

        /// <summary>
        /// GetTransparentProxy returns an object that passes as T, and every call on it is routed
        /// to Invoke.
        /// </summary>
        public static T Of<T>(Dictionary<string, object> values) { return (T)new Fake(typeof(T), values).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object value;
            // A name with no entry leaves value null, so unknown properties read as null instead
            // of throwing, and other methods are answered the same way by their name.
            values.TryGetValue(call.MethodName.Replace("get_", ""), out value);
            // Returns the value with no out arguments, reusing the call's context.
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }

    public class InteractionBarTests
    {
        static IInteraction Interaction(string type, MediaContentType media, string subMedia)
        {
            // Media type and sub-media type live on the enterprise interaction's id type, two
            // levels below the desktop interaction.
            var idType = Fake.Of<IInteractionType>(new Dictionary<string, object> { { "MediaType", media }, { "SubMediaType", subMedia } });
            var enterprise = Fake.Of<Torravan.Enterprise.Model.Interaction.IInteraction>(new Dictionary<string, object> { { "IdType", idType } });
            return Fake.Of<IInteraction>(new Dictionary<string, object> { { "Type", type }, { "EntrepriseInteractionCurrent", enterprise } });
        }

        // The bar decides from this media name whether a case that shows up takes the selection
        // (the media's auto-focus option), so each open interaction is listed under its media.
        [Fact]
        public void OpenInteractionsAreListedUnderTheirMedia()
        {
            Assert.Equal("voice", HelperOptionMediaName.GetMediaType(Interaction("InteractionVoice", MediaContentType.ContactphoneVoice, "voice")));
            Assert.Equal("im", HelperOptionMediaName.GetMediaType(Interaction("InteractionIM", MediaContentType.ContactimTextImmediate, null)));
            Assert.Equal("email", HelperOptionMediaName.GetMediaType(Interaction("InteractionEmail", MediaContentType.Multimedia, "email")));
            // Both SMS and email are Multimedia, so the sub-media decides between them: smssession
            // gives sms and email gives email.
            Assert.Equal("sms", HelperOptionMediaName.GetMediaType(Interaction("InteractionSMS", MediaContentType.Multimedia, "smssession")));
            // A pull-preview interaction has no enterprise interaction and is still named voice,
            // from its Type alone.
            Assert.Equal("voice", HelperOptionMediaName.GetMediaType(Fake.Of<IInteraction>(new Dictionary<string, object> { { "Type", "InteractionPullPreview" } })));
        }

        [Fact]
        public void AnInteractionWithoutMediaGivesNoName()
        {
            // A null interaction gives the empty string rather than an exception.
            Assert.Equal("", HelperOptionMediaName.GetMediaType(null));
            Assert.Equal("", HelperOptionMediaName.GetMediaType(Fake.Of<IInteraction>(new Dictionary<string, object> { { "Type", "InteractionWorkItem" } })));
            // Unlike the work item, an IM with no enterprise interaction is still named im, from
            // its Type.
            Assert.Equal("im", HelperOptionMediaName.GetMediaType(Fake.Of<IInteraction>(new Dictionary<string, object> { { "Type", "InteractionIM" } })));
        }
    }
}
