/*
 * Defines the abstract RequestStartSolution message with id 3, which carries a reference id and a
 * control object id. The static Create methods return the concrete RequestStartSolutionData,
 * optionally given the control object id. That subclass supplies property storage, indexer access
 * and text formatting. The base class fixes the name and id and holds the shared protocol
 * description and the endpoint fields.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Events;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions
{
	#region Class RequestStartSolution

	/// <summary>
	/// Starts a solution.
	/// </summary>
	[Serializable]
	public abstract class RequestStartSolution : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Properties

		/// <summary>
		/// Protected, so only the subclass controls the object type.
		/// </summary>
		protected abstract ControlObjectType ControlObjectType { get; set; }

		public abstract int ReferenceId { get; set; }

		public abstract int ControlObjectId { get; set; }

		public string Name { get { return MessageName; } }

		public int Id { get { return MessageId; } }

		#endregion

		#region Fields

		/// <summary>
		/// Name and Id return these constants for every instance.
		/// </summary>
		public const string MessageName = "RequestStartSolution";
		public const int MessageId = 3;
		/// <summary>
		/// Never assigned in this class, so Endpoint yields null and ProtocolId yields 0 unless a
		/// subclass sets them.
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

		protected RequestStartSolution(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Ctors

		/// <summary>
		/// Internal, so outside code obtains instances through Create.
		/// </summary>
		internal RequestStartSolution()
		{
		}

		#endregion

        #region Methods

        public static RequestStartSolution Create()
        {
            return new RequestStartSolutionData();
        }

        public static RequestStartSolution Create(int controlObjectId)
        {
            return new RequestStartSolutionData(controlObjectId);
        }

        /// <summary>
        /// Copied from the factory's static description when an instance is built, so all instances
        /// share one object.
        /// </summary>
        protected ProtocolDescription protocolDescr = SolutionControlServerProtocolFactory.protocolDescription;

        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Delegates with hide and truncate both true.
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

    } //RequestStartSolution

    #endregion

}
