/*
 * Translates the service's numeric error-code strings to ErrorCodes values and back, and defines
 * the unmarshalling actions that copy decoded key/value pairs onto RequestCreateWebEmailIn,
 * EmailAttachment, EventCreateWebEmailIn and EventError objects. Each action pairs
 * CheckConditions, which tests the type of the context's current object and of the value, with
 * PerformAction, which casts both without further checks and assigns the value. Most actions set
 * ListParsed and return the same context, so later keys keep filling the same object. The
 * attachments action instead returns a child context holding a new EmailAttachment, which the
 * attachment-field actions then fill.
 */
using System;
using System.IO.Compression;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Events;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Requests;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
    /// <summary>
    /// Two-way mapping between the three-digit code strings carried on the wire and ErrorCodes
    /// members; the code pairs in ToEnum and FromEnum are the same, so a code added to one method
    /// must be added to the other or round trips break.
    /// </summary>
    internal class ErrorCodesEnumConverter
    {
        /// <summary>
        /// Compares the input against each known code with string.Equals, an exact ordinal match,
        /// and returns the first hit; "101" gives InvalidServiceName, while " 101", "0101" or an
        /// integer in text form with other padding match nothing.
        /// </summary>
        public static ErrorCodes? ToEnum(string val)
        {
            // A missing code maps to a missing enum value rather than throwing.
            if (val == null)
                return null;
            // Codes are grouped by hundreds (1xx, 2xx, 5xx, 7xx, 9xx); the order of checks does
            // not matter because every string appears only once.
            if (val.Equals("101"))
                return ErrorCodes.InvalidServiceName;
            if (val.Equals("102"))
                return ErrorCodes.InvalidMethodName;
            if (val.Equals("103"))
                return ErrorCodes.StandardResponseNotFound;
            if (val.Equals("104"))
                return ErrorCodes.StandardResponseNotFoundForCategory;
            if (val.Equals("105"))
                return ErrorCodes.TextNotFound;
            if (val.Equals("106"))
                return ErrorCodes.AddressNotFound;
            if (val.Equals("107"))
                return ErrorCodes.TooManyAddresses;
            if (val.Equals("108"))
                return ErrorCodes.InvalidAddressOrDomain;
            if (val.Equals("109"))
                return ErrorCodes.StandardResponseTimeFrameError;
            if (val.Equals("110"))
                return ErrorCodes.StandardResponseStatusError;
            if (val.Equals("201"))
                return ErrorCodes.MissingParameter;
            if (val.Equals("202"))
                return ErrorCodes.TwoIncopatibleParameters;
            if (val.Equals("203"))
                return ErrorCodes.IncorrectParameterType;
            if (val.Equals("204"))
                return ErrorCodes.IncorrectParameterValue;
            if (val.Equals("205"))
                return ErrorCodes.RenderingError;
            if (val.Equals("206"))
                return ErrorCodes.ParameterValueTooLong;
            if (val.Equals("207"))
                return ErrorCodes.ParameterAndUserdataNotAllowed;
            if (val.Equals("208"))
                return ErrorCodes.AttributeValueTooLong;
            if (val.Equals("209"))
                return ErrorCodes.InvalidMediatypeValue;
            // The 5xx block skips several numbers, so for example "501" or "518" falls through to
            // the null result at the end.
            if (val.Equals("502"))
                return ErrorCodes.Invalid3rdPartyMessageType;
            if (val.Equals("510"))
                return ErrorCodes.ObjectNotFound;
            if (val.Equals("511"))
                return ErrorCodes.InvalidInteractionType;
            if (val.Equals("512"))
                return ErrorCodes.InvalidInteractionSubtype;
            if (val.Equals("513"))
                return ErrorCodes.InvalidInteractionError;
            if (val.Equals("514"))
                return ErrorCodes.InvalidFieldValue;
            if (val.Equals("515"))
                return ErrorCodes.MaxAutoReplyCountReached;
            if (val.Equals("516"))
                return ErrorCodes.ObjectAlreadyExist;
            if (val.Equals("517"))
                return ErrorCodes.FatalError;
            if (val.Equals("520"))
                return ErrorCodes.InvalidObjectId;
            if (val.Equals("521"))
                return ErrorCodes.IncorrectConstraints;
            if (val.Equals("522"))
                return ErrorCodes.InvalidAttributes;
            if (val.Equals("550"))
                return ErrorCodes.ContactIdNotExist;
            if (val.Equals("570"))
                return ErrorCodes.CanNotUpdateAttribute;
            if (val.Equals("590"))
                return ErrorCodes.FromContactIdNotFound;
            if (val.Equals("591"))
                return ErrorCodes.ToContactIdNotFound;
            if (val.Equals("592"))
                return ErrorCodes.MergeIdNotFound;
            if (val.Equals("593"))
                return ErrorCodes.MergeListNotExist;
            if (val.Equals("594"))
                return ErrorCodes.MergeHistoryUnavailable;
            // 7xx codes cover server-side and configuration faults such as the database
            // connection, SMTP authentication, host lookup and timeouts.
            if (val.Equals("701"))
                return ErrorCodes.UnexpectedError;
            if (val.Equals("710"))
                return ErrorCodes.ConnectionToDbFailed;
            if (val.Equals("711"))
                return ErrorCodes.NoEsjConfig;
            if (val.Equals("712"))
                return ErrorCodes.SmtpAuthentificationError;
            if (val.Equals("713"))
                return ErrorCodes.UnknownHost;
            if (val.Equals("714"))
                return ErrorCodes.CantStopProcessing;
            if (val.Equals("715"))
                return ErrorCodes.ConnectionClosed;
            if (val.Equals("716"))
                return ErrorCodes.ServerOverloadedRequestRejected;
            if (val.Equals("717"))
                return ErrorCodes.ConfigError;
            if (val.Equals("718"))
                return ErrorCodes.FieldCodeKeyError;
            if (val.Equals("719"))
                return ErrorCodes.TimeoutError;
            if (val.Equals("730"))
                return ErrorCodes.NoSearchableAttribute;
            if (val.Equals("731"))
                return ErrorCodes.NoCreationAttributeSet;
            if (val.Equals("732"))
                return ErrorCodes.InvalidTenant;
            if (val.Equals("733"))
                return ErrorCodes.NoTenant;
            if (val.Equals("734"))
                return ErrorCodes.MoreThanOneTenant;
            if (val.Equals("735"))
                return ErrorCodes.ContactMergeMultipleLevels;
            if (val.Equals("736"))
                return ErrorCodes.InvalidMediaConfiguration;
            // 9xx codes cover problems with addresses and with the MIME structure of a message.
            if (val.Equals("910"))
                return ErrorCodes.NoValidSenderFound;
            if (val.Equals("911"))
                return ErrorCodes.NoValidRecipientsFound;
            if (val.Equals("912"))
                return ErrorCodes.BadAddress;
            if (val.Equals("913"))
                return ErrorCodes.NoEmbeddedId;
            if (val.Equals("914"))
                return ErrorCodes.NoParentFound;
            if (val.Equals("915"))
                return ErrorCodes.NoReplyTextFound;
            if (val.Equals("916"))
                return ErrorCodes.IdMismachError;
            if (val.Equals("917"))
                return ErrorCodes.NotWellConstructed;
            if (val.Equals("918"))
                return ErrorCodes.MimeMessageOpenError;
            if (val.Equals("919"))
                return ErrorCodes.ManualIncorrectMime;


            // Any unrecognised string ends here, so callers get null both for a null input and for
            // an unknown code and cannot tell the two apart.
            return (ErrorCodes?) null;
        }

        /// <summary>
        /// Reverse of ToEnum: calls Equals on the argument with each ErrorCodes member in turn and
        /// returns the digits of the first match, e.g. a value equal to TimeoutError yields "719".
        /// </summary>
        public static string FromEnum(NullableErrorCodes val)
        {
            // A null argument yields a null string instead of reaching the Equals calls, which
            // would otherwise throw on a null reference.
            if (val == null)
                return null;
            if (val.Equals(ErrorCodes.InvalidServiceName))
                return "101";
            if (val.Equals(ErrorCodes.InvalidMethodName))
                return "102";
            if (val.Equals(ErrorCodes.StandardResponseNotFound))
                return "103";
            if (val.Equals(ErrorCodes.StandardResponseNotFoundForCategory))
                return "104";
            if (val.Equals(ErrorCodes.TextNotFound))
                return "105";
            if (val.Equals(ErrorCodes.AddressNotFound))
                return "106";
            if (val.Equals(ErrorCodes.TooManyAddresses))
                return "107";
            if (val.Equals(ErrorCodes.InvalidAddressOrDomain))
                return "108";
            if (val.Equals(ErrorCodes.StandardResponseTimeFrameError))
                return "109";
            if (val.Equals(ErrorCodes.StandardResponseStatusError))
                return "110";
            if (val.Equals(ErrorCodes.MissingParameter))
                return "201";
            if (val.Equals(ErrorCodes.TwoIncopatibleParameters))
                return "202";
            if (val.Equals(ErrorCodes.IncorrectParameterType))
                return "203";
            if (val.Equals(ErrorCodes.IncorrectParameterValue))
                return "204";
            if (val.Equals(ErrorCodes.RenderingError))
                return "205";
            if (val.Equals(ErrorCodes.ParameterValueTooLong))
                return "206";
            if (val.Equals(ErrorCodes.ParameterAndUserdataNotAllowed))
                return "207";
            if (val.Equals(ErrorCodes.AttributeValueTooLong))
                return "208";
            if (val.Equals(ErrorCodes.InvalidMediatypeValue))
                return "209";
            if (val.Equals(ErrorCodes.Invalid3rdPartyMessageType))
                return "502";
            if (val.Equals(ErrorCodes.ObjectNotFound))
                return "510";
            if (val.Equals(ErrorCodes.InvalidInteractionType))
                return "511";
            if (val.Equals(ErrorCodes.InvalidInteractionSubtype))
                return "512";
            if (val.Equals(ErrorCodes.InvalidInteractionError))
                return "513";
            if (val.Equals(ErrorCodes.InvalidFieldValue))
                return "514";
            if (val.Equals(ErrorCodes.MaxAutoReplyCountReached))
                return "515";
            if (val.Equals(ErrorCodes.ObjectAlreadyExist))
                return "516";
            if (val.Equals(ErrorCodes.FatalError))
                return "517";
            if (val.Equals(ErrorCodes.InvalidObjectId))
                return "520";
            if (val.Equals(ErrorCodes.IncorrectConstraints))
                return "521";
            if (val.Equals(ErrorCodes.InvalidAttributes))
                return "522";
            if (val.Equals(ErrorCodes.ContactIdNotExist))
                return "550";
            if (val.Equals(ErrorCodes.CanNotUpdateAttribute))
                return "570";
            if (val.Equals(ErrorCodes.FromContactIdNotFound))
                return "590";
            if (val.Equals(ErrorCodes.ToContactIdNotFound))
                return "591";
            if (val.Equals(ErrorCodes.MergeIdNotFound))
                return "592";
            if (val.Equals(ErrorCodes.MergeListNotExist))
                return "593";
            if (val.Equals(ErrorCodes.MergeHistoryUnavailable))
                return "594";
            if (val.Equals(ErrorCodes.UnexpectedError))
                return "701";
            if (val.Equals(ErrorCodes.ConnectionToDbFailed))
                return "710";
            if (val.Equals(ErrorCodes.NoEsjConfig))
                return "711";
            if (val.Equals(ErrorCodes.SmtpAuthentificationError))
                return "712";
            if (val.Equals(ErrorCodes.UnknownHost))
                return "713";
            if (val.Equals(ErrorCodes.CantStopProcessing))
                return "714";
            if (val.Equals(ErrorCodes.ConnectionClosed))
                return "715";
            if (val.Equals(ErrorCodes.ServerOverloadedRequestRejected))
                return "716";
            if (val.Equals(ErrorCodes.ConfigError))
                return "717";
            if (val.Equals(ErrorCodes.FieldCodeKeyError))
                return "718";
            if (val.Equals(ErrorCodes.TimeoutError))
                return "719";
            if (val.Equals(ErrorCodes.NoSearchableAttribute))
                return "730";
            if (val.Equals(ErrorCodes.NoCreationAttributeSet))
                return "731";
            if (val.Equals(ErrorCodes.InvalidTenant))
                return "732";
            if (val.Equals(ErrorCodes.NoTenant))
                return "733";
            if (val.Equals(ErrorCodes.MoreThanOneTenant))
                return "734";
            if (val.Equals(ErrorCodes.ContactMergeMultipleLevels))
                return "735";
            if (val.Equals(ErrorCodes.InvalidMediaConfiguration))
                return "736";
            if (val.Equals(ErrorCodes.NoValidSenderFound))
                return "910";
            if (val.Equals(ErrorCodes.NoValidRecipientsFound))
                return "911";
            if (val.Equals(ErrorCodes.BadAddress))
                return "912";
            if (val.Equals(ErrorCodes.NoEmbeddedId))
                return "913";
            if (val.Equals(ErrorCodes.NoParentFound))
                return "914";
            if (val.Equals(ErrorCodes.NoReplyTextFound))
                return "915";
            if (val.Equals(ErrorCodes.IdMismachError))
                return "916";
            if (val.Equals(ErrorCodes.NotWellConstructed))
                return "917";
            if (val.Equals(ErrorCodes.MimeMessageOpenError))
                return "918";
            // ManualIncorrectMime is the last member tested; any value equal to none of the listed
            // members falls through to null below.
            if (val.Equals(ErrorCodes.ManualIncorrectMime))
                return "919";


            //None of enums are matched
            return null;
        }

    }


}


