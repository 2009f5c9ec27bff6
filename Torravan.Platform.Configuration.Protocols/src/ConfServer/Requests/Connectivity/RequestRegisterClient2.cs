using System;


using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	/// <summary>
	/// The request to register a client of server of HA Proxy with Configuration Server.
	/// </summary>
	[Serializable]
	abstract internal class RequestRegisterClient2 : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "RequestRegisterClient2";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 103;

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
		
		public abstract int ClientType { get; set; }
		
		public abstract string ClientName { get; set; }
		
		public abstract string UserName { get; set; }
		
		/// <summary>
		/// UserPassword, NewUserPassword and ClientPassword are all credentials, which is why plain
		/// ToString hides values.
		/// </summary>
		public abstract string UserPassword { get; set; }
		
		public abstract string ProtocolVersion { get; set; }
		
		public abstract string NewUserPassword { get; set; }
		
		/// <summary>
		/// Set only by the nine-argument Create overload. With the six-argument overload it,
		/// ClientPassword and ClientEncoding keep the data type's defaults.
		/// </summary>
		public abstract string OldProtocolVersion { get; set; }
		
		public abstract string ClientPassword { get; set; }
		
		/// <summary>
		/// A numeric code; this class places no range on it.
		/// </summary>
		public abstract int ClientEncoding { get; set; }

		/// <summary>
		/// Named access returns every password unmasked.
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
		/// Internal, and the class itself is internal, so the message is not reachable outside this
		/// assembly.
		/// </summary>
		internal RequestRegisterClient2()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestRegisterClient2 Create()
		{
			return new RequestRegisterClient2Data();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="clientType"></param>
		/// <param name="clientName"></param>
		/// <param name="userName"></param>
		/// <param name="userPassword"></param>
		/// <param name="protocolVersion"></param>
		/// <param name="newUserPassword"></param>
		/// <param name="oldProtocolVersion"></param>
		/// <param name="clientPassword"></param>
		/// <param name="clientEncoding"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestRegisterClient2 Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion, string newUserPassword, string oldProtocolVersion, string clientPassword, int clientEncoding)
		{
			// Nine positional arguments, seven of them strings, so a misordered call still
			// compiles. The order must match the parameter list exactly.
			return new RequestRegisterClient2Data(clientType, clientName, userName, userPassword, protocolVersion, newUserPassword, oldProtocolVersion, clientPassword, clientEncoding);
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="clientType"></param>
		/// <param name="clientName"></param>
		/// <param name="userName"></param>
		/// <param name="userPassword"></param>
		/// <param name="protocolVersion"></param>
		/// <param name="newUserPassword"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static RequestRegisterClient2 Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion, string newUserPassword)
		{
			// The shorter form takes the first six parameters in the same order as the
			// nine-argument overload.
			return new RequestRegisterClient2Data(clientType, clientName, userName, userPassword, protocolVersion, newUserPassword);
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
			// Keep hide = true so that the three password fields stay out of default output.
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
