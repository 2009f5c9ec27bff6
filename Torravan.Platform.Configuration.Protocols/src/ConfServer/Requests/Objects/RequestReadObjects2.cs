using System;

using System.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
	/// <summary>
	/// The request to read configuration objects from the database.
	/// </summary>
	[Serializable]
	public abstract class RequestReadObjects2 : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "RequestReadObjects2";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 83;

		/// <summary>
		/// Returned by the Endpoint property. This class never assigns it, so it stays null unless
		/// a subclass sets it.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Returned by ProtocolId. This class never assigns it, so it stays zero unless a subclass
		/// sets it.
		/// </summary>
		protected int protId;
		#region Properties
		
		public abstract int ReferenceId { get; set; }
		
		/// <summary>
		/// A numeric type code selecting which kind of object to read. No range is enforced in this
		/// class.
		/// </summary>
		public abstract int ObjectType { get; set; }
		
		/// <summary>
		/// A filter expression applied to the objects of ObjectType. It is passed on as text and
		/// not parsed here.
		/// </summary>
		public abstract string XPathExpression { get; set; }

		public abstract object this[string name] { get; set; }
		#endregion
	
		#region AbstractReadonlyProperties
		
		public abstract bool Contains(string name);
		#endregion
	
		/// <summary>
		/// Returns the string that represents the message with/without attribute values.
		/// </summary>
		/// <param name="hide">The flag that indicates whether encrypted or sensitive values should be hidden.</param>
		/// <param name="truncate">The flag that indicates whether long values should be truncated.</param>
		/// <returns>String representation of the message.</returns>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Read from the factory's static field when each instance is constructed, so every message
		/// shares that description.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;


		#region Constructors
		/// <summary>
		/// Internal, so only this assembly can supply concrete subclasses.
		/// </summary>
		internal RequestReadObjects2()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestReadObjects2 Create()
		{
			return new RequestReadObjects2Data();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="objectType"></param>
		/// <param name="xPathExpression"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestReadObjects2 Create(int objectType, string xPathExpression)
		{
			// Both values pass through unchecked; a malformed expression is not caught by this
			// method.
			return new RequestReadObjects2Data(objectType, xPathExpression);
		}

		#endregion
	
		/// <summary>
		/// Readonly property for message name
		/// </summary>
		public string Name
		{
			get{return MessageName;}
		}

		/// <summary>
		/// Readonly property for message ID
		/// </summary>
		public int Id
		{
            // A const value, compiled into referencing assemblies.
            get { return MessageId; }
		}

		/// <summary>
		/// Property that casts message to string
		/// </summary>
		public override string ToString() 
		{
			// Defaults to the hidden and truncated form; long expressions are shortened in this
			// output.
			return this.ToString(true, true);
		}

		#region IMessage Members
		
		public virtual Endpoint Endpoint
		{
			get
			{
				return this.end_point;
			}
		}
		#endregion
		
		#region IProtocolDescriptionSupport Members
		
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			get
			{
                return this.protocolDescr;
			}
		}

		#endregion
	
		#region INotifiableAttribute Members
		
		public int ProtocolId
		{
			get
			{
				return this.protId;
			}
		}
		#endregion
	}
}
