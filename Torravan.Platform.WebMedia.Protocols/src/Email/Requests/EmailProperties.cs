using System;
using System.Text;
using System.Runtime;
using Torravan.Platform.WebMedia.Protocols;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Email.Requests
{
	/// <summary>
	/// Holds the properties of an e-mail.
	/// </summary>
	public	class EmailProperties : AbstractPrintable
	{
		/// <summary>
		/// (Optional) Specifies the Calling Party Number associated with the caller.
		/// </summary>
		private	string phoneNumber; 

		/// <summary>
		/// (Optional) Specifies the first name of the calling party, if available.
		/// </summary>
		private	string firstName; 

		/// <summary>
		/// (Optional) Specifies the last name of the calling party, if available.
		/// </summary>
		private	string lastName; 

		/// <summary>
		/// (Optional) The e-mail address assigned to the communication customer.
		/// </summary>
		private	string emailAddress; 

		/// <summary>
		/// (Optional) Specifies the from address of the email.
		/// </summary>
		private	string fromAddress; 

		/// <summary>
		/// (Optional) Specifies the start time of the media transaction.
		/// </summary>
		/// <example>12899830</example>
		private	string startTime; 

		/// <summary>
		/// (Optional) Specifies the end time of the media transaction.
		/// </summary>
		/// <example>12899835</example>
		private	string endTime; 

		/// <summary>
		/// (Optional) Specifies the type of media being routed.
		/// </summary>
		/// <example>Phone</example>
		private	string media; 

		/// <summary>
		/// (Optional) Specifies the current time.
		/// </summary>
		private	string now; 

		/// <summary>
		/// (Optional) Specifies the action the routing engine is to take in further processing the routing request.
		/// </summary>
		private	string routeInfo; 

		/// <summary>
		/// (Optional) Specifies the subject of the email.
		/// </summary>
		private	string subject; 

		/// <summary>
		/// (Optional) Specifies the body of the email.
		/// </summary>
		private	string emailBody; 

		/// <summary>
		/// (Optional) Specifies the mailbox of the email.
		/// </summary>
		private	string mailbox;

		/// <summary>
		/// (Optional) The list of attachments.
		/// </summary>
		private	AttachmentCollection attachments;
		
		/// <summary>
		/// (Optional) Specifies the Calling Party Number associated with the caller.
		/// </summary>
		[Obsolete("Will be removed in future version.")]
		public string PhoneNumber
		{
			get
			{
				return phoneNumber;
			}
			set
			{
				phoneNumber = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the first name of the calling party, if available.
		/// </summary>
		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				firstName = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the last name of the calling party, if available.
		/// </summary>
		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				lastName = value;
			}
		}
		
		/// <summary>
		/// (Optional) The e-mail address assigned to the communication customer.
		/// </summary>
		[Obsolete("Will be removed in future version.")]
		public string EmailAddress
		{
			get
			{
				return emailAddress;
			}
			set
			{
				emailAddress = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the from address of the email.
		/// </summary>
		public string FromAddress
		{
			get
			{
				return fromAddress;
			}
			set
			{
				fromAddress = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the start time of the media transaction.
		/// </summary>
		/// <example>12899830</example>
		[Obsolete("Will be removed in future version.")]
		public string StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the end time of the media transaction.
		/// </summary>
		/// <example>12899835</example>
		[Obsolete("Will be removed in future version.")]
		public string EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the type of media being routed.
		/// </summary>
		/// <example>Phone</example>
		[Obsolete("Will be removed in future version.")]
		public string Media
		{
			get
			{
				return media;
			}
			set
			{
				media = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the current time.
		/// </summary>
		[Obsolete("Will be removed in future version.")]
		public string Now
		{
			get
			{
				return now;
			}
			set
			{
				now = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the action the routing engine is to take in further processing the routing request.
		/// </summary>
		[Obsolete("Will be removed in future version.")]
		public string RouteInfo
		{
			get
			{
				return routeInfo;
			}
			set
			{
				routeInfo = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the subject of the email.
		/// </summary>
		public string Subject
		{
			get
			{
				return subject;
			}
			set
			{
				subject = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the body of the email.
		/// </summary>
		public string EmailBody
		{
			get
			{
				return emailBody;
			}
			set
			{
				emailBody = value;
			}
		}
		
		/// <summary>
		/// (Optional) Specifies the mailbox of the email.
		/// </summary>
		public string Mailbox
		{
			get
			{
				return mailbox;
			}
			set
			{
				mailbox = value;
			}
		}
		
		/// <summary>
		/// (Optional) The list of attachments.
		/// </summary>
		public AttachmentCollection AttachmentCollection
		{
			get
			{
				return attachments;
			}
			set
			{
				attachments = value;
			}
		}
		
		public override string ToString()
		{
			return ToString(0);
		}
		
		/// <summary>
		/// Only fields that are not null are printed, each on its own line after a leading newline.
		/// Attachments are printed one indent level deeper than the other fields.
		/// </summary>
		public override string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");
			StringBuilder padding = ToStringHelper.CreateIndentBuffer(ident);
			if (phoneNumber != null)
			{
				// Calls ToString on a string field only to match the pattern used for the other
				// fields; the value is printed unchanged.
				sb.AppendFormat("{0}PhoneNumber={1}\n", padding, phoneNumber.ToString());
			}
			if (firstName != null)
			{
				sb.AppendFormat("{0}FirstName={1}\n", padding, firstName.ToString());
			}
			if (lastName != null)
			{
				sb.AppendFormat("{0}LastName={1}\n", padding, lastName.ToString());
			}
			if (emailAddress != null)
			{
				sb.AppendFormat("{0}EmailAddress={1}\n", padding, emailAddress.ToString());
			}
			if (fromAddress != null)
			{
				sb.AppendFormat("{0}FromAddress={1}\n", padding, fromAddress.ToString());
			}
			if (startTime != null)
			{
				sb.AppendFormat("{0}StartTime={1}\n", padding, startTime.ToString());
			}
			if (endTime != null)
			{
				sb.AppendFormat("{0}EndTime={1}\n", padding, endTime.ToString());
			}
			if (media != null)
			{
				sb.AppendFormat("{0}Media={1}\n", padding, media.ToString());
			}
			if (now != null)
			{
				sb.AppendFormat("{0}Now={1}\n", padding, now.ToString());
			}
			if (routeInfo != null)
			{
				sb.AppendFormat("{0}RouteInfo={1}\n", padding, routeInfo.ToString());
			}
			if (subject != null)
			{
				sb.AppendFormat("{0}Subject={1}\n", padding, subject.ToString());
			}
			if (emailBody != null)
			{
				sb.AppendFormat("{0}EmailBody={1}\n", padding, emailBody.ToString());
			}
			if (mailbox != null)
			{
				sb.AppendFormat("{0}Mailbox={1}\n", padding, mailbox.ToString());
			}
			if (attachments != null)
			{
				// The nested collection is given ident + 1 so its lines are indented below this
				// object's fields.
				sb.AppendFormat("{0}Attachments={1}\n", padding, attachments.ToString(ident + 1));
			}
			return sb.ToString();		
		}
	}
}
