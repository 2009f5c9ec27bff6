using System;

using System.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// This message is sent after the server informs the client about deleting the specified object from Configuration Data.
	/// </summary>
	[Serializable]
	public abstract class EventObjectDeleted : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
	
		/// <summary>
		/// The name of the message.
		/// </summary>
		public const string MessageName = "EventObjectDeleted";

		/// <summary>
		/// The ID of the message.
		/// </summary>
		public const int MessageId = 16;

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
		
		public abstract int ObjectType { get; set; }
		
		/// <summary>
		/// Together with ObjectType, this identifies the deleted object; the ID alone is not paired
		/// with a type anywhere else in this message.
		/// </summary>
		public abstract int Dbid { get; set; }
		
		/// <summary>
		/// The name is spelled this way and must stay as written, because named attribute access
		/// depends on it.
		/// </summary>
		public abstract int UnsolisitedEventNumber { get; set; }
		
		/// <summary>
		/// A plain int with no unit or epoch fixed by this class.
		/// </summary>
		public abstract int Time { get; set; }
		
		public abstract bool IsHistoryLog { get; set; }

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
		internal EventObjectDeleted()
		{
		}

		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventObjectDeleted Create()
		{
			return new EventObjectDeletedData();
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="objectType"></param>
		/// <param name="dbid"></param>
		/// <param name="unsolisitedEventNumber"></param>
		/// <param name="time"></param>
		/// <param name="isHistoryLog"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventObjectDeleted Create(int objectType, int dbid, int unsolisitedEventNumber, int time, bool isHistoryLog)
		{
			// Five positional arguments, three of them ints after objectType; misordering dbid,
			// unsolisitedEventNumber and time still compiles.
			return new EventObjectDeletedData(objectType, dbid, unsolisitedEventNumber, time, isHistoryLog);
		}
		
		/// <summary>
		/// The static constructor that allows
		/// achieving the same result using a slightly different syntax.
		/// </summary>
		/// <param name="objectType"></param>
		/// <param name="dbid"></param>
		/// <returns>An instance of BaseMessage object.</returns>
		public static EventObjectDeleted Create(int objectType, int dbid)
		{
			// Sets only the object identity. The event number, time and history flag keep the data
			// type's defaults.
			return new EventObjectDeletedData(objectType, dbid);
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
