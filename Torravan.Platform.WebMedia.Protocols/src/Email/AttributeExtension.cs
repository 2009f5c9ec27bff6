/*
 * Unmarshalling actions that fill EmailProperties and Attachment objects from keyed values. Each
 * action pairs CheckConditions with PerformAction. CheckConditions tests that the context's
 * current object has the expected type and that the value is a string (or, for attachments, a
 * key-value collection) or null. PerformAction then stores the value and returns the context to
 * continue with. The property actions return the same context they received. The attachments
 * action returns a new child context whose current object is a fresh Attachment, so the attachment
 * field actions that follow apply to it.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
	internal class EmailPropertiesRouteInfoAction : IAction
	{
		/// <summary>
		/// The casts here hold only when CheckConditions returned true for the same arguments; a
		/// null value passes that check and clears RouteInfo.
		/// </summary>
		public UnmarshalContext PerformAction (string key, object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).RouteInfo = (string)val;
			return ctx;
		}

		public bool CheckConditions (string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesSubjectAction : IAction
	{
		public UnmarshalContext PerformAction (string key, object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).Subject = (string)val;
			return ctx;
		}

		public bool CheckConditions (string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesEmailBodyAction : IAction
	{
		public UnmarshalContext PerformAction (string key, object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).EmailBody = (string)val;
			return ctx;
		}

		public bool CheckConditions (string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesMailboxAction : IAction
	{
		public UnmarshalContext PerformAction (string key, object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).Mailbox = (string)val;
			return ctx;
		}

		public bool CheckConditions (string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesAttachmentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			AttachmentCollection attachs = ((EmailProperties)ctx.CurrentObject).AttachmentCollection;
            // The collection is created on first use and stored back, so later attachments append
            // to the same collection.
            if (attachs == null) {
                attachs = new AttachmentCollection();
                ((EmailProperties) ctx.CurrentObject).AttachmentCollection = attachs;
            }
			// Every call adds one new Attachment, even when val is null; the returned child
			// context makes the name, content type and content actions target that Attachment
			// rather than the EmailProperties.
			UnmarshalContext nctx = ctx.CreateChildContext();
			nctx.CurrentObject = new Attachment();
			attachs.Add((Attachment)nctx.CurrentObject);
			return nctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Attachments arrive as a KeyValueCollection rather than a string; PerformAction never
			// reads val itself.
			return ctx.CurrentObject is EmailProperties && (val is KeyValueCollection || val == null);
		}
	}

    internal class EmailPropertiesAttachmentNameAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Attachment)ctx.CurrentObject).Name = (string)val;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Passes only inside the child context that the attachments action created, where the
            // current object is an Attachment.
            return ctx.CurrentObject is Attachment && (val is string || val == null);
        }
    }

    internal class EmailPropertiesAttachmentContentTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Attachment)ctx.CurrentObject).ContentType = (string)val;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Attachment && (val is string || val == null);
        }
    }

    internal class EmailPropertiesAttachmentContentAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Attachment)ctx.CurrentObject).Content = (string)val;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Attachment && (val is string || val == null);
        }
    }
}
