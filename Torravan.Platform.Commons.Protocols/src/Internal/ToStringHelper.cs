/*
 * Formats protocol messages, complex classes and collections of them into indented, human-readable
 * log text, masking attributes that are configured as hidden. A static LogHiddenAttributes
 * configuration holds the per-protocol hidden lists; writers change or replace it under a lock on
 * the type, and readers take an unlocked snapshot of the field. The public ToString and
 * AppendLogValue overloads look up a hidden list from the message's protocol name when none is
 * passed in. They then send IDataSupport objects to the property walker and collections to the
 * collection formatter, which calls back into the walker for each element. Attributes that have a
 * codec receive protocol data from factories registered by protocol name through AddFactory.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Connection;
using Torravan.Utilities;

namespace Torravan.Platform.Commons.Protocols.Internal {
    /// <summary>
    /// The helper class for IMessage.ToString() implementation.
    /// It stores ISerializable SDL related data and implements
    /// the standard useful functionality.
    /// </summary>
    /// <remarks>
    /// This class is used in the generated messages.
    /// </remarks>
    public static class ToStringHelper {
        #region Public constants

        /// <summary>
        /// This is the value that will be substituted for hidden attribute's value
        /// </summary>
        public const string SuppressedMessage = "[output suppressed]";
        #endregion

        #region Configuration

        #region Public methods
        /// <summary>
        /// Set the handler for any change in the protocol's configuration.
        /// The SDK is doing nothing with this handler, the user code should
        /// implement such logic.
        /// </summary>
        /// <param name="protocolName">the name of the message's protocol ("TServer")</param>
        /// <param name="handler">the lambda that will handle changes in the protocol's configuration</param>
        public static void SetConfigurationChangedHandler(string protocolName,
            LogHiddenAttributesChanged handler) {
            // Writers lock on the type object so their changes don't overlap. The configuration is
            // created on first use and written back to the field, so later calls and readers see
            // the same instance.
            lock (typeof(ToStringHelper)) {
                LogHiddenAttributes lha = _configuration != null ? _configuration : new LogHiddenAttributes();
                lha.SetConfigurationChangedHandler(protocolName, handler);
                _configuration = lha;
            }
        }

        /// <summary>
        /// Configure the new hidden attribute
        /// </summary>
        /// <param name="protocolName">the name of the message's protocol ("TServer")</param>
        /// <param name="className">the name of the message type, where this attribute exists ("RequestCallComplex")</param>
        /// <param name="attributeName">the name of the attribute to hide ("Reason")</param>
        public static void HideAttribute(string protocolName, string className, string attributeName) {
            // Uses the same lazy creation as the handler setter, so hiding an attribute before any
            // configuration exists still takes effect.
            lock (typeof(ToStringHelper)) {
                LogHiddenAttributes lha = _configuration != null ? _configuration : new LogHiddenAttributes();
                lha.Hide(protocolName, className, attributeName);
                _configuration = lha;
            }
        }

        /// <summary>
        /// Unhide the attribute
        /// </summary>
        /// <param name="protocolName">the name of the message's protocol ("TServer")</param>
        /// <param name="className">the name of the message type, where this attribute exists ("RequestCallComplex")></param>
        /// <param name="attributeName">the name of the attribute to unhide ("Reason")</param>
        public static void UnhideAttribute(string protocolName, string className, string attributeName) {
            lock (typeof(ToStringHelper)) {
                LogHiddenAttributes lha = _configuration;
                // With no configuration there is nothing to unhide, so no empty instance is
                // created here.
                if (lha == null) return;
                lha.Unhide(protocolName, className, attributeName);
            }
        }

        /// <summary>
        /// Set the instance of LogHiddenAttributes as the ToStringHelper's configuration
        /// </summary>
        /// <param name="config">The instance of LogHiddenAttributes (NULL - clears all)</param>
        public static void SetHiddenAttributes(LogHiddenAttributes config) {
            lock (typeof (ToStringHelper)) {
                // Null becomes a fresh empty configuration rather than null, so later lookups
                // search an empty set instead of returning null early.
                _configuration = config != null ? config : new LogHiddenAttributes();
            }
        }
        #endregion Public methods

        #region Internal methods

        internal static AttributesLogHiddenList GetHiddenList(string protocolName) {
            // The field is read once into a local without locking, so a concurrent
            // SetHiddenAttributes cannot swap it between the null check and the lookup. A null
            // result means no configuration has ever been set.
            LogHiddenAttributes lha = _configuration;
            if (lha == null) {
                return null;
            }

            return lha.GetHiddenList(protocolName);
        }

        public static HashSet<string> GetHiddenAttributes(string protocolName, string className) {
            // Same unlocked snapshot as GetHiddenList. Callers such as ObjectToString treat a null
            // result as nothing hidden.
            LogHiddenAttributes lha = _configuration;
            if ( lha == null ) {
                return null;
            }

            return lha.GetHiddenAttributes(protocolName, className);
        }

        #endregion Internal methods

		#endregion Configuration

		#region Format and utility APIs
		//Support different protocol message factories
		internal static void AddFactory(IMessageFactory factory) {
			// Keyed by protocol name, so registering a second factory for the same name replaces
			// the first.
			factories[factory.ProtocolDescription.ProtocolName] = factory;
		}

		internal static IMessageFactory GetFactory(IDataSupport data) {
			// Only messages carry a protocol name here, so complex classes and other IDataSupport
			// objects get no factory and their codecs receive no protocol data.
			string protocolName = "";
			if (data is IMessage)
				protocolName = ((IMessage)data).ProtocolDescription.ProtocolName;
			if (protocolName != "" && factories.Contains(protocolName))
				return (IMessageFactory)factories[protocolName];
			else
				return null;
		}

		internal static String FormatProperty(AttributeInfo ai) {
			// Builds the left column as "Name [LogType]". Null gives an empty string so the line
			// can still be formed.
			if (ai != null)
				return ai.Name + " [" + ai.LogType + "]";
			else
				return string.Empty;
		}

		internal static bool IsHideable(AttributeInfo ai) {
			// Only the attribute's own flag is checked; callers also require the hide argument
			// before suppressing.
			return ai != null && ai.IsHidden;
		}

        /// <summary>
        /// Formats the log message.
        /// </summary>
        internal static void AppendLogValue(StringBuilder buffer, IComplexClass cc, int indent, bool hide, bool truncate) {
            AppendLogValue(buffer, cc, indent, hide, truncate, null);
        }

        /// <summary>
        /// Formats the log message.
        /// </summary>
        internal static void AppendLogValue(StringBuilder buffer, IComplexClass cc, int indent, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes) {
            // Null or non-IDataSupport input throws. The call goes to the five-argument
            // IDataSupport overload, which looks up the hidden list again from the object's own
            // protocol.
            if (!(cc is IDataSupport))
                throw new InvalidCastException();
            AppendLogValue(buffer, cc as IDataSupport, indent, hide, truncate);
        }

        /// <summary>
        /// Convert IMessage object properties to the log format
        /// </summary>
        /// <param name="mess">the message instance</param>
        /// <param name="hide">if TRUE - hide suppressed attributes</param>
        /// <param name="truncate">if TRUE - smart length truncate for big attributes</param>
        /// <returns>converted messaage</returns>
        public static string ToString(IMessage mess, bool hide, bool truncate) {
            // A null message skips the lookup; the four-argument overload then throws
            // InvalidCastException because null is not IDataSupport.
            AttributesLogHiddenList ahl = null;
            
            if (mess != null) {
                ahl = GetHiddenList(mess.ProtocolDescription.ProtocolName);
            }

            return ToString(mess, hide, truncate, ahl);
        }

        /// <summary>
        /// Convert IMessage object properties to the log format
        /// </summary>
        /// <param name="mess">IMessage object interface</param>
        /// <param name="hide">if TRUE - hide suppressed attributes</param>
        /// <param name="truncate">if TRUE - smart length truncate for big attributes</param>
        /// <param name="hiddenAttributes">the protocol-wide list of attributes that should be hidden</param>
        /// <returns>converted message</returns>
        public static string ToString(IMessage mess, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes) {
            if (!(mess is IDataSupport))
                throw new InvalidCastException();

            // The configuration is consulted only when the caller gave no list, and only when the
            // message has a protocol description.
            if (hiddenAttributes == null && mess.ProtocolDescription != null) {
                hiddenAttributes = GetHiddenList(mess.ProtocolDescription.ProtocolName);
            }

            StringBuilder buffer = new StringBuilder(4096);
            // Header line, e.g. "'RequestCallComplex' ('<id>')" followed by "message attributes:"
            // on its own line. The property lines follow at indent 0.
            buffer.AppendFormat("'{0}' ('{1}')\nmessage attributes:\n", mess.Name, mess.Id);
            AppendLogValue(buffer, (mess as IDataSupport), 0, hide, truncate, hiddenAttributes);

            return buffer.ToString();
        }

        /// <summary>
        /// Convert IComplexClass object properties to the log format
        /// </summary>
        /// <param name="cc">IComplexClass object</param>
        /// <param name="hide">if TRUE - hide suppressed attributes</param>
        /// <param name="truncate">if TRUE - smart length truncate for big attributes</param>
        /// <returns>converted complex class</returns>
        public static string ToString(IComplexClass cc, bool hide, bool truncate) {
            StringBuilder buffer = new StringBuilder(4096);
            // Resolves to the IComplexClass overload, so a null or non-IDataSupport argument
            // throws InvalidCastException instead of printing "<null>".
            ToStringHelper.AppendLogValue(buffer, (cc as IComplexClass), 0, hide, truncate);
            return buffer.ToString();
        }

        /// <summary>
        /// General interface for AppendLogValue: IComplexClass, ICollection
        /// </summary>
        public static void AppendLogValue(StringBuilder buffer, object logObject, int indent, bool hide, bool truncate) {
            AttributesLogHiddenList ahl = null;
            // Only messages get a hidden list at this level. Complex classes and collections pass
            // null, and the six-argument overload does no further lookup for them.
            IMessage m = logObject as IMessage;

            if(m != null) {
                ahl = GetHiddenList(m.ProtocolDescription.ProtocolName);
            }

            AppendLogValue(buffer, logObject, indent, hide, truncate, ahl);
        }

        /// <summary>
        /// General interface for AppendLogValue: IComplexClass, ICollection
        /// </summary>
        public static void AppendLogValue(StringBuilder buffer, object logObject, int indent, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes) {
            // Null prints "<null>" instead of throwing, unlike the IComplexClass and IMessage
            // entry points.
            if (logObject == null) {
                buffer.Append("<null>");
                return;
            }
            IMessage m = logObject as IMessage;

            // Repeats the lookup so that direct callers of this overload who pass null still get
            // the message's protocol list.
            if (m != null && hiddenAttributes == null) {
                hiddenAttributes = GetHiddenList(m.ProtocolDescription.ProtocolName);
            }

            // IDataSupport is tested first, so an object that is also a collection is formatted by
            // its properties, not its elements.
            if (logObject is IDataSupport) {
                AppendLogValue(buffer, logObject as IDataSupport, indent, hide, truncate, hiddenAttributes);
            }
            else if (logObject is ICollection) {
                AppendComplexClassCollection(buffer, logObject as ICollection, indent, hide, truncate, hiddenAttributes);
            }
            else {
                // Anything that is neither data nor a collection is rejected.
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Used for the IComplexClass members that are collection.
        /// Supported types are: IDataSupport and IPrintable
        /// </summary>
        internal static void AppendComplexClassCollection(StringBuilder buffer, ICollection collection, int indent, bool hide, bool truncate) {
            AppendComplexClassCollection(buffer, collection, indent, hide, truncate, null);
        }

        internal static void AppendComplexClassCollection(StringBuilder buffer, ICollection collection, int indent, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes) {
            // Layout at indent 1: a newline, then one tab and "{", then each element header at two
            // tabs with its body at three tabs, then the closing brace back at one tab.
            StringBuilder indentBuffer = CreateIndentBuffer(indent);

            buffer.Append("\n");
            buffer.Append(indentBuffer);
            buffer.Append("{\n");
            indent++;

            StringBuilder indentItem = CreateIndentBuffer(indent);
            indent++;

            int index=0;

            foreach (Object element in collection) {
                buffer.Append("\n");
                buffer.Append(indentItem);
                // For example "element[0] = RequestCallComplex: ". The index counts from zero in
                // enumeration order.
                buffer.AppendFormat("element[{0}] = {1}: \n",index, GetElementName(element));

                // Elements are dispatched in this order: data objects, then IPrintable objects,
                // then plain ToString.
                if (element is IDataSupport)
                    AppendLogValue(buffer, (element as IDataSupport), indent, hide, truncate, hiddenAttributes);
                else if (element is IPrintable)
                    (element as IPrintable).AppendLogValue(buffer, element, indent, hide, truncate);
                else
                    buffer.Append(element.ToString());

                index++;
            }
            
            buffer.Append("\n");
            buffer.Append(indentBuffer);
            buffer.Append("}\n");
        }

        private static string GetElementName(Object element) {
            // IComplexClass is tested before IMessage, so an object implementing both shows the
            // complex-class name. Elements that match neither, nor IPrintable, get an empty name.
            if (element is IComplexClass) {
                return (element as IComplexClass).Name;
            }
            else if (element is IMessage) {
                return (element as IMessage).Name;
            }
            else if (element is IPrintable) {
                return (element as IPrintable).GetLogType();
            }
            else {
                return string.Empty;
            }
        }

        /// <summary>
        /// One Space unit per level; zero or a negative indent yields an empty buffer.
        /// </summary>
        public static StringBuilder CreateIndentBuffer(int indent) {
            StringBuilder buffer = new StringBuilder(32);
            for (int index=0; index<indent; index++) {
                buffer.Append(Space);
            }
            return buffer;
        }

        /// <summary>
        /// Messages use their protocol description. Nested complex classes that implement
        /// IComplexClassEx use their own ProtocolName, and all other data gets a null list.
        /// </summary>
        internal static void AppendLogValue(StringBuilder buffer, IDataSupport data, int indent, bool hide, bool truncate) {
            AttributesLogHiddenList hiddenAttributes = null;
            IMessage m = data as IMessage;

            if (m != null) {
                hiddenAttributes = GetHiddenList(m.ProtocolDescription.ProtocolName);
            } else {
                IComplexClassEx cc = data as IComplexClassEx;
                if (cc != null) {
                    hiddenAttributes = GetHiddenList(cc.ProtocolName);
                }
            }

            AppendLogValue(buffer, data, indent, hide, truncate, hiddenAttributes);
        }

        internal static void AppendLogValue(StringBuilder buffer, IDataSupport data, int indent, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes) {
            try {
                StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(indent);
                // Stays null for non-message data, so the hidden list is queried with a null class
                // name for complex classes.
                string className = null;

                if (data is IMessage)
                    className = (data as IMessage).Name;

                // Enumeration holds the properties' SyncRoot, so writers that lock the same root
                // cannot change the collection while it is being walked.
                lock (data.Properties.SyncRoot) {
                    foreach (DictionaryEntry prop in data.Properties) {                      
                        // The protocol-wide list suppresses an attribute regardless of the hide
                        // argument. Such attributes are printed before the public or internal
                        // checks below.
                        if (hiddenAttributes != null && hiddenAttributes.IsAttributeHidden(className, prop.Key as string)) {
                           buffer.AppendFormat("{0}{1,-15} = {2}", indentBuffer, ToStringHelper.FormatProperty(data.AttrsInfo[prop.Key] as AttributeInfo), "[output suppressed]\n");
                        }
                        else {
                            // internal SDK attributes like 'Message length'
                            if (prop.Key.Equals("SDK_MessageLength")) {
                                // The length entry is written before the AttrsInfo lookup, because
                                // it is an SDK key rather than a described attribute.
                                buffer.Append(indentBuffer);
                                buffer.AppendFormat("MessageLength = {0} bytes\n", prop.Value);
                                continue;
                            }

                            AttributeInfo ai = data.AttrsInfo[prop.Key] as AttributeInfo;

                            // Attributes with no description, or marked for internal use, are
                            // never formatted by type. Raw values show their ID and raw text;
                            // anything else is labelled as a user-subscribed attribute.
                            if ( ai == null || ai.IsInternalUsage) {
                                buffer.Append(indentBuffer);
                                if (prop.Value is AttributeRawValue) {
                                    buffer.Append("Attribute ID='").Append(prop.Key).Append("' [").Append((prop.Value as AttributeRawValue).ToString(true)).AppendLine("]");
                                }
                                else {
                                    String nameType = prop.Key + " [" + prop.Value.GetType().Name + "]";
                                    buffer.AppendFormat("{0, -15} = <subscribed by user attribute>\n", nameType);
                                }
                                continue;
                            }

                            // Non-public attributes and null values produce no output line at all.
                            if(ai.IsPublic && prop.Value != null) {
                                StringBuilder valueBuffer = new StringBuilder();

                                if (prop.Value is IComplexClass) {
                                    IComplexClass cc = prop.Value as IComplexClass;
                                    // A nested complex class gets a header line and is formatted
                                    // one level deeper. The recursion goes through the
                                    // IComplexClass overload, which looks up the hidden list
                                    // again.
                                    valueBuffer.AppendFormat("{0,-15} = ComplexClass({1}):\n", (prop.Key as string), cc.Name);
                                    AppendLogValue(valueBuffer, cc, indent + 1, hide, truncate);
                                }
                                else {
                                    string valueString = "<null>";

                                    // The line format below adds no newline, so the suppressed
                                    // text carries its own.
                                    if(hide && IsHideable(ai)) {
                                        valueString = "[output suppressed]\n";
                                    }
                                    else {
                                        // A new codec is created for each attribute. It gets the
                                        // registered factory's protocol data when one exists, and
                                        // the message when the data is a message, then writes into
                                        // its own buffer.
                                        if (ai.HasCodec) {
                                            StringBuilder buf = new StringBuilder();
                                            IMessageFactory factory = GetFactory(data);
                                            ICustomTypeCodec codec = ai.CreateCodec();
                                            if (factory != null) {
                                                codec.SetProtocolData(factory.ProtocolData);
                                            }
                                            if (data is IMessage)
                                                codec.SetMessage((IMessage) data);
                                            // Note the codec takes truncate before hide, the
                                            // reverse of this class's parameter order.
                                            codec.AppendLogValue(buf, prop.Value, indent, truncate, hide);
                                            valueString = buf.ToString();
                                            
                                        } else {
                                            valueString = AttributeInfo.FormatSimpleType(prop.Value, truncate, data);
                                        }
                                    }

                                    // {0,-15} left-aligns the name and type in a column at least
                                    // 15 characters wide; longer labels are not cut.
                                    valueBuffer.AppendFormat("{0,-15} = {1}", ToStringHelper.FormatProperty(ai), valueString);
                                }

                                buffer.Append(indentBuffer);
                                buffer.Append(valueBuffer);
                            }
                        }
                    }

                    //Add log for not parsed attributes
                    if(data.LazyParser != null) {
                        // Attributes that are still unparsed are listed without being parsed.
                        // Under hide, those with IsHidden are left out entirely; the protocol
                        // hidden list is not consulted for them.
                        foreach(String name in data.LazyParser.GetNotParsed()) {
                            AttributeInfo ai = (AttributeInfo)data.LazyParser.GetAttributeInfo(name);
                            if(ai != null && ai.IsPublic) {
                                if(!(hide && IsHideable(ai))) {
                                    StringBuilder valueBuffer = new StringBuilder();
                                    valueBuffer.AppendFormat("{0,-15} = <value is not yet parsed>", ToStringHelper.FormatProperty(ai));
                                    buffer.Append(indentBuffer);
                                    buffer.Append(valueBuffer);
                                }
                            }
                        }
                    }
                 }
            } catch (OutOfMemoryException ex) {
                // On out-of-memory the whole buffer is cleared, including text the caller appended
                // earlier, and replaced by the error report.
                buffer.Length = 0;
                buffer.Append("[ToStringHelper.AppendLogValue] ").Append(ex.GetType().FullName).Append(":")
                    .Append(ex.Message).AppendLine("\n At:").AppendLine(ex.StackTrace);
            } catch (Exception ex) {
                // Any other exception keeps the partial output and appends the error. Formatting
                // of this object's remaining properties stops, but the exception is not passed to
                // the caller.
                buffer.AppendLine().Append("can't process DataSupport class cause exception: [").Append(ex.GetType().Name).Append("] ")
                    .AppendLine(ex.Message).Append("at: ").AppendLine(ex.StackTrace);
            }
        }
        #endregion

        #region Public format API
        public static string ObjectToString(Object data) {
            return ObjectToString(data, 0);
        }

        /// <summary>
        /// If, say, "Reason" is hidden for ("TServer", "RequestCallComplex"), this returns
        /// SuppressedMessage whatever the data is; otherwise it formats at indent 0.
        /// </summary>
        public static string ObjectToString(Object data, String protocolName, String className, String attrName) {
            HashSet<string> attrs = GetHiddenAttributes(protocolName, className);
            if (attrs != null && attrs.Contains(attrName)) {
                return ToStringHelper.SuppressedMessage;
            }
            else {
                return ObjectToString(data, 0); 
            }  
        }

        /// <summary>
        /// Same hidden-attribute check as the overload above, but keeps the caller's indent for
        /// values that are shown.
        /// </summary>
        public static string ObjectToString(Object data, int ident, String protocolName, String className, String attrName) {
            HashSet<string> attrs = GetHiddenAttributes(protocolName, className);
            if (attrs != null && attrs.Contains(attrName))
            {
                return ToStringHelper.SuppressedMessage;
            }
            else {
                return ObjectToString(data, ident);
            }   
        }

        public static string ObjectToString(Object data, int ident) {
            if (data == null) {
                return "<null>";
            }

            // The indent prefix is applied only to DateTime values and plain ToString output; byte
            // arrays are returned without it.
            String strIdent = ident > 0 ? CreateIndentBuffer(ident).ToString() : String.Empty;

            byte[] bytes = data as byte[];
            if (bytes != null) {
                return ToStringTools.ToString(bytes, true, 512);
            }

            else if (typeof(DateTime).Equals(data.GetType())) {
                // The exact type check matches only DateTime. The value is converted to UTC and
                // shown quoted, with milliseconds and a trailing Z.
                return strIdent + "\"" + ((DateTime)data).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "\"";
            }

            return strIdent + data.ToString();
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Maps protocol name to IMessageFactory. AddFactory fills it and GetFactory reads it.
        /// </summary>
        private readonly static Hashtable factories = new Hashtable();
        #endregion

        #region Attributes to hide configuration fields
        /// <summary>
        /// Null until the first configuration call. SetHiddenAttributes replaces it whole; the
        /// other setters change the existing instance.
        /// </summary>
        private static LogHiddenAttributes _configuration = null;
        #endregion

        #region Private constants
 /// <summary>
 /// The indent unit is one tab per level, despite the constant's name.
 /// </summary>
 private const String Space = "\t";
        #endregion
    }
}
