/*
 * Represents one stat-server current-target-state snapshot event as named attribute values in a
 * per-instance dictionary. The typed properties, the indexer and the packer/unpacker members all
 * go through that dictionary. A static table shared by all instances describes each wire
 * attribute; the snapshot entry is tied to TargetStateCodec, and CustomPackagers supplies an
 * instance of that codec. The snapshot is the one typed property that triggers the lazy parser on
 * read, decoding it only when the event first needs it. The default constructor creates that
 * parser, and the other constructors chain to it.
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
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	/// <summary>
	/// Keeps every overridden event member in the properties dictionary under the member's own
	/// name, including the composite snapshot value.
	/// </summary>
	[Serializable]
	internal sealed class EventCurrentTargetStateSnapshotData : EventCurrentTargetStateSnapshot, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
	  /// <summary>
	  /// Returns the parser instance that the snapshot getter, the indexer and Contains all
	  /// consult.
	  /// </summary>
	  public CodecLazyParser LazyParser
      {
        get {return lazyParser;}
      }

      /// <summary>
      /// Only delegates to the stat-server enum description lookup.
      /// </summary>
      public string GetEnumDescription(Type enumType, int val)
      {
          return StatServerEnumDescription.GetDescription(enumType, val);
      }
      /// <summary>
      /// Static and shared by every instance, so changing an entry changes it for all snapshot
      /// events.
      /// </summary>
      private static readonly Hashtable attrsInfo;
      /// <summary>
      /// Absence of a key marks an attribute as unset or not yet parsed. The snapshot getter and
      /// the indexer use that absence to decide whether to run the parser.
      /// </summary>
      private readonly IDictionary properties = new HybridDictionary();
      private readonly CodecLazyParser lazyParser;

      public EventCurrentTargetStateSnapshotData()
      {
        lazyParser = new CodecLazyParser(this);
      }

      /// <summary>
      /// Stores the snapshot together with five scalar attributes. Because the snapshot key is then
      /// already present, the getter never asks the parser for it.
      /// </summary>
      public EventCurrentTargetStateSnapshotData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, CurrentTargetStateSnapshot currentTargetStateSnapshot)
        : this()
      {
        properties["Tag"] = tag;
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
        properties["StringValue"] = stringValue;
        properties["CurrentTargetStateSnapshot"] = currentTargetStateSnapshot;
      }

      /// <summary>
      /// Each entry pairs a dictionary key with a type, a wire name and a string identifier. The
      /// snapshot entry uses CodecAttributeInfo bound to TargetStateCodec, whereas the scalar
      /// entries use the plain AttributeInfo.
      /// </summary>
      static EventCurrentTargetStateSnapshotData()
      {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
            attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
            attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
            attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
            attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
            attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
            // The generic argument binds the snapshot attribute to TargetStateCodec, the same
            // codec type that CustomPackagers adds.
            attrsInfo["CurrentTargetStateSnapshot"] = new CodecAttributeInfo<TargetStateCodec>(typeof(CurrentTargetStateSnapshot), "CURRENT_TARGET_STATE_INFO", "62", false, false, true, false);
          }
      /// <summary>
      /// Leaves Tag, StringValue, ReferenceId and the snapshot unset. The snapshot can still appear
      /// later through the lazy parser.
      /// </summary>
      public EventCurrentTargetStateSnapshotData(int timestamp, int intervalLength, int intValue)
        : this()
      {
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
      }


      #region IEventSupport Members

      public override int ReferenceId
      {
        // Reads only the dictionary and falls back to NullValues when the key is missing. The
        // unboxing cast throws if anything other than an int was stored.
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
          return properties.Contains("StringValue")
            ? (string) properties["StringValue"]
            : (string) NullValues.GetDefault(typeof (string));
        }
        set { properties["StringValue"] = value; }
      }

      #endregion

      #region IEventWithVoidStatistics Members

      /// <summary>
      /// This name has no branch in the indexer setter, so it changes only here or through
      /// Properties.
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

      #region IEventCurrentTargetStateSnapshot Members

      public override CurrentTargetStateSnapshot CurrentTargetStateSnapshot
      {
        // Parses only when the parser has the attribute and the dictionary lacks it. The first
        // read decodes the value and later reads return what is stored, and a value assigned
        // through the setter is never replaced by parsing. Example: on a decoded event the first
        // read calls Parse and returns the result, and the second read skips Parse.
        get
        {
          if (lazyParser.HasAttribute("CurrentTargetStateSnapshot") && !properties.Contains("CurrentTargetStateSnapshot"))
          {
            lazyParser.Parse("CurrentTargetStateSnapshot");
          }
          return properties.Contains("CurrentTargetStateSnapshot")
            ? (CurrentTargetStateSnapshot) properties["CurrentTargetStateSnapshot"]
            : (CurrentTargetStateSnapshot) NullValues.GetDefault(typeof (CurrentTargetStateSnapshot));
        }
        // Storing here makes the getter's Contains check succeed, which stops any later lazy parse
        // of this attribute.
        set { properties["CurrentTargetStateSnapshot"] = value; }
      }

      #endregion

      #region Packer/Unpacker support

      /// <summary>
      /// Gets an <see cref="IDictionary"/> of the message attributes properties.
      /// </summary>
      public IDictionary Properties
      {
        // Returns the live dictionary, so writes through it skip the indexer's casts and a wrong
        // type fails only at a typed getter.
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
        // The getter reads the inherited Endpoint property; the setter writes the inherited
        // end_point field.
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
                        // Created on first read and then reused. Its single TargetStateCodec is
                        // added only at creation, so repeated reads do not add more codecs.
                        if (packagers == null)
            {
              packagers = new ArrayList();
              packagers.Add(new TargetStateCodec());
                        }
          return packagers;
            }
      }
                #endregion

      public object RetrieveReference()
      {
        // Returns null rather than the getter's default when ReferenceId was never stored. After
        // UpdateReference(5) it returns a boxed 5.
        return !properties.Contains("ReferenceId") ? null : ReferenceId;
      }

      public void UpdateReference(object reference)
      {
        // A null argument is ignored. Any other value must be a boxed int or the cast throws
        // InvalidCastException.
        if (reference == null) return;
        ReferenceId = (int)reference;
      }

      public override object this[string name]
      {
        get
        {
                // A stored value takes priority, so names that are already decoded never reach the
                // parser.
                if (properties.Contains(name))
                {
              return properties[name];
                }
          //Else: Lazy parsing
          if (lazyParser.HasAttribute(name))
          {
            // The read below returns what the parse left in the dictionary, or null from
            // HybridDictionary if the name is still absent.
            lazyParser.Parse(name);
          }

                return properties[name];
            }

            set
            {
          // Each recognised name, the snapshot included, is cast to its declared type before
          // storing, so a wrongly typed value throws at once. Matching is case-sensitive, and a
          // name that no branch matches leaves the dictionary unchanged.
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
          else if (string.Compare(name, "CurrentTargetStateSnapshot")==0)
                {
            // Storing the snapshot here has the same effect as the typed setter: later reads take
            // the stored value and skip the parser.
            properties[name] = (CurrentTargetStateSnapshot) value;
          }
            }
        }

      public override bool Contains(string name)
      {
        // Can report true for a snapshot that is not decoded yet; reading it through the indexer
        // or the typed property then runs the parse.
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
