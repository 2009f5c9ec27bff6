using System;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.PreviewInteraction
{
    /// <summary>
    /// The supplementary type that implements the binary serializing of PreviewInteractionUserData.
    /// </summary>
    public class PreviewInteractionFactory : AbstractBindingFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref=" PreviewInteractionFactory " /> class.
        /// </summary>
        public PreviewInteractionFactory() : base(new PreviewInteractionResolver())
        {
        }

        /// <summary>
        /// Several keys ("dn", "destinationDn", "status", "userData") are registered more than
        /// once, once for each parent type that owns them. Each action's CheckConditions tests the
        /// type of ctx.CurrentObject, so that test is what tells these entries apart. A new entry
        /// for a shared key must do the same type test, or it could capture values meant for
        /// another parent.
        /// </summary>
        protected override void FillActions()
        {
            // The keys here must match the strings the Marshal overloads write exactly, including
            // case. Otherwise a collection produced by this factory will not unmarshal back into
            // the same object graph.
            actions.Add("message", new PreviewInteractionUserDatamessageAction());
            actions.Add("header", new PreviewInteractionUserDataPreviewInteractionMessageheaderAction());
            actions.Add("protocolName", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionHeaderprotocolNameAction());
            actions.Add("protocolVersion", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionHeaderprotocolVersionAction());
            actions.Add("body", new PreviewInteractionUserDataPreviewInteractionMessagebodyAction());
            actions.Add("error", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyerrorAction());
            actions.Add("errorCode", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrorerrorCodeAction());
            actions.Add("reason", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrorreasonAction());
            actions.Add("dn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrordnAction());
            actions.Add("previewInteractionRequest", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionRequestAction());
            actions.Add("dn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestdnAction());
            actions.Add("destinationDn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestdestinationDnAction());
            actions.Add("userData", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestuserDataAction());
            actions.Add("previewInteractionResponse", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionResponseAction());
            actions.Add("dn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsednAction());
            actions.Add("destinationDn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsedestinationDnAction());
            actions.Add("status", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsestatusAction());
            actions.Add("previewInteractionAcknowledge", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionAcknowledgeAction());
            actions.Add("dn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgednAction());
            actions.Add("destinationDn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgedestinationDnAction());
            actions.Add("status", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgestatusAction());
            actions.Add("previewInteractionCancel", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionCancelAction());
            actions.Add("userData", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceluserDataAction());
            actions.Add("dn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceldnAction());
            actions.Add("destinationDn", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceldestinationDnAction());
            actions.Add("status", new PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCancelstatusAction());
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionUserData"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionUserData"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public override KeyValueCollection Marshal(object obj)
        {
            // Any object that is not a PreviewInteractionUserData, including null, gives null
            // rather than an empty collection. Callers of this overload must handle a null result.
            if (obj is PreviewInteractionUserData)
            {
                return Marshal((PreviewInteractionUserData)obj);
            }
            return null;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionUserData"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionUserData"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionUserData obj)
        {
            // obj must not be null because its property is read directly. A message that is null
            // is left out, so a user data with no message marshals to an empty collection.
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.PreviewInteractionMessage;
            if (m != null)
            {
                result.Add("message", this.Marshal(obj.PreviewInteractionMessage));
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionMessage"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionMessage"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionMessage obj)
        {
            // Header and body are written only when set. A message with neither gives an empty
            // collection, and unmarshalling it leaves both properties unset.
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.PreviewInteractionHeader;
            if (m != null)
            {
                result.Add("header", this.Marshal(obj.PreviewInteractionHeader));
            }
            m = obj.PreviewInteractionBody;
            if (m != null)
            {
                result.Add("body", this.Marshal(obj.PreviewInteractionBody));
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionHeader"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionHeader"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionHeader obj)
        {
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.ProtocolName;
            if (m != null)
            {
                result.Add("protocolName", m);
            }
            m = obj.ProtocolVersion;
            if (m != null)
            {
                result.Add("protocolVersion", m);
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionBody"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionBody"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionBody obj)
        {
            // Each of the five body parts is written only when set. Nothing here limits a body to
            // one part, so several keys can appear together, in this fixed order.
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.PreviewInteractionError;
            if (m != null)
            {
                result.Add("error", this.Marshal(obj.PreviewInteractionError));
            }
            m = obj.PreviewInteractionRequest;
            if (m != null)
            {
                result.Add("previewInteractionRequest", this.Marshal(obj.PreviewInteractionRequest));
            }
            m = obj.PreviewInteractionResponse;
            if (m != null)
            {
                result.Add("previewInteractionResponse", this.Marshal(obj.PreviewInteractionResponse));
            }
            m = obj.PreviewInteractionAcknowledge;
            if (m != null)
            {
                result.Add("previewInteractionAcknowledge", this.Marshal(obj.PreviewInteractionAcknowledge));
            }
            m = obj.PreviewInteractionCancel;
            if (m != null)
            {
                result.Add("previewInteractionCancel", this.Marshal(obj.PreviewInteractionCancel));
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionError"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionError"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionError obj)
        {
            // All three error fields are optional. A null field produces no key, so on the way
            // back in the property stays at its default rather than being set to null.
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.ErrorCode;
            if (m != null)
            {
                result.Add("errorCode", m);
            }
            m = obj.Reason;
            if (m != null)
            {
                result.Add("reason", m);
            }
            m = obj.Dn;
            if (m != null)
            {
                result.Add("dn", m);
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionRequest"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionRequest"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionRequest obj)
        {
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.Dn;
            if (m != null)
            {
                result.Add("dn", m);
            }
            m = obj.DestinationDn;
            if (m != null)
            {
                result.Add("destinationDn", m);
            }
            // The user data collection is added as the same reference, not a copy. Later changes
            // to obj.UserData are therefore visible in the marshalled result.
            m = obj.UserData;
            if (m != null)
            {
                result.Add("userData", m);
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionResponse"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionResponse"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionResponse obj)
        {
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.Dn;
            if (m != null)
            {
                result.Add("dn", m);
            }
            m = obj.DestinationDn;
            if (m != null)
            {
                result.Add("destinationDn", m);
            }
            // The status goes out as its text form. A null status, or any Status value other than
            // Accepted or Rejected, makes FromEnum return null, and the "status" key is then
            // omitted.
            m = StatusEnumConverter.FromEnum(obj.Status);
            if (m != null)
            {
                result.Add("status", m);
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionAcknowledge"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionAcknowledge"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionAcknowledge obj)
        {
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            m = obj.Dn;
            if (m != null)
            {
                result.Add("dn", m);
            }
            m = obj.DestinationDn;
            if (m != null)
            {
                result.Add("destinationDn", m);
            }
            // Same status rule as the response: only Accepted and Rejected produce a "status" key.
            // Any other value, or none, leaves it out.
            m = StatusEnumConverter.FromEnum(obj.Status);
            if (m != null)
            {
                result.Add("status", m);
            }
            return result;
        }

        /// <summary>
        /// Marshals an instance of the <see cref="PreviewInteractionCancel"/> class to a <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="obj">Instance of the <see cref="PreviewInteractionCancel"/> class.</param>
        /// <returns>Not null <see cref="KeyValueCollection"/> instance.</returns>
        public KeyValueCollection Marshal(PreviewInteractionCancel obj)
        {
            object m = null;
            KeyValueCollection result = new KeyValueCollection();
            // For a cancel, userData is written before dn, unlike the request, where it comes
            // last.
            m = obj.UserData;
            if (m != null)
            {
                result.Add("userData", m);
            }
            m = obj.Dn;
            if (m != null)
            {
                result.Add("dn", m);
            }
            m = obj.DestinationDn;
            if (m != null)
            {
                result.Add("destinationDn", m);
            }
            // Same status rule as the response and acknowledgement: only the two known values are
            // written.
            m = StatusEnumConverter.FromEnum(obj.Status);
            if (m != null)
            {
                result.Add("status", m);
            }
            return result;
        }
    }

    /// <summary>
    /// Wraps a Status so that "no status" can be represented as a null reference.
    /// </summary>
    public class NullableStatus : NullableEnum
    {
        public NullableStatus() { }
        public NullableStatus(Status v) : base(v) { }
        /// <summary>
        /// n must not be null because n.val is read directly. Callers such as FromEnum check for
        /// null before casting.
        /// </summary>
        static public explicit operator Status(NullableStatus n)
        {
            return (Status)n.val;
        }
        /// <summary>
        /// This lets a plain Status be returned or assigned wherever a NullableStatus is expected.
        /// ToEnum relies on it.
        /// </summary>
        static public implicit operator NullableStatus(Status val)
        {
            return new NullableStatus(val);
        }
    }

    /// <summary>
    /// Maps Status to the wire strings "accepted" and "rejected" and back. Both directions must
    /// stay in step when a value is added.
    /// </summary>
    public class StatusEnumConverter
    {
        /* Convert from string to Status */
        public static NullableStatus ToEnum(string val)
        {
            // val must not be null because Equals is called on it. The match is ordinal and
            // case-sensitive, so "Accepted" or " accepted" gives null.
            if (val.Equals("accepted")) return Status.Accepted;
            if (val.Equals("rejected")) return Status.Rejected;
            // Unknown text gives null, meaning no status, rather than an exception.
            return null;
        }
        public static string FromEnum(NullableStatus val)
        {
            // A null input stays null, so an absent status passes straight through.
            if (val == null) return null;
            if (((Status)val).Equals(Status.Accepted)) return "accepted";
            if (((Status)val).Equals(Status.Rejected)) return "rejected";
            // A Status value with no text form gives null. Marshal then drops the key instead of
            // writing something the reader could not parse back.
            return null;
        }
    }

    /// <summary>
    ///  The supplementary type that preforms the unmarshalal context creation for "PreviewInteractionUserData.message"
    /// </summary>
    class PreviewInteractionUserDatamessageAction : IAction
    {
        /// <summary>
        ///  Performs the unmarshalal context creation for "PreviewInteractionUserData.message"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> A new context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {

            // The child context receives every key of the nested "message" collection. Returning
            // it, rather than ctx, is what makes those keys act on the new message.
            UnmarshalContext newctx = ctx.CreateChildContext();
            PreviewInteractionMessage newobj = new PreviewInteractionMessage();
            newctx.CurrentObject = newobj;
            ((PreviewInteractionUserData)ctx.CurrentObject).PreviewInteractionMessage = newobj;
            return newctx;
        }
        /// <summary>
        ///  Preforms a check if an unmarshaling context creation is appropriate for ""PreviewInteractionUserData.message"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns>  True if the unmarshalal context creation is appropriate </returns>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // A null value is accepted too. It still creates an empty message, so an explicit null
            // and an empty collection unmarshal the same way.
            return ctx.CurrentObject is PreviewInteractionUserData && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }
    /// <summary>
    ///  The supplementary type that preforms the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.header"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessageheaderAction : IAction
    {
        /// <summary>
        ///  Performs the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.header"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> A new context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {

            // Opens a child context for the nested header collection. Its protocolName and
            // protocolVersion entries are then matched against a PreviewInteractionHeader.
            UnmarshalContext newctx = ctx.CreateChildContext();
            PreviewInteractionHeader newobj = new PreviewInteractionHeader();
            newctx.CurrentObject = newobj;
            ((PreviewInteractionMessage)ctx.CurrentObject).PreviewInteractionHeader = newobj;
            return newctx;
        }
        /// <summary>
        ///  Preforms a check if an unmarshaling context creation is appropriate for ""PreviewInteractionUserData.PreviewInteractionMessage.header"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns>  True if the unmarshalal context creation is appropriate </returns>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // This fires only while the current object is a message, which is what separates
            // "header" here from any other use of the key.
            return ctx.CurrentObject is PreviewInteractionMessage && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolName"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionHeaderprotocolNameAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolName"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionHeader)ctx.CurrentObject).ProtocolName = (string)val;
            // Leaf writes set ListParsed on the current context, which container actions never do.
            // Callers that test this flag will see it only after a primitive value has been
            // stored.
            ctx.ListParsed = true;

            // Returns the same context, so the following sibling keys keep writing into this
            // header.
            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolName"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // A null value passes this check and sets ProtocolName to null.
            return ctx.CurrentObject is PreviewInteractionHeader && (val is string || val == null);

        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolVersion"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionHeaderprotocolVersionAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolVersion"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionHeader)ctx.CurrentObject).ProtocolVersion = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionHeader.protocolVersion"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            return ctx.CurrentObject is PreviewInteractionHeader && (val is string || val == null);

        }
    }
    /// <summary>
    ///  The supplementary type that preforms the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.body"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagebodyAction : IAction
    {
        /// <summary>
        ///  Performs the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.body"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> A new context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {

            // Opens a child context for the nested body. Its part keys are then matched against a
            // PreviewInteractionBody.
            UnmarshalContext newctx = ctx.CreateChildContext();
            PreviewInteractionBody newobj = new PreviewInteractionBody();
            newctx.CurrentObject = newobj;
            ((PreviewInteractionMessage)ctx.CurrentObject).PreviewInteractionBody = newobj;
            return newctx;
        }
        /// <summary>
        ///  Preforms a check if an unmarshaling context creation is appropriate for ""PreviewInteractionUserData.PreviewInteractionMessage.body"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns>  True if the unmarshalal context creation is appropriate </returns>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // Requires a message as the current object, as the "header" action does.
            return ctx.CurrentObject is PreviewInteractionMessage && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }
    /// <summary>
    ///  The supplementary type that preforms the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.error"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyerrorAction : IAction
    {
        /// <summary>
        ///  Performs the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.error"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> A new context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {

            // The new error becomes the current object, so the errorCode, reason and dn that
            // follow land on it.
            UnmarshalContext newctx = ctx.CreateChildContext();
            PreviewInteractionError newobj = new PreviewInteractionError();
            newctx.CurrentObject = newobj;
            ((PreviewInteractionBody)ctx.CurrentObject).PreviewInteractionError = newobj;
            return newctx;
        }
        /// <summary>
        ///  Preforms a check if an unmarshaling context creation is appropriate for ""PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.error"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns>  True if the unmarshalal context creation is appropriate </returns>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // "error" is taken only under a body, and only with a collection or null as its value.
            return ctx.CurrentObject is PreviewInteractionBody && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.errorCode"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrorerrorCodeAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.errorCode"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionError)ctx.CurrentObject).ErrorCode = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.errorCode"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // The type test on PreviewInteractionError is what routes an error's "dn" here rather
            // than to the request, response, acknowledge or cancel actions registered under the
            // same key.
            return ctx.CurrentObject is PreviewInteractionError && (val is string || val == null);

        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.reason"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrorreasonAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.reason"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionError)ctx.CurrentObject).Reason = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.reason"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            return ctx.CurrentObject is PreviewInteractionError && (val is string || val == null);

        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.dn"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionErrordnAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.dn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionError)ctx.CurrentObject).Dn = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.PreviewInteractionError.dn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // The same key "dn" is handled for other parents. This action applies only while an
            // error is current.
            return ctx.CurrentObject is PreviewInteractionError && (val is string || val == null);

        }
    }
    /// <summary>
    ///  The supplementary type that preforms the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionRequestAction : IAction
    {
        /// <summary>
        ///  Performs the unmarshalal context creation for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> A new context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {

            // The new request becomes the current object, so its dn, destinationDn and userData
            // keys are matched against request actions.
            UnmarshalContext newctx = ctx.CreateChildContext();
            PreviewInteractionRequest newobj = new PreviewInteractionRequest();
            newctx.CurrentObject = newobj;
            ((PreviewInteractionBody)ctx.CurrentObject).PreviewInteractionRequest = newobj;
            return newctx;
        }
        /// <summary>
        ///  Preforms a check if an unmarshaling context creation is appropriate for ""PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns>  True if the unmarshalal context creation is appropriate </returns>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            return ctx.CurrentObject is PreviewInteractionBody && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.dn"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestdnAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.dn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionRequest)ctx.CurrentObject).Dn = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.dn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // This applies only while a request is current, which keeps it apart from the other
            // "dn" entries.
            return ctx.CurrentObject is PreviewInteractionRequest && (val is string || val == null);

        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.destinationDn"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestdestinationDnAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.destinationDn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionRequest)ctx.CurrentObject).DestinationDn = (string)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.destinationDn"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // This applies only while a request is current, which keeps it apart from the other
            // "destinationDn" entries.
            return ctx.CurrentObject is PreviewInteractionRequest && (val is string || val == null);

        }
    }
    /// <summary>
    /// The supplementary type that preforms the write primitive for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.userData"
    /// </summary>
    class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionRequestuserDataAction : IAction
    {
        /// <summary>
        /// The supplementary type implements writes the "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.userData"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> The current context</returns>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {


            ((PreviewInteractionRequest)ctx.CurrentObject).UserData = (KeyValueCollection)val;
            ctx.ListParsed = true;

            return ctx;
        }
        /// <summary>
        /// Preforms a check if a write primitive is appropriate for "PreviewInteractionUserData.PreviewInteractionMessage.PreviewInteractionBody.previewInteractionRequest.PreviewInteractionRequest.userData"
        /// </summary>
        /// <param name="key">The collection key</param>
        /// <param name="val">The key argument</param>
        /// <param name="ctx">The current object's context </param>
        /// <returns> True if the write primitive is appropriate </returns> 
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {

            // Because this action claims any collection under a request's "userData", that
            // collection is kept as raw user data rather than opening a child context.
            return ctx.CurrentObject is PreviewInteractionRequest && (val is KeyValueCollection || val == null);

        }
    }
}