#region Action

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the Subject of the request being unmarshalled.
	/// </summary>
	internal class RequestCreateWebEmailInSubjectAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).Subject = (string)val;
			// Marks the key as handled on the current context; the same context is returned so the
			// next key is applied to the same request object.
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value is accepted, so PerformAction can assign null and clear Subject; any
			// other non-string value makes the action inapplicable, and the PerformAction cast
			// would throw if called anyway.
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the Text of the request; same contract as the Subject action.
	/// </summary>
	internal class RequestCreateWebEmailInTextAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).Text = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the Mailbox of the request.
	/// </summary>
	internal class RequestCreateWebEmailInMailboxAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).Mailbox = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the ParentId of the request; the value is copied as given with no
	/// format check.
	/// </summary>
	internal class RequestCreateWebEmailInParentIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).ParentId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the FromAddress of the request; no address validation happens here.
	/// </summary>
	internal class RequestCreateWebEmailInFromAddressAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).FromAddress = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the FirstName of the request.
	/// </summary>
	internal class RequestCreateWebEmailInFirstNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).FirstName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the LastName of the request.
	/// </summary>
	internal class RequestCreateWebEmailInLastNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).LastName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores a string value as the SubscriberId of the request.
	/// </summary>
	internal class RequestCreateWebEmailInSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).SubscriberId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Assigns a KeyValueCollection as the request's UserData, replacing any collection set by an
	/// earlier key rather than merging into it.
	/// </summary>
	internal class RequestCreateWebEmailInUserDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestCreateWebEmailIn)ctx.CurrentObject).UserData = (KeyValueCollection)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Type check mirrors the cast in PerformAction: only null or a KeyValueCollection
			// passes.
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is KeyValueCollection);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Starts a new attachment entry: the request's list is created on first use, a fresh
	/// EmailAttachment is appended and a child context pointing at it is returned.
	/// </summary>
	internal class RequestCreateWebEmailInAttachmentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Reads the existing list so that a second attachments key adds to it instead of
			// replacing it; two such keys produce a list of two attachments.
			EmailAttachmentList arrayList = ((RequestCreateWebEmailIn)ctx.CurrentObject).Attachments;
			// Lazy creation keeps Attachments null on requests that never carry an attachments
			// key.
			if (arrayList == null)
			{
				arrayList = new EmailAttachmentList();
				((RequestCreateWebEmailIn)ctx.CurrentObject).Attachments = arrayList;
			}
			// The child context makes the new attachment the current object, which is what the
			// EmailAttachment actions below check for; ListParsed is not set here, unlike the
			// plain field actions.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new EmailAttachment();
			// The attachment is added before any of its fields are filled, so it stays in the list
			// even if no field keys follow.
			arrayList.Add((EmailAttachment)childCtx.CurrentObject);
			// Returning the child rather than ctx is what sends the following keys to the
			// attachment instead of the request.
			return childCtx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The value must be null or a KeyValueCollection even though PerformAction never reads
			// it; only its type gates the action.
			return ctx.CurrentObject is RequestCreateWebEmailIn && (val == null || val is KeyValueCollection);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Sets the file name of the attachment that the attachments action put into the child context.
	/// </summary>
	internal class RequestCreateWebEmailInEmailAttachmentFileNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailAttachment)ctx.CurrentObject).FileName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Checks for EmailAttachment rather than the request, so this action applies only
			// inside the child context and never directly on RequestCreateWebEmailIn.
			return ctx.CurrentObject is EmailAttachment && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Sets the content type string of the current attachment as received, without parsing it.
	/// </summary>
	internal class RequestCreateWebEmailInEmailAttachmentContentTypeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailAttachment)ctx.CurrentObject).ContentType = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailAttachment && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Sets the raw bytes of the current attachment; the value must already be a byte array, so
	/// decoding has to happen before this action runs.
	/// </summary>
	internal class RequestCreateWebEmailInEmailAttachmentContentAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailAttachment)ctx.CurrentObject).Content = (byte[])val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailAttachment && (val == null || val is byte[]);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Stores the string identifier carried by the create event as its NewInteractionId.
	/// </summary>
	internal class EventCreateWebEmailInNewInteractionIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventCreateWebEmailIn)ctx.CurrentObject).NewInteractionId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Applies only while an EventCreateWebEmailIn is the current object, so the same key
			// on a request object is not handled here.
			return ctx.CurrentObject is EventCreateWebEmailIn && (val == null || val is string);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Assigns a KeyValueCollection as the UserData of the create event, replacing any earlier
	/// value.
	/// </summary>
	internal class EventCreateWebEmailInUserDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventCreateWebEmailIn)ctx.CurrentObject).UserData = (KeyValueCollection)val;
			ctx.ListParsed = true;
			return ctx;
		}
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventCreateWebEmailIn && (val == null || val is KeyValueCollection);
		}

	}
}
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Fills the FaultCode of an error event by translating the received code string through
	/// ErrorCodesEnumConverter.ToEnum.
	/// </summary>
	internal class EventErrorFaultCodeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventError)ctx.CurrentObject).FaultCode = ErrorCodesEnumConverter.ToEnum((string) val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only the value's type is checked here; whether the string is a known code is not, so
			// unknown codes still pass and end up as a null FaultCode.
			return ctx.CurrentObject is EventError && (val == null || val is string);
		}

	}
}

#endregion
