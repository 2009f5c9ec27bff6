/*
 * Keeps one event's ReferenceId, ExecutionMode, ControlObjectId and ProcessId in a per-instance
 * dictionary keyed by property name. The typed properties, the string indexer, Contains and the
 * reference methods all go through that dictionary. A static table, built once, describes each of
 * the four attributes under its property name and under a numeric string key. A parser made on
 * demand may still hold unparsed values, which the indexer getter fetches by name and which
 * serialization forces out in full. Endpoint, protocol description and protocol id are written
 * straight into base-class fields.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events 
{
	[Serializable]
	internal sealed class EventChangeExecutionModeData : EventChangeExecutionMode, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport, 
		 Torravan.Platform.Commons.Protocols.IEndpointSupport, 
		 Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
		 Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, 
		 Torravan.Platform.Commons.Protocols.IUpdatableDescription, 
		 Torravan.Platform.Commons.Protocols.IReferenceable
	{

		#region lazy parser
		/// <summary>
		/// Null until LazyParser is read. It is [NonSerialized], so it is never written out with
		/// the event.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser 
		{ 
			get 
			{ 
				if (lazyParser != null) 
					return lazyParser;

				// Locking here keeps two threads that both saw null from each building a parser.
				lock (this) 
				{
					// Checked again inside the lock because another thread may have created the
					// parser after the first test. Without this check, a second parser would
					// replace the first.
					if (lazyParser != null) 
						return lazyParser;

					lazyParser = new CodecLazyParser(this);
					return lazyParser;
				}		
			} 
		}

		/// <summary>
		/// Forces an existing parser to parse everything before serialization, since the parser
		/// itself is not written out.
		/// </summary>
		[OnSerializing()]
		void OnSerializing(StreamingContext context)
		{
			// Reads the volatile field once, so the null test and the ParseAll call act on the
			// same instance.
			CodecLazyParser lazyParserTmp = lazyParser;
			if (lazyParserTmp != null)
				lazyParserTmp.ParseAll();
		}
		#endregion

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{ 
			get 
			{ 
				// Returns false when no parser exists, and does not create one.
				return lazyParser != null && lazyParser.HasActions; 
			} 
		}

		public string GetEnumDescription (Type enumType, int val) 
		{
			return LocalControlAgentEnumDescription.GetDescription (enumType, val);
		}
		
		private static readonly Hashtable attrsInfo = new Hashtable ();

		/// <summary>
		/// A missing key means the attribute is unset. The getters then fall back to NullValues
		/// defaults, and RetrieveReference returns null.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		#region ctors

		public EventChangeExecutionModeData() : base()
		{
		}

		protected EventChangeExecutionModeData(SerializationInfo info, StreamingContext context) : base(info, context)
		{			
		}

		/// <summary>
		/// Sets three attributes. ReferenceId stays absent.
		/// </summary>
		public EventChangeExecutionModeData(Torravan.Platform.Management.Protocols.ApplicationExecutionMode executionMode,
			int controlObjectId,
			int processId)
			: this()
		{
			properties["ExecutionMode"] = executionMode;
			properties["ControlObjectId"] = controlObjectId;
			properties["ProcessId"] = processId;
		}

		#endregion

		#region AttrsInfo

		static EventChangeExecutionModeData()
		{
			AttributeInfo info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = info;
			// Two entries per attribute, one under the numeric key with the ninth argument true
			// and one under the property name with it false. "8" and "ExecutionMode" both describe
			// the ExecutionMode attribute.
			info = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", true, false, false);
			attrsInfo["8"] = info;
			info = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", false, false, false);
			attrsInfo["ExecutionMode"] = info;
			info = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["4"] = info;
			info = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = info;
			info = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", true, false, false);
			attrsInfo["6"] = info;
			info = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", false, false, false);
			attrsInfo["ProcessId"] = info;
		}

		/// <summary>
		/// Sets only ProcessId. The other three attributes stay absent, and their getters return
		/// the NullValues default.
		/// </summary>
		public EventChangeExecutionModeData(int processId)
			: this()
		{
			properties["ProcessId"] = processId;
		}

		#endregion
		#region Properties

		public override System.Int32 ReferenceId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				if (properties.Contains("ReferenceId"))
					return (System.Int32)properties["ReferenceId"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ReferenceId"] = value; }
		}

		
		public override Torravan.Platform.Management.Protocols.ApplicationExecutionMode ExecutionMode 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				// A direct dictionary read that does not call the parser. When the key is absent,
				// it returns NullValues.GetDefault for the enum type, cast back to
				// ApplicationExecutionMode.
				if (properties.Contains("ExecutionMode"))
					return (Torravan.Platform.Management.Protocols.ApplicationExecutionMode)properties["ExecutionMode"]; 
				return (Torravan.Platform.Management.Protocols.ApplicationExecutionMode)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.ApplicationExecutionMode));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ExecutionMode"] = value; }
		}

		
		public override System.Int32 ControlObjectId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				if (properties.Contains("ControlObjectId"))
					return (System.Int32)properties["ControlObjectId"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ControlObjectId"] = value; }
		}

		
		public override System.Int32 ProcessId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				if (properties.Contains("ProcessId"))
					return (System.Int32)properties["ProcessId"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ProcessId"] = value; }
		}

		/// <summary>
		/// Returns the live dictionary, so writes made through it skip the name and type checks of
		/// the indexer setter.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return properties;
			}
		}

		public System.Collections.IDictionary AttrsInfo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region True members

		/// <summary>
		/// The getter reads the base Endpoint property, while the setter writes the base end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { return base.Endpoint; } 
			[System.Diagnostics.DebuggerStepThrough]
			set { base.end_point = value; } 
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolDescription (ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolId (int prot_id)
		{
			base.protId = prot_id;
		}

		#endregion
		#region CustomPackagers
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		public IList CustomPackagers 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{
				return packagers;
			}
		}
		#endregion

		#region Reference functions
		[System.Diagnostics.DebuggerStepThrough]
		public object RetrieveReference()
		{
			// Returns null when ReferenceId is absent from the dictionary, otherwise the boxed
			// int. It does not consult the parser.
			if (!properties.Contains("ReferenceId"))
				return null;
			else
				return ReferenceId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void UpdateReference(object reference)
		{
			// A null argument is ignored. A value that is not a boxed int makes the cast throw
			// InvalidCastException.
			if (reference == null)
				return;
			ReferenceId=(Int32)reference;
		}
		#endregion

		#region Indexer
		public override object this [string name] 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { 
				// Asks an existing parser to parse the name first, so a pending value reaches the
				// dictionary before it is read.
				if (lazyParser != null) 
					lazyParser.Parse(name);
				return properties[name]; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 				
				// Unknown names, and a null name, fall through every branch and are dropped. A
				// known name whose value has the wrong type, or is null, makes the unboxing cast
				// throw.
				if (String.Compare(name, "ReferenceId") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "ExecutionMode") == 0)
					properties[name] = (Torravan.Platform.Management.Protocols.ApplicationExecutionMode)value;
				else
				if (String.Compare(name, "ControlObjectId") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "ProcessId") == 0)
					properties[name] = (System.Int32)value;
			}
		}
		#endregion

		#region Contains
		[System.Diagnostics.DebuggerStepThrough]
		public override bool Contains(string name)
		{
			// Also true when an existing parser reports the name through HasAttribute, even if it
			// is not stored yet.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}
		#endregion
		#region ToString(hide, truncate)
		override public string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString (this, hide, truncate);
		}
		#endregion
	}

}
