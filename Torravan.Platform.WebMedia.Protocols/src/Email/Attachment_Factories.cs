/*
 * Converts an EmailProperties object and its attachments into a KeyValueCollection, and sets up
 * the pieces used to turn such a collection back into an object. Marshal reads each property and
 * adds a key only when the value is not null; each attachment becomes a nested collection built by
 * the Attachment overload. Unmarshalling starts at the resolver, which supplies an empty
 * EmailProperties as the current object. Per-key actions registered in FillActions then fill it
 * in; the property actions below each set one string property. Create is a separate static lookup
 * from a type name to a new instance.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.Email;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;

namespace Torravan.Platform.WebMedia.Protocols.Email{
	/// <summary>
	/// Binding factory that marshals e-mail properties and their attachments.
	/// </summary>
	public  class EmailFactory : AbstractBindingFactory
	{
		/// <summary>
		/// The resolver passed to the base decides which object unmarshalled keys are written into;
		/// here it is always a new EmailProperties.
		/// </summary>
		public EmailFactory() : base(new EmailPropertiesResolver())
		{

		}
		
		/// <summary>
		/// Maps each incoming key to the action that applies its value. The attachment keys Name,
		/// ContentType and Content go into the same actions table as the e-mail keys.
		/// </summary>
		protected override void FillActions()
		{
			actions.Add("PhoneNumber", new EmailPropertiesPhoneNumberAction());
			actions.Add("FirstName", new EmailPropertiesFirstNameAction());
			actions.Add("LastName", new EmailPropertiesLastNameAction());
			actions.Add("EmailAddress", new EmailPropertiesEmailAddressAction());
			actions.Add("FromAddress", new EmailPropertiesFromAddressAction());
			actions.Add("StartTime", new EmailPropertiesStartTimeAction());
			actions.Add("EndTime", new EmailPropertiesEndTimeAction());
			actions.Add("Media", new EmailPropertiesMediaAction());
			actions.Add("Now", new EmailPropertiesNowAction());
			actions.Add("RouteInfo", new EmailPropertiesRouteInfoAction());
			actions.Add("Subject", new EmailPropertiesSubjectAction());
			actions.Add("EmailBody", new EmailPropertiesEmailBodyAction());
			actions.Add("Mailbox", new EmailPropertiesMailboxAction());
			actions.Add("Attachments", new EmailPropertiesAttachmentsAction());
			actions.Add("Name", new EmailPropertiesAttachmentNameAction());
			actions.Add("ContentType", new EmailPropertiesAttachmentContentTypeAction());
			actions.Add("Content", new EmailPropertiesAttachmentContentAction());
		}
		
		/// <summary>
		/// Returns null for any object that is not an EmailProperties, including a lone Attachment;
		/// the typed overloads must be called directly for those.
		/// </summary>
		public override KeyValueCollection Marshal(Object obj)
		{
			if (obj is EmailProperties)
			{
				return Marshal((EmailProperties)obj);
			}
			return null;
		}
		
		/// <summary>
		/// Keys are added in a fixed order and null properties are skipped, so an object with only
		/// Subject="Hi" yields the one-entry collection {Subject: "Hi"}. A null obj throws
		/// NullReferenceException at the first property read.
		/// </summary>
		public KeyValueCollection Marshal(EmailProperties obj)
		{
			// Typing val as object lets every property, string or collection, go through the same
			// null check.
			Object val = null;
			KeyValueCollection kvlist = new KeyValueCollection();
			val = obj.PhoneNumber;
			if (val != null)
			{
				kvlist.Add("PhoneNumber", val);
			}
			val = obj.FirstName;
			if (val != null)
			{
				kvlist.Add("FirstName", val);
			}
			val = obj.LastName;
			if (val != null)
			{
				kvlist.Add("LastName", val);
			}
			val = obj.EmailAddress;
			if (val != null)
			{
				kvlist.Add("EmailAddress", val);
			}
			val = obj.FromAddress;
			if (val != null)
			{
				kvlist.Add("FromAddress", val);
			}
			val = obj.StartTime;
			if (val != null)
			{
				kvlist.Add("StartTime", val);
			}
			val = obj.EndTime;
			if (val != null)
			{
				kvlist.Add("EndTime", val);
			}
			val = obj.Media;
			if (val != null)
			{
				kvlist.Add("Media", val);
			}
			val = obj.Now;
			if (val != null)
			{
				kvlist.Add("Now", val);
			}
			val = obj.RouteInfo;
			if (val != null)
			{
				kvlist.Add("RouteInfo", val);
			}
			val = obj.Subject;
			if (val != null)
			{
				kvlist.Add("Subject", val);
			}
			val = obj.EmailBody;
			if (val != null)
			{
				kvlist.Add("EmailBody", val);
			}
			val = obj.Mailbox;
			if (val != null)
			{
				kvlist.Add("Mailbox", val);
			}
			// A null collection adds nothing, and an empty one adds nothing either, so the two
			// look the same after marshalling.
			val = obj.AttachmentCollection;
			if (val != null)
			{
				foreach (Attachment _object in obj.AttachmentCollection)
				{
                    // Add is called once per attachment, always under the same "Attachments" key,
                    // with the nested collection from Marshal(Attachment) as the value; two
                    // attachments mean two Add calls.
                    kvlist.Add("Attachments", Marshal((Attachment) _object));
				}
			}
			return kvlist;
		}
		
		/// <summary>
		/// Uses the same null-skipping rule as the e-mail overload: an attachment with only
		/// Name="a.txt" becomes {Name: "a.txt"}.
		/// </summary>
		public KeyValueCollection Marshal(Attachment obj)
		{
			Object val = null;
			KeyValueCollection kvlist = new KeyValueCollection();
			val = obj.Name;
			if (val != null)
			{
				kvlist.Add("Name", val);
			}
			val = obj.ContentType;
			if (val != null)
			{
				kvlist.Add("ContentType", val);
			}
			val = obj.Content;
			if (val != null)
			{
				kvlist.Add("Content", val);
			}
			return kvlist;
		}
		
		/// <summary>
		/// Only the key "EmailProperties" creates an object. Any other key returns null, and so
		/// does a null key, because a switch on a null string falls to default.
		/// </summary>
		public static Object Create(string key)
		{
			switch (key)
			{
				case "EmailProperties" :
					return new EmailProperties();
				default :
					return null;
			}
		}
	}
	
	/// <summary>
	/// Helper class that is able to resolve type of an object to unmarshal
	/// </summary>
	public  class EmailPropertiesResolver : IResolver
	{
		/// <summary>
		/// Both arguments are ignored; each call returns a fresh root context whose current object
		/// is a new, empty EmailProperties for the following actions to fill.
		/// </summary>
		public UnmarshalContext Resolve(String key, KeyValueCollection kvlist)
		{
			UnmarshalContext ctx = UnmarshalContext.CreateRootContext();
			
			ctx.CurrentObject = new EmailProperties();
			return ctx;
		}
	}

	/// <summary>
	/// CheckConditions accepts only when the current object is an EmailProperties and val is a
	/// string or null. PerformAction then casts and assigns without checking again, so a non-string
	/// value reaching it would throw InvalidCastException. The context comes back unchanged, so
	/// later keys keep writing into the same object.
	/// </summary>
	internal class EmailPropertiesPhoneNumberAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).PhoneNumber = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			// A null value is accepted and, in PerformAction, clears the property.
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesFirstNameAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).FirstName = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesLastNameAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).LastName = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesEmailAddressAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).EmailAddress = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesFromAddressAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).FromAddress = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesStartTimeAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).StartTime = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesEndTimeAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).EndTime = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	internal class EmailPropertiesMediaAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).Media = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}

	/// <summary>
	/// Now is stored as a plain string like StartTime and EndTime; nothing here parses it or reads
	/// a clock.
	/// </summary>
	internal class EmailPropertiesNowAction : IAction
	{
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
		{
			((EmailProperties)ctx.CurrentObject).Now = (string)val;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailProperties && (val is string || val == null);
		}
	}
}
