using System;


using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	/// <summary>
	/// The request to obtain the Configuration Server protocol version.
	/// </summary>
	[Serializable]
	abstract internal class RequestProtocolVersion : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "RequestProtocolVersion";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 49;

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
		
		/// <summary>
		/// Abstract, so every concrete message supplies its own storage for the reference number.
		/// </summary>
		public abstract int ReferenceId { get; set; }
		
		public abstract string ClientName { get; set; }
		
		public abstract int SecureLibrary { get; set; }
		
		public abstract string ProtocolVersion { get; set; }

		/// <summary>
		/// Attribute access by name, for generic code that does not know the concrete property set.
		/// </summary>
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
		/// Read from the factory's static field when each instance is constructed, so all messages
		/// of this protocol share one description object.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;


		#region Constructors
		/// <summary>
		/// Internal, so only types in this assembly can derive from the message.
		/// </summary>
		internal RequestProtocolVersion()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestProtocolVersion Create()
		{
			// Callers get the concrete data type behind the abstract type and never name it
			// directly.
			return new RequestProtocolVersionData();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="clientName"></param>
		/// <param name="secureLibrary"></param>
		/// <param name="protocolVersion"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestProtocolVersion Create(string clientName, int secureLibrary, string protocolVersion)
		{
			// Arguments pass straight through; this method does no checking, so null names or
			// versions reach the data type unchanged.
			return new RequestProtocolVersionData(clientName, secureLibrary, protocolVersion);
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
            // MessageId is a const, so other assemblies compile its value in; changing it needs
            // those callers rebuilt.
            get { return MessageId; }
		}

		/// <summary>
		/// Property that casts message to string
		/// </summary>
		public override string ToString() 
		{
			// Defaults to hiding sensitive values and truncating long ones, so plain ToString is
			// suited to logging.
			return this.ToString(true, true);
		}

		#region IMessage Members
		
		/// <summary>
		/// Virtual, so a subclass may return an endpoint other than the stored field.
		/// </summary>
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
