/*
 * Represents one stat-server "datastream closed" event as a set of named attribute values held in
 * a single per-instance dictionary. The typed properties, the string indexer and the
 * packer/unpacker members all read and write that dictionary. A static table shared by all
 * instances maps each property name to its wire attribute description. A lazy parser, created in
 * the default constructor, lets the indexer and Contains reach attributes that are not yet in the
 * dictionary. The other constructors chain to the default one, so the parser exists before any
 * value is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream
{
	/// <summary>
	/// Keeps no state in fields of its own: every overridden event member is stored in the
	/// properties dictionary under the member's own name.
	/// </summary>
	[Serializable]
	internal sealed class EventDataStreamClosedData : EventDataStreamClosed, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
	  /// <summary>
	  /// Returns the same parser instance that the indexer and Contains consult, so outside code
	  /// works with this event's pending attributes.
	  /// </summary>
	  public CodecLazyParser LazyParser
      {
        get {return lazyParser;}
      }

      /// <summary>
      /// Only delegates to the stat-server enum description lookup; this class adds no mapping of
      /// its own.
      /// </summary>
      public string GetEnumDescription(Type enumType, int val)
      {
          return StatServerEnumDescription.GetDescription(enumType, val);
      }
      /// <summary>
      /// Static and shared by every instance. It is built once in the static constructor and
      /// returned by AttrsInfo, so changing an entry changes it for all events of this class.
      /// </summary>
      private static readonly Hashtable attrsInfo;
      /// <summary>
      /// Only attributes that were set or parsed appear here. A missing key, not a default value,
      /// marks an attribute as absent, and RetrieveReference and Contains depend on that.
      /// </summary>
      private readonly IDictionary properties = new HybridDictionary();
      private readonly CodecLazyParser lazyParser;

      public EventDataStreamClosedData()
      {
        lazyParser = new CodecLazyParser(this);
      }

      /// <summary>
      /// Stores five attributes but not ReferenceId, so RetrieveReference returns null until
      /// UpdateReference or the ReferenceId setter runs.
      /// </summary>
      public EventDataStreamClosedData(int tag, int timestamp, int intervalLength, int intValue, string stringValue)
        : this()
      {
        properties["Tag"] = tag;
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
        properties["StringValue"] = stringValue;
      }

      /// <summary>
      /// Each entry pairs a dictionary key with a CLR type, a wire attribute name and a string
      /// identifier. The keys must match the names used by the properties and the indexer, or the
      /// two cannot be linked.
      /// </summary>
      static EventDataStreamClosedData()
      {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
            attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
            attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
            attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
            attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
            attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
          }
      /// <summary>
      /// Leaves Tag, StringValue and ReferenceId unset, so their getters fall back to the
      /// NullValues default for the type.
      /// </summary>
      public EventDataStreamClosedData(int timestamp, int intervalLength, int intValue)
        : this()
      {
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
      }


      #region IEventSupport Members

      public override int ReferenceId
      {
        // Reads only the dictionary and, unlike the indexer, never asks the lazy parser. When the
        // key is absent the value comes from NullValues. The unboxing cast throws
        // InvalidCastException if anything other than an int was stored under this key.
        get
        {
          return properties.Contains("ReferenceId")
            ? (int) properties["ReferenceId"]
            : (int) NullValues.GetDefault(typeof (int));
        }
        set { properties["ReferenceId"] = value; }
      }

      #endregion

      #region IDatastreamEvent Members

      public override int Tag
      {
        get
        {
          return properties.Contains("Tag")
            ? (int) properties["Tag"]
            : (int) NullValues.GetDefault(typeof (int));
        }
        set { properties["Tag"] = value; }
      }

      #endregion

      #region IStatServerEvent Members

      public override int Timestamp
      {
        get
        {
          return properties.Contains("Timestamp")
            ? (int) properties["Timestamp"]
            : (int) NullValues.GetDefault(typeof (int));
        }
        set { properties["Timestamp"] = value; }
      }


      public override int IntervalLength
      {
        get
        {
          return properties.Contains("IntervalLength")
            ? (int) properties["IntervalLength"]
            : (int) NullValues.GetDefault(typeof (int));
        }
        set { properties["IntervalLength"] = value; }
      }

      #endregion

      #region IEventWithStatistics Members

      public override int IntValue
      {
        get
        {
          return properties.Contains("IntValue")
            ? (int) properties["IntValue"]
            : (int) NullValues.GetDefault(typeof (int));
        }
        set { properties["IntValue"] = value; }
      }

      public override string StringValue
      {
        get
        {
          // Same pattern as the int getters, with a string cast, so a stored null comes back as
          // null.
          return properties.Contains("StringValue")
            ? (string) properties["StringValue"]
            : (string) NullValues.GetDefault(typeof (string));
        }
        set { properties["StringValue"] = value; }
      }

      #endregion

      #region IEventWithVoidStatistics Members

      /// <summary>
      /// This name has no branch in the indexer setter, so it changes only through this property or
      /// the Properties dictionary.
      /// </summary>
      protected override byte[] VoidValueEx
      {
        get
        {
          return properties.Contains("VoidValueEx")
            ? (byte[]) properties["VoidValueEx"]
            : (byte[]) NullValues.GetDefault(typeof (byte[]));
        }
        set { properties["VoidValueEx"] = value; }
      }

      #endregion

      #region Packer/Unpacker support

      /// <summary>
      /// Gets an <see cref="IDictionary"/> of the message attributes properties.
      /// </summary>
      public IDictionary Properties
      {
        // Returns the live dictionary, not a copy. Writes made through it skip the indexer's type
        // casts, so a wrongly typed value only fails later, at a typed getter's cast.
        get { return properties; }
      }

      public IDictionary AttrsInfo
      {
        get { return attrsInfo; }
      }

      /// <summary>
      /// Gets or sets the <see cref="Endpoint"/>.
      /// </summary>
      Endpoint IEndpointSupport.Endpoint
      {
        // The getter reads the inherited Endpoint property while the setter writes the inherited
        // end_point field directly.
        get { return Endpoint; }
        set { end_point = value; }
      }

      /// <summary>
      /// Sets the protocol description for the message.
      /// </summary>
      /// <param name="pd">The protocol description</param>
      public void SetProtocolDescription(ProtocolDescription pd)
      {
        protocolDescr = pd;
      }

      /// <summary>
      /// Sets the protocol id for the message.
      /// </summary>
      /// <param name="prot_id">The protocol id</param>
      public void SetProtocolId(int prot_id)
      {
        protId = prot_id;
      }

      #region Customization
    	private IList packagers = null;
      public IList CustomPackagers
      {
        get
        {
                        // The list is created on first read and then kept, so every caller gets
                        // the same list and additions persist. For this event it starts empty.
                        if (packagers == null)
            {
              packagers = new ArrayList();
                        }
          return packagers;
            }
      }
                #endregion

      public object RetrieveReference()
      {
        // Returns null, not the getter's default, when ReferenceId was never stored, so callers
        // can tell an unset value from a stored one. After UpdateReference(7) it returns a boxed
        // 7.
        return !properties.Contains("ReferenceId") ? null : ReferenceId;
      }

      public void UpdateReference(object reference)
      {
        // A null argument leaves the current value untouched. Otherwise the unboxing cast needs a
        // boxed int: a boxed long throws InvalidCastException.
        if (reference == null) return;
        ReferenceId = (int)reference;
      }

      public override object this[string name]
      {
        get
        {
                // A stored value takes priority, so the parser is only asked about names that are
                // not yet in the dictionary.
                if (properties.Contains(name))
                {
              return properties[name];
                }
          //Else: Lazy parsing
          if (lazyParser.HasAttribute(name))
          {
            // The read below returns whatever this parse left in the dictionary. HybridDictionary
            // yields null for a name that is still absent, including names that neither the
            // dictionary nor the parser knows.
            lazyParser.Parse(name);
          }

                return properties[name];
            }

            set
            {
          // Each recognised name is cast to its declared type before it is stored, so a wrongly
          // typed value throws here and the typed getters' casts stay valid. Matching is
          // case-sensitive, and a name that no branch matches leaves the dictionary unchanged.
          if (string.Compare(name, "ReferenceId")==0)
          {
            properties[name] = (int) value;
          }
          else if (string.Compare(name, "Tag")==0)
          {
            properties[name] = (int) value;
          }
          else if (string.Compare(name, "Timestamp")==0)
          {
            properties[name] = (int) value;
          }
          else if (string.Compare(name, "IntervalLength")==0)
          {
            properties[name] = (int) value;
          }
          else if (string.Compare(name, "IntValue")==0)
          {
            properties[name] = (int) value;
          }
          else if (string.Compare(name, "StringValue")==0)
                {
            properties[name] = (string) value;
          }
            }
        }

      public override bool Contains(string name)
      {
        // True for a name that is either stored or known to the parser, so it can report true
        // before the value is decoded. A read through the indexer then triggers the parse.
        return properties.Contains(name) || lazyParser.HasAttribute(name);
      }

        #endregion

      public override string ToString(bool hide, bool truncate)
      {
        // Formatting is left to the shared helper, which receives the hide and truncate flags
        // unchanged.
        return ToStringHelper.ToString(this, hide, truncate);
      }
    }
}
