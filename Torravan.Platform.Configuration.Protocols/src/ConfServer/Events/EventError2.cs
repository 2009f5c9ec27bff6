using System;


using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// The message is an analog of 'Error' (ID = 2). The message is sent instead of 'Error' if current TServer is HA proxy and 'Error' is considered as unsolisited.
	/// </summary>
	[Serializable]
	public abstract class EventError2 : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "EventError2";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 4;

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
		/// Unlike EventError, this message carries no description text, only the code.
		/// </summary>
		public abstract int ErrorCode { get; set; }
		
		/// <summary>
		/// The name is spelled this way in the message and must stay as written, because named
		/// attribute access depends on it.
		/// </summary>
		public abstract int UnsolisitedEventNumber { get; set; }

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
		internal EventError2()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError2 Create()
		{
			return new EventError2Data();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="unsolisitedEventNumber"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError2 Create(int errorCode, int unsolisitedEventNumber)
		{
			// Both values are plain ints passed through; no range is checked here.
			return new EventError2Data(errorCode, unsolisitedEventNumber);
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventError2 Create(int errorCode)
		{
			// UnsolisitedEventNumber keeps the data type's default with this overload.
			return new EventError2Data(errorCode);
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
            // A const value, compiled into referencing assemblies; it must stay distinct from
            // EventError's 2.
            get { return MessageId; }
		}

		/// <summary>
		/// Property that casts message to string
		/// </summary>
		public override string ToString() 
		{
			// Defaults to the hidden and truncated form, so it is suitable for logging.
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
