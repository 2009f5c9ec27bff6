/*
 * Defines the abstract RequestRegisterClient message with id 17. It carries a control object id,
 * connect code, object type, user name and application name as abstract properties. The static
 * Create overloads build the concrete RequestRegisterClientData, either empty, with all five
 * values, or with only the id and connect code. The base class supplies the fixed name and id, the
 * shared protocol description and the endpoint fields.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Events;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests
{
	#region Class RequestRegisterClient

	/// <summary>
	/// Sends one or more names that this client uses to request the control of operation modes and objects.
	/// </summary>
	[Serializable]
	public abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Properties

		public abstract int ReferenceId { get; set; }

		public abstract int ControlObjectId { get; set; }

		public abstract int ConnectCode { get; set; }

		/// <summary>
		/// Public here, unlike the solution and host requests, so callers can set the object type
		/// directly or pass it to the five-argument Create.
		/// </summary>
		public abstract ControlObjectType ControlObjectType { get; set; }

		public abstract string UserName { get; set; }

		public abstract string ApplicationName { get; set; }

		public string Name { get { return MessageName; } }

		public int Id { get { return MessageId; } }

		#endregion

		#region Fields

		/// <summary>
		/// Name and Id return these constants regardless of any field values.
		/// </summary>
		public const string MessageName = "RequestRegisterClient";
		public const int MessageId = 17;
		/// <summary>
		/// Neither field is assigned in this class, so Endpoint yields null and ProtocolId yields 0
		/// unless a subclass assigns them.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#endregion

        #region Indexers

        public abstract object this[string name]
        {
            get;
            set;
        }

        #endregion

		#region Serialization

		protected RequestRegisterClient(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Ctors

		/// <summary>
		/// Internal, so outside code creates instances through the Create overloads.
		/// </summary>
		internal RequestRegisterClient()
		{
		}

		#endregion

        #region Methods

        public static RequestRegisterClient Create()
        {
            return new RequestRegisterClientData();
        }

        public static RequestRegisterClient Create(int controlObjectId, int connectCode, ControlObjectType controlObjectType, string userName, string applicationName)
        {
            return new RequestRegisterClientData(controlObjectId, connectCode, controlObjectType, userName, applicationName);
        }

        /// <summary>
        /// Sets only the control object id and connect code; the other properties keep whatever
        /// values RequestRegisterClientData gives them.
        /// </summary>
        public static RequestRegisterClient Create(int controlObjectId, int connectCode)
        {
            return new RequestRegisterClientData(controlObjectId, connectCode);
        }

        /// <summary>
        /// Taken from the factory's static description when each instance is created, so all
        /// instances share that object.
        /// </summary>
        protected ProtocolDescription protocolDescr = SolutionControlServerProtocolFactory.protocolDescription;

        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Calls ToString(true, true), so default text output both hides and truncates values.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        #endregion

        #region Implementation of IProtocolDescriptionSupport

        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }
        public int ProtocolId
        {
            get { return protId; }
        }


        #endregion

    } //RequestRegisterClient

    #endregion

}
