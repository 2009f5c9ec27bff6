/*
 * Stores one event's ProcessId, ReferenceId, ExecutionMode and ControlObjectId in a per-instance
 * dictionary keyed by property name. The typed property overrides, the string indexer, Contains
 * and the reference methods all read and write that dictionary. A static table describes each
 * attribute under its property name and under a numeric string key. A parser created on demand may
 * still hold values that are not yet stored: the indexer getter and Contains consult it, and
 * serialization makes it parse everything first.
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
	internal sealed class EventApplicationRegisteredData : EventApplicationRegistered, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport, 
		 Torravan.Platform.Commons.Protocols.IEndpointSupport, 
		 Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
		 Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, 
		 Torravan.Platform.Commons.Protocols.IUpdatableDescription, 
		 Torravan.Platform.Commons.Protocols.IReferenceable
	{

		#region lazy parser
		/// <summary>
		/// Stays null until LazyParser is first read. While it is null, the indexer getter,
		/// Contains and HasLazyActions treat the object as having nothing pending. It is
		/// [NonSerialized], so a deserialized object starts without one.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		/// <summary>
		/// Creates the parser on first access with double-checked locking. The unlocked read
		/// returns an existing parser cheaply, and the volatile field makes a parser published by
		/// another thread visible here.
		/// </summary>
		public CodecLazyParser LazyParser 
		{ 
			get 
			{ 
				if (lazyParser != null) 
					return lazyParser;

				lock (this) 
				{
					if (lazyParser != null) 
						return lazyParser;

					lazyParser = new CodecLazyParser(this);
					return lazyParser;
				}		
			} 
		}

		/// <summary>
		/// Runs before the object is written and has an existing parser parse all its pending
		/// values, because the parser itself is not serialized and does not travel with the object.
		/// </summary>
		[OnSerializing()]
		void OnSerializing(StreamingContext context)
		{
			CodecLazyParser lazyParserTmp = lazyParser;
			if (lazyParserTmp != null)
				lazyParserTmp.ParseAll();
		}
		#endregion

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{ 
			get 
			{ 
				return lazyParser != null && lazyParser.HasActions; 
			} 
		}

		public string GetEnumDescription (Type enumType, int val) 
		{
			return LocalControlAgentEnumDescription.GetDescription (enumType, val);
		}
		
		/// <summary>
		/// Static and shared by every instance, and filled only by the static constructor.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable ();

		/// <summary>
		/// Holds only values that were set or parsed. An absent key is how the getters and
		/// RetrieveReference tell an unset attribute from one that holds a value.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		#region ctors

		public EventApplicationRegisteredData() : base()
		{
		}

		protected EventApplicationRegisteredData(SerializationInfo info, StreamingContext context) : base(info, context)
		{			
		}

		/// <summary>
		/// Stores the three given values. ReferenceId is left absent, so RetrieveReference returns
		/// null until it is assigned.
		/// </summary>
		public EventApplicationRegisteredData(int processId,
			ApplicationExecutionMode executionMode,
			int controlObjectId)
			: this()
		{
			properties["ProcessId"] = processId;
			properties["ExecutionMode"] = executionMode;
			properties["ControlObjectId"] = controlObjectId;
		}

		#endregion

		#region AttrsInfo

		static EventApplicationRegisteredData()
		{
			AttributeInfo info;
			// Each attribute gets two entries that differ only in the ninth argument: true for the
			// entry under the numeric key, false for the one under the property name. For example,
			// "6" and "ProcessId" both describe the int ProcessId.
			info = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", true, false, false);
			attrsInfo["6"] = info;
			info = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", false, false, false);
			attrsInfo["ProcessId"] = info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = info;
			info = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", true, false, false);
			attrsInfo["8"] = info;
			info = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", false, false, false);
			attrsInfo["ExecutionMode"] = info;
			info = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["4"] = info;
			info = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = info;
		}

		#endregion
		#region Properties

		public override System.Int32 ProcessId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				// Reads the dictionary directly rather than through the indexer, so the lazy
				// parser is not called. When the key is absent, it returns NullValues.GetDefault
				// for int.
				if (properties.Contains("ProcessId"))
					return (System.Int32)properties["ProcessId"]; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ProcessId"] = value; }
		}

		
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
			// Checks only the dictionary, not the parser. It returns null when no ReferenceId is
			// stored, otherwise the boxed int.
			if (!properties.Contains("ReferenceId"))
				return null;
			else
				return ReferenceId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void UpdateReference(object reference)
		{
			// A null argument leaves the current value unchanged. Any other value must be a boxed
			// int, or the unboxing cast throws InvalidCastException.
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
				// Has an existing parser parse this name before the lookup. No parser is created
				// here.
				if (lazyParser != null) 
					lazyParser.Parse(name);
				return properties[name]; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 				
				// Stores only the four known names, each unboxed to its declared type. Any other
				// name is silently ignored, including null, because String.Compare with null never
				// returns 0. A value of the wrong type throws InvalidCastException, and a null
				// value throws NullReferenceException on unboxing.
				if (String.Compare(name, "ProcessId") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "ReferenceId") == 0)
					properties[name] = (System.Int32)value;
				else
				if (String.Compare(name, "ExecutionMode") == 0)
					properties[name] = (Torravan.Platform.Management.Protocols.ApplicationExecutionMode)value;
				else
				if (String.Compare(name, "ControlObjectId") == 0)
					properties[name] = (System.Int32)value;
			}
		}
		#endregion

		#region Contains
		[System.Diagnostics.DebuggerStepThrough]
		public override bool Contains(string name)
		{
			// True when the name is stored, or when an already created parser reports it through
			// HasAttribute.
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
