using System;


using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	/// <summary>
	/// Requests for authentication of a user.
	/// </summary>
	[Serializable]
	public abstract class RequestAuthenticate : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "RequestAuthenticate";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 69;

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
		
		public abstract string UserName { get; set; }
		
		/// <summary>
		/// A credential; this is why plain ToString passes hide = true.
		/// </summary>
		public abstract string UserPassword { get; set; }
		
		/// <summary>
		/// No Create overload sets this or GSSToken, so callers set them through the property after
		/// construction.
		/// </summary>
		public abstract string KerberosTicket { get; set; }
		
		public abstract string GSSToken { get; set; }

		/// <summary>
		/// Named access reaches the same credential values, so code that dumps attributes by name
		/// sees them unmasked.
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
		/// Read from the factory's static field when each instance is constructed, so every message
		/// shares that description.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;


		#region Constructors
		/// <summary>
		/// Internal, so only this assembly can supply concrete subclasses.
		/// </summary>
		internal RequestAuthenticate()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestAuthenticate Create()
		{
			return new RequestAuthenticateData();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="userPassword"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestAuthenticate Create(string userName, string userPassword)
		{
			// Sets only the name and password. The values pass through unchecked, so null or empty
			// strings reach the message as given.
			return new RequestAuthenticateData(userName, userPassword);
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
			// Never change these defaults to false: plain ToString would then expose the password
			// in logs.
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
