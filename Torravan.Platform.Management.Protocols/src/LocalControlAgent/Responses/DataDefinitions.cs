/*
 * Defines three message data classes for the local control agent protocol: a response reporting a
 * changed execution mode, a request carrying an application status update, and a connection status
 * request that declares no attributes. Each instance keeps the attribute values that have been set
 * in its own properties dictionary, keyed by attribute name, and shares one static table that
 * describes each attribute under both its numeric id string and its name. Typed getters return a
 * NullValues default for absent keys, while the string indexer first asks a lazily created
 * CodecLazyParser to parse the named attribute. Before serialization any pending lazy parsing is
 * completed, because the parser itself is not serialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Responses
{
   /// <summary>
   /// Response data whose attributes are ReferenceId, ExecutionMode and ProcessId; it implements
   /// IReferenceable through ReferenceId.
   /// </summary>
   [Serializable]
	internal sealed class ResponseExecutionModeChangedData : ResponseExecutionModeChanged, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
   {
      /// <summary>
      /// Holds only attributes that have been assigned, so a missing key means "unset", which
      /// RetrieveReference and Contains treat differently from a stored default value.
      /// </summary>
      private readonly IDictionary properties = new OrderedHashtable(7);
      /// <summary>
      /// Shared by every instance and filled once by the static constructor; AttrsInfo returns this
      /// same object, not a copy.
      /// </summary>
      private static readonly Hashtable attrsInfo = new Hashtable();
      /// <summary>
      /// Not serialized, so after deserialization it is null until LazyParser is read; volatile
      /// lets the unlocked first check in LazyParser see a parser published by another thread.
      /// </summary>
      [NonSerialized]
      private volatile CodecLazyParser lazyParser;

      /// <summary>
      /// Deserialization constructor; the body adds nothing beyond the base call, and the
      /// properties initializer still gives this instance a new dictionary.
      /// </summary>
      protected ResponseExecutionModeChangedData(SerializationInfo info, StreamingContext context)
         : base(info, context)
      { }
      
      static ResponseExecutionModeChangedData()
      {
         // Each attribute is registered twice with the same type and names, once under its numeric
         // id string with isNumeric true and once under its property name with isNumeric false, so
         // lookups work by either key; for example attrsInfo["8"] and attrsInfo["ExecutionMode"]
         // both describe ExecutionMode.
         AttributeInfo attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true /*isNumeric*/, false, false); attrsInfo["0"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false /*isNumeric*/, false, false);
         attrsInfo["ReferenceId"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", true /*isNumeric*/, false, false); attrsInfo["8"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", false /*isNumeric*/, false, false);
         attrsInfo["ExecutionMode"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", true /*isNumeric*/, false, false); attrsInfo["6"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", false /*isNumeric*/, false, false);
         attrsInfo["ProcessId"] = attrInfo;
      }

      /// <summary>
      /// Created on first access with double-checked locking: the unlocked check skips the lock
      /// once a parser exists, and the second check inside the lock keeps two racing threads from
      /// each creating a parser.
      /// </summary>
      public CodecLazyParser LazyParser
      {
         get
         {
            if (lazyParser != null)
            {
               return lazyParser;
            }

            lock(this)
            {
               if (lazyParser != null)
               {
                  return lazyParser;
               }

               lazyParser = new CodecLazyParser(this);
            }
            return lazyParser;
         }
      }

      /// <summary>
      /// Forces the parser to parse everything so values it still holds reach properties before
      /// they are serialized; the field is read into a local once so the null check and the call
      /// use the same reference.
      /// </summary>
      [OnSerializing]
      void OnSerializing(StreamingContext context)
      {
         CodecLazyParser parser = lazyParser;
         if (parser != null)
         {
            parser.ParseAll();
         }
      }

      /// <summary>
      /// Reads the field rather than LazyParser, so asking this never creates a parser and reports
      /// false until one exists.
      /// </summary>
      bool ILazyParsingActionAvailabilitySupport.HasLazyActions
      {
         get { return (lazyParser != null) && lazyParser.HasActions; }
      }

      /// <summary>
      /// Enum values are rendered through LocalControlAgentEnumDescription.
      /// </summary>
      public string GetEnumDescription(Type enumType, int val)
      {
         return LocalControlAgentEnumDescription.GetDescription(enumType, val);
      }

      public ResponseExecutionModeChangedData() : base()
      {
      }

      /// <summary>
      /// Sets only the given attributes; ReferenceId stays absent, so RetrieveReference returns
      /// null until it is assigned.
      /// </summary>
      public ResponseExecutionModeChangedData(ApplicationExecutionMode executionMode, int processId) : this()
      {
         properties["ExecutionMode"] = executionMode;
         properties["ProcessId"] = processId;
      }

      /// <summary>
      /// Leaves ProcessId absent, so Contains("ProcessId") is false and the ProcessId getter
      /// returns the int default from NullValues.
      /// </summary>
      public ResponseExecutionModeChangedData(ApplicationExecutionMode executionMode) : this()
      {
         properties["ExecutionMode"] = executionMode;
      }

      /// <summary>
      /// Unlike the indexer, the typed getters never call the lazy parser and see only values
      /// already in properties; a stored value is unboxed directly, so the key must hold a boxed
      /// int.
      /// </summary>
      public override int ReferenceId
      {
         get
         {
            if (properties.Contains("ReferenceId"))
            {
               return (int)properties["ReferenceId"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ReferenceId"] = value; }
      }

      public override ApplicationExecutionMode ExecutionMode
      {
         get
         {
            if (properties.Contains("ExecutionMode"))
            {
               return (ApplicationExecutionMode)properties["ExecutionMode"];
            }
            else
            {
               return (ApplicationExecutionMode)NullValues.GetDefault(typeof(ApplicationExecutionMode)); 
            }
         }
         set { properties["ExecutionMode"] = value; }
      }

      public override int ProcessId
      {
         get
         {
            if (properties.Contains("ProcessId"))
            {
               return (int)properties["ProcessId"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ProcessId"] = value; }
      }

      /// <summary>
      /// Returns the live dictionary, so writes made through it bypass the name checks and casts in
      /// the indexer setter.
      /// </summary>
      public IDictionary Properties
      {
         get { return properties; }
      }

      public IDictionary AttrsInfo
      {
         get { return attrsInfo; }
      }

      /// <summary>
      /// The getter reads the inherited Endpoint property while the setter writes the inherited
      /// end_point field directly.
      /// </summary>
      Endpoint IEndpointSupport.Endpoint
      {
         get { return Endpoint; }
         set { end_point = value; }
      }

      /// <summary>
      /// Stores the description in the inherited protocolDescr field.
      /// </summary>
      public void SetProtocolDescription(ProtocolDescription pd)
      {
         protocolDescr = pd;
      }

      /// <summary>
      /// Stores the id in the inherited protId field.
      /// </summary>
      public void SetProtocolId(int prot_id)
      {
         protId = prot_id;
      }

      [NonSerialized]
      private ArrayList packagers;

      public IList CustomPackagers
      {
         get { return packagers; }
      }

      /// <summary>
      /// Returns null when ReferenceId was never set and the boxed int otherwise, so an unset
      /// reference differs from a stored 0.
      /// </summary>
      public object RetrieveReference()
      {
         if (!properties.Contains("ReferenceId"))
             return null;
         return ReferenceId;
      }

      /// <summary>
      /// A null reference leaves ReferenceId unchanged; any other value is cast to int, so a value
      /// of another type throws InvalidCastException.
      /// </summary>
      public void UpdateReference(object reference)
      {
          if (reference == null)
              return;
          ReferenceId = (int)reference;
      }

      /// <summary>
      /// Reading goes through the parser when one exists so the named attribute is parsed into
      /// properties before it is looked up.
      /// </summary>
      public override object this[string name]
      {
         get
         {
            if (lazyParser != null)
               lazyParser.Parse(name);
            return properties[name];
         }
         set
         {
            // Names are matched with case-sensitive string.Compare; the value is cast to the
            // attribute's type, so a mismatched type throws InvalidCastException, and a name not
            // listed here is ignored without storing anything.
            if (string.Compare(name, "ReferenceId") == 0)
               properties[name] = (int)value;
            else if (string.Compare(name, "ExecutionMode") == 0)
               properties[name] = (ApplicationExecutionMode)value;
            else if (string.Compare(name, "ProcessId") == 0)
               properties[name] = (int)value;
         }
      }

      /// <summary>
      /// True when the value is stored or when an existing parser reports the attribute; this check
      /// does not parse the attribute or create a parser.
      /// </summary>
      public override bool Contains(string name)
      {
         return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
      }

      /// <summary>
      /// Formatting is delegated to ToStringHelper with the hide and truncate flags.
      /// </summary>
      public override string ToString(bool hide, bool truncate)
      {
         return ToStringHelper.ToString(this, hide, truncate);
      }

   }
}

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
   /// <summary>
   /// Request data with six attributes: ReferenceId, ApplicationName, ControlStatus, ProcessId,
   /// ExecutionMode and ControlObjectId; it follows the same storage, lazy parsing and reference
   /// rules as the response class above.
   /// </summary>
   [Serializable]
	internal sealed class RequestUpdateStatusData : RequestUpdateStatus, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
   {
      private readonly IDictionary properties = new OrderedHashtable(7);
      private static readonly Hashtable attrsInfo = new Hashtable();
      [NonSerialized]
      private volatile CodecLazyParser lazyParser;

      protected RequestUpdateStatusData(SerializationInfo info, StreamingContext context)
         : base(info, context)
      { }
      
      /// <summary>
      /// Registers six attributes under twelve keys, each by numeric id string and by name;
      /// ApplicationName is the only string-typed attribute.
      /// </summary>
      static RequestUpdateStatusData()
      {
         AttributeInfo attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true /*isNumeric*/, false, false); attrsInfo["0"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false /*isNumeric*/, false, false);
         attrsInfo["ReferenceId"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(string), "attr_app_name", "12", false, false, true, false, "ApplicationName", true /*isNumeric*/, false, false); attrsInfo["12"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(string), "attr_app_name", "12", false, false, true, false, "ApplicationName", false /*isNumeric*/, false, false);
         attrsInfo["ApplicationName"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_status", "1", false, false, true, false, "ControlStatus", true /*isNumeric*/, false, false); attrsInfo["1"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_status", "1", false, false, true, false, "ControlStatus", false /*isNumeric*/, false, false);
         attrsInfo["ControlStatus"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", true /*isNumeric*/, false, false); attrsInfo["6"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", false /*isNumeric*/, false, false);
         attrsInfo["ProcessId"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", true /*isNumeric*/, false, false); attrsInfo["8"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", false /*isNumeric*/, false, false);
         attrsInfo["ExecutionMode"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", true /*isNumeric*/, false, false); attrsInfo["4"] = attrInfo;
         attrInfo = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", false /*isNumeric*/, false, false);
         attrsInfo["ControlObjectId"] = attrInfo;
      }

      public CodecLazyParser LazyParser
      {
         get
         {
            if (lazyParser != null)
            {
               return lazyParser;
            }

            lock(this)
            {
               if (lazyParser != null)
               {
                  return lazyParser;
               }

               lazyParser = new CodecLazyParser(this);
            }
            return lazyParser;
         }
      }

      [OnSerializing]
      void OnSerializing(StreamingContext context)
      {
         CodecLazyParser parser = lazyParser;
         if (parser != null)
         {
            parser.ParseAll();
         }
      }

      bool ILazyParsingActionAvailabilitySupport.HasLazyActions
      {
         get { return (lazyParser != null) && lazyParser.HasActions; }
      }

      public string GetEnumDescription(Type enumType, int val)
      {
         return LocalControlAgentEnumDescription.GetDescription(enumType, val);
      }

      public RequestUpdateStatusData() : base()
      {
      }

      /// <summary>
      /// Sets every attribute except ReferenceId, which remains absent until assigned or updated
      /// through UpdateReference.
      /// </summary>
      public RequestUpdateStatusData(string applicationName, int controlStatus, int processId, ApplicationExecutionMode executionMode, int controlObjectId) : this()
      {
         properties["ApplicationName"] = applicationName;
         properties["ControlStatus"] = controlStatus;
         properties["ProcessId"] = processId;
         properties["ExecutionMode"] = executionMode;
         properties["ControlObjectId"] = controlObjectId;
      }

      /// <summary>
      /// Sets only the name and status; ProcessId, ExecutionMode and ControlObjectId read as their
      /// NullValues defaults until assigned.
      /// </summary>
      public RequestUpdateStatusData(string applicationName, int controlStatus) : this()
      {
         properties["ApplicationName"] = applicationName;
         properties["ControlStatus"] = controlStatus;
      }

      public override int ReferenceId
      {
         get
         {
            if (properties.Contains("ReferenceId"))
            {
               return (int)properties["ReferenceId"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ReferenceId"] = value; }
      }

      /// <summary>
      /// A null stored here is kept as a present key: new RequestUpdateStatusData(null, 3) makes
      /// Contains("ApplicationName") true while this getter returns null.
      /// </summary>
      public override string ApplicationName
      {
         get
         {
            if (properties.Contains("ApplicationName"))
            {
               return (string)properties["ApplicationName"];
            }
            else
            {
               return (string)NullValues.GetDefault(typeof(string)); 
            }
         }
         set { properties["ApplicationName"] = value; }
      }

      /// <summary>
      /// Stored as a plain int, so the indexer setter accepts only values that cast to int.
      /// </summary>
      public override int ControlStatus
      {
         get
         {
            if (properties.Contains("ControlStatus"))
            {
               return (int)properties["ControlStatus"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ControlStatus"] = value; }
      }

      public override int ProcessId
      {
         get
         {
            if (properties.Contains("ProcessId"))
            {
               return (int)properties["ProcessId"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ProcessId"] = value; }
      }

      /// <summary>
      /// The getter unboxes straight to ApplicationExecutionMode, so the stored value must be that
      /// enum type, as the constructors and indexer setter ensure.
      /// </summary>
      public override ApplicationExecutionMode ExecutionMode
      {
         get
         {
            if (properties.Contains("ExecutionMode"))
            {
               return (ApplicationExecutionMode)properties["ExecutionMode"];
            }
            else
            {
               return (ApplicationExecutionMode)NullValues.GetDefault(typeof(ApplicationExecutionMode)); 
            }
         }
         set { properties["ExecutionMode"] = value; }
      }

      /// <summary>
      /// Absent unless set by the five-argument constructor, this property, or the indexer.
      /// </summary>
      public override int ControlObjectId
      {
         get
         {
            if (properties.Contains("ControlObjectId"))
            {
               return (int)properties["ControlObjectId"];
            }
            else
            {
               return (int)NullValues.GetDefault(typeof(int)); 
            }
         }
         set { properties["ControlObjectId"] = value; }
      }

      public IDictionary Properties
      {
         get { return properties; }
      }

      public IDictionary AttrsInfo
      {
         get { return attrsInfo; }
      }

      Endpoint IEndpointSupport.Endpoint
      {
         get { return Endpoint; }
         set { end_point = value; }
      }

      public void SetProtocolDescription(ProtocolDescription pd)
      {
         protocolDescr = pd;
      }

      public void SetProtocolId(int prot_id)
      {
         protId = prot_id;
      }

      [NonSerialized]
      private ArrayList packagers;

      public IList CustomPackagers
      {
         get { return packagers; }
      }

      public object RetrieveReference()
      {
         if (!properties.Contains("ReferenceId"))
             return null;
         return ReferenceId;
      }

      public void UpdateReference(object reference)
      {
          if (reference == null)
              return;
          ReferenceId = (int)reference;
      }

      public override object this[string name]
      {
         get
         {
            if (lazyParser != null)
               lazyParser.Parse(name);
            return properties[name];
         }
         set
         {
            // Accepts the six attribute names only, casting each value to its registered type
            // before storing; ReferenceId, ControlStatus, ProcessId and ControlObjectId take int,
            // ApplicationName takes string.
            if (string.Compare(name, "ReferenceId") == 0)
               properties[name] = (int)value;
            else if (string.Compare(name, "ApplicationName") == 0)
               properties[name] = (string)value;
            else if (string.Compare(name, "ControlStatus") == 0)
               properties[name] = (int)value;
            else if (string.Compare(name, "ProcessId") == 0)
               properties[name] = (int)value;
            else if (string.Compare(name, "ExecutionMode") == 0)
               properties[name] = (ApplicationExecutionMode)value;
            else if (string.Compare(name, "ControlObjectId") == 0)
               properties[name] = (int)value;
         }
      }

      /// <summary>
      /// Reports attributes held by an existing parser as present even before they are parsed into
      /// properties.
      /// </summary>
      public override bool Contains(string name)
      {
         return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
      }

      public override string ToString(bool hide, bool truncate)
      {
         return ToStringHelper.ToString(this, hide, truncate);
      }

   }
}

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
   /// <summary>
   /// Request data that declares no attributes and, unlike the two classes above, does not
   /// implement IReferenceable.
   /// </summary>
   [Serializable]
	internal sealed class RequestSCSConnectionStatusData : RequestSCSConnectionStatus, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
   {
      private readonly IDictionary properties = new OrderedHashtable(7);
      private static readonly Hashtable attrsInfo = new Hashtable();
      [NonSerialized]
      private volatile CodecLazyParser lazyParser;

      protected RequestSCSConnectionStatusData(SerializationInfo info, StreamingContext context)
         : base(info, context)
      { }
      
      /// <summary>
      /// Registers nothing, so AttrsInfo is an empty table for this type.
      /// </summary>
      static RequestSCSConnectionStatusData()
      {
      }

      /// <summary>
      /// Uses the same double-checked creation as the other classes; the parser is built around
      /// this instance.
      /// </summary>
      public CodecLazyParser LazyParser
      {
         get
         {
            if (lazyParser != null)
            {
               return lazyParser;
            }

            lock(this)
            {
               if (lazyParser != null)
               {
                  return lazyParser;
               }

               lazyParser = new CodecLazyParser(this);
            }
            return lazyParser;
         }
      }

      /// <summary>
      /// Still parses any pending parser content before serialization, so values the parser
      /// supplies are serialized with properties.
      /// </summary>
      [OnSerializing]
      void OnSerializing(StreamingContext context)
      {
         CodecLazyParser parser = lazyParser;
         if (parser != null)
         {
            parser.ParseAll();
         }
      }

      bool ILazyParsingActionAvailabilitySupport.HasLazyActions
      {
         get { return (lazyParser != null) && lazyParser.HasActions; }
      }

      public string GetEnumDescription(Type enumType, int val)
      {
         return LocalControlAgentEnumDescription.GetDescription(enumType, val);
      }

      public RequestSCSConnectionStatusData() : base()
      {
      }

      public IDictionary Properties
      {
         get { return properties; }
      }

      public IDictionary AttrsInfo
      {
         get { return attrsInfo; }
      }

      Endpoint IEndpointSupport.Endpoint
      {
         get { return Endpoint; }
         set { end_point = value; }
      }

      public void SetProtocolDescription(ProtocolDescription pd)
      {
         protocolDescr = pd;
      }

      public void SetProtocolId(int prot_id)
      {
         protId = prot_id;
      }

      [NonSerialized]
      private ArrayList packagers;

      public IList CustomPackagers
      {
         get { return packagers; }
      }

      /// <summary>
      /// Values can reach properties only through the Properties dictionary or the lazy parser,
      /// since the setter stores nothing.
      /// </summary>
      public override object this[string name]
      {
         get
         {
            if (lazyParser != null)
               lazyParser.Parse(name);
            return properties[name];
         }
         // Every assignment is discarded because this type defines no settable attributes.
         set
         {
         }
      }

      /// <summary>
      /// With no declared attributes, a true result comes only from entries added through
      /// Properties or reported by the parser.
      /// </summary>
      public override bool Contains(string name)
      {
         return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
      }

      public override string ToString(bool hide, bool truncate)
      {
         return ToStringHelper.ToString(this, hide, truncate);
      }

   }
}
