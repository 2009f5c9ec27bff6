/*
 * Declares the serializable property groups that requests such as RequestRenderFieldCodes carry:
 * interaction, contact, agent and custom groups, plus a single name-and-value Property. Unlike the
 * messages, each class keeps its values in private fields behind plain get and set accessors. Each
 * class derives from AbstractPrintable and renders itself in ToString(int): a leading newline,
 * then one line per non-null field in declaration order, each prefixed by an indent from
 * ToStringHelper.CreateIndentBuffer. PropertyList fields are rendered by their own ToString one
 * indent level deeper, so nested lists appear beneath their label.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Groups the data for one interaction. Attached data and any further properties are held in
	/// two separate PropertyList fields.
	/// </summary>
	[Serializable]
	public class ContactInteractionProperties : AbstractPrintable
	{
		[XmlSerializable]
		public string Id
		{
			get { return id; }
			set { this.id = value;}
		}
		
		[XmlSerializable]
		public string Subject
		{
			get { return subject; }
			set { this.subject = value;}
		}
		
		[XmlSerializable]
		public NullableDateTime StartDate
		{
			get { return startDate; }
			set { this.startDate = value;}
		}
		
		[XmlSerializable]
		public string TimeZone
		{
			get { return timeZone; }
			set { this.timeZone = value;}
		}
		
		[XmlSerializable]
		public string ToAddress
		{
			get { return toAddress; }
			set { this.toAddress = value;}
		}
		
		[XmlSerializable]
		public string FromAddress
		{
			get { return fromAddress; }
			set { this.fromAddress = value;}
		}
		
		[XmlSerializable]
		public PropertyList AttachedData
		{
			get { return attachedData; }
			set { this.attachedData = value;}
		}
		
		[XmlSerializable]
		public PropertyList OtherProperties
		{
			// OtherProperties is backed by the field otherProperty, and ToString labels it
			// OtherProperty, not OtherProperties.
			get { return otherProperty; }
			set { this.otherProperty = value;}
		}
		
		
		
		private string id;
		private string subject;
		private NullableDateTime startDate;
		private string timeZone;
		private string toAddress;
		private string fromAddress;
		private PropertyList attachedData;
		private PropertyList otherProperty;

		/// <summary>
		/// The parameterless overload prints at indent level 0, the top of a nested dump.
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		public override string ToString(int ident)
		{
			// The text starts with a newline, so when it follows a label on the same line its
			// fields begin on the next line.
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("\n");
			// One indent buffer is built per call and reused for every line at this level.
			System.Text.StringBuilder indentBuffer = 
				Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.CreateIndentBuffer( ident );
			
			// Null fields are skipped entirely, so an object with no fields set renders as just
			// the leading newline.
			if( id != null )
			{
				result.AppendFormat( "{0}Id={1}\n", 
					indentBuffer, 
					id.ToString() );
			}
			if( subject != null )
			{
				result.AppendFormat( "{0}Subject={1}\n", 
					indentBuffer, 
					subject.ToString() );
			}
			if( startDate != null )
			{
				// startDate is printed through its own ToString, so its format is whatever
				// NullableDateTime produces.
				result.AppendFormat( "{0}StartDate={1}\n", 
					indentBuffer, 
					startDate.ToString() );
			}
			if( timeZone != null )
			{
				result.AppendFormat( "{0}TimeZone={1}\n", 
					indentBuffer, 
					timeZone.ToString() );
			}
			if( toAddress != null )
			{
				result.AppendFormat( "{0}ToAddress={1}\n", 
					indentBuffer, 
					toAddress.ToString() );
			}
			if( fromAddress != null )
			{
				result.AppendFormat( "{0}FromAddress={1}\n", 
					indentBuffer, 
					fromAddress.ToString() );
			}
			// Nested lists get ident + 1. With ident 0, their lines carry the level-1 indent while
			// this object's own lines carry the level-0 indent.
			if( attachedData != null )
			{
				result.AppendFormat( "{0}AttachedData={1}\n",
					indentBuffer,
					attachedData.ToString( ident + 1 ) );
			}
			if( otherProperty != null )
			{
				result.AppendFormat( "{0}OtherProperty={1}\n",
					indentBuffer,
					otherProperty.ToString( ident + 1 ) );
			}
			return result.ToString();
		}
	}
}
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// A single pair of strings, Name and Value, each of which may be null.
	/// </summary>
	[Serializable]
	public class Property : AbstractPrintable
	{
		[XmlSerializable]
		public string Name
		{
			get { return name; }
			set { this.name = value;}
		}
		
		[XmlSerializable]
		public string Value
		{
			get { return value1; }
			// The Value property is backed by the field value1.
			set { this.value1 = value;}
		}
		
		
		
		private string name;
		private string value1;

		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Example: Name "a" with Value null yields a newline, then this level's indent, then
		/// "Name=a" and a newline. No Value line appears.
		/// </summary>
		public override string ToString(int ident)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("\n");
			System.Text.StringBuilder indentBuffer = 
				Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.CreateIndentBuffer( ident );
			
			if( name != null )
			{
				result.AppendFormat( "{0}Name={1}\n", 
					indentBuffer, 
					name.ToString() );
			}
			if( value1 != null )
			{
				result.AppendFormat( "{0}Value={1}\n", 
					indentBuffer, 
					value1.ToString() );
			}
			return result.ToString();
		}
	}
}
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Groups a contact's id, names, title, primary email and phone, plus a PropertyList for
	/// anything else.
	/// </summary>
	[Serializable]
	public class ContactProperties : AbstractPrintable
	{
		[XmlSerializable]
		public string Id
		{
			get { return id; }
			set { this.id = value;}
		}
		
		[XmlSerializable]
		public string FirstName
		{
			get { return firstName; }
			set { this.firstName = value;}
		}
		
		[XmlSerializable]
		public string LastName
		{
			get { return lastName; }
			set { this.lastName = value;}
		}
		
		[XmlSerializable]
		public string FullName
		{
			get { return fullName; }
			set { this.fullName = value;}
		}
		
		[XmlSerializable]
		public string Title
		{
			get { return title; }
			set { this.title = value;}
		}
		
		[XmlSerializable]
		public string PrimaryEmailAddress
		{
			get { return primaryEmailAddress; }
			set { this.primaryEmailAddress = value;}
		}
		
		[XmlSerializable]
		public string PrimaryPhoneNumber
		{
			get { return primaryPhoneNumber; }
			set { this.primaryPhoneNumber = value;}
		}
		
		[XmlSerializable]
		public PropertyList OtherProperties
		{
			get { return otherProperty; }
			set { this.otherProperty = value;}
		}
		
		
		
		private string id;
		private string firstName;
		private string lastName;
		private string fullName;
		private string title;
		private string primaryEmailAddress;
		private string primaryPhoneNumber;
		private PropertyList otherProperty;

		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Uses the same layout as ContactInteractionProperties: fields in declaration order, nulls
		/// skipped, and OtherProperty rendered one level deeper.
		/// </summary>
		public override string ToString(int ident)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("\n");
			System.Text.StringBuilder indentBuffer = 
				Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.CreateIndentBuffer( ident );
			
			// Example at ident 0 with only firstName "Ann" and lastName "Lee" set: a newline, then
			// the indent plus "FirstName=Ann", then the indent plus "LastName=Lee", each line
			// ending in a newline.
			if( id != null )
			{
				result.AppendFormat( "{0}Id={1}\n", 
					indentBuffer, 
					id.ToString() );
			}
			if( firstName != null )
			{
				result.AppendFormat( "{0}FirstName={1}\n", 
					indentBuffer, 
					firstName.ToString() );
			}
			if( lastName != null )
			{
				result.AppendFormat( "{0}LastName={1}\n", 
					indentBuffer, 
					lastName.ToString() );
			}
			if( fullName != null )
			{
				result.AppendFormat( "{0}FullName={1}\n", 
					indentBuffer, 
					fullName.ToString() );
			}
			if( title != null )
			{
				result.AppendFormat( "{0}Title={1}\n", 
					indentBuffer, 
					title.ToString() );
			}
			if( primaryEmailAddress != null )
			{
				result.AppendFormat( "{0}PrimaryEmailAddress={1}\n", 
					indentBuffer, 
					primaryEmailAddress.ToString() );
			}
			if( primaryPhoneNumber != null )
			{
				result.AppendFormat( "{0}PrimaryPhoneNumber={1}\n", 
					indentBuffer, 
					primaryPhoneNumber.ToString() );
			}
			if( otherProperty != null )
			{
				result.AppendFormat( "{0}OtherProperty={1}\n",
					indentBuffer,
					otherProperty.ToString( ident + 1 ) );
			}
			return result.ToString();
		}
	}
}
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Unlike ContactProperties this group has no Id field, and it adds a Signature string.
	/// </summary>
	[Serializable]
	public class AgentProperties : AbstractPrintable
	{
		[XmlSerializable]
		public string FirstName
		{
			get { return firstName; }
			set { this.firstName = value;}
		}
		
		[XmlSerializable]
		public string LastName
		{
			get { return lastName; }
			set { this.lastName = value;}
		}
		
		[XmlSerializable]
		public string FullName
		{
			get { return fullName; }
			set { this.fullName = value;}
		}
		
		[XmlSerializable]
		public string Signature
		{
			get { return signature; }
			set { this.signature = value;}
		}
		
		[XmlSerializable]
		public PropertyList OtherProperties
		{
			get { return otherProperty; }
			set { this.otherProperty = value;}
		}
		
		
		
		private string firstName;
		private string lastName;
		private string fullName;
		private string signature;
		private PropertyList otherProperty;

		public override string ToString()
		{
			return ToString(0);
		}

		public override string ToString(int ident)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("\n");
			System.Text.StringBuilder indentBuffer = 
				Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.CreateIndentBuffer( ident );
			
			if( firstName != null )
			{
				result.AppendFormat( "{0}FirstName={1}\n", 
					indentBuffer, 
					firstName.ToString() );
			}
			if( lastName != null )
			{
				result.AppendFormat( "{0}LastName={1}\n", 
					indentBuffer, 
					lastName.ToString() );
			}
			if( fullName != null )
			{
				result.AppendFormat( "{0}FullName={1}\n", 
					indentBuffer, 
					fullName.ToString() );
			}
			if( signature != null )
			{
				result.AppendFormat( "{0}Signature={1}\n", 
					indentBuffer, 
					signature.ToString() );
			}
			// The agent's extra list is indented one level below the agent's own fields.
			if( otherProperty != null )
			{
				result.AppendFormat( "{0}OtherProperty={1}\n",
					indentBuffer,
					otherProperty.ToString( ident + 1 ) );
			}
			return result.ToString();
		}
	}
}
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Holds only a PropertyList, exposed as Properties and stored in the field otherProperty.
	/// </summary>
	[Serializable]
	public class CustomProperties : AbstractPrintable
	{
		[XmlSerializable]
		public PropertyList Properties
		{
			get { return otherProperty; }
			set { this.otherProperty = value;}
		}
		
		
		
		private PropertyList otherProperty;

		public override string ToString()
		{
			return ToString(0);
		}

		public override string ToString(int ident)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append("\n");
			System.Text.StringBuilder indentBuffer = 
				Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.CreateIndentBuffer( ident );
			
			// The list exposed as Properties is printed under the label OtherProperty, one indent
			// level deeper than ident.
			if( otherProperty != null )
			{
				result.AppendFormat( "{0}OtherProperty={1}\n",
					indentBuffer,
					otherProperty.ToString( ident + 1 ) );
			}
			// With no list set, the output is only the leading newline.
			return result.ToString();
		}
	}
}
