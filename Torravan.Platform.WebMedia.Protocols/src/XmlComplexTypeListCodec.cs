using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols
{
	/// <summary>
	/// Base codec for XML attributes that hold a list of complex values. Each child element becomes
	/// a new object appended to a list in the message properties.
	/// </summary>
	internal abstract class XmlComplexTypeListCodec : NoDataCodec,
					IXmlStructureHandler, ICustomPackager
	{
        private IMessage message;
		/// <summary>
		/// Context specific data.
        /// Protocol data observer could define own protocol data type but-
        /// at least may be used to check data for null
		/// </summary>
		protected object protocolData;

		#region methods

		/// <summary>
		/// Allow codec to determine the complex element should be processed
		/// or ignored. Special struct marker "IGNORED" is used to do that.
		/// Sub-classes may use callers state to change the value of struct marker.
		/// </summary>
		/// <param name="state">state from calller</param>
		/// <param name="attributeId">id of the attribute</param>
		/// <param name="complexElement">XML element that coresponds to complex value</param>
		/// <returns>true is this element should be processed</returns>
		public virtual bool NeedsProcessing(object state, String attributeId, XmlElement complexElement) {
			// The default processes every element. Subclasses can override this to skip some.
			return true;
		}

        /// <summary>
        /// State can be whatever used byt message but should be used 
        /// somehow to store complex elements for future use.
        /// </summary>
        /// <param name="state">state from calller</param>
        /// <param name="attributeId">attribute id</param>
		public virtual object OnComplexAttribute(object state, string attributeId, XmlElement complexElement) {
            // The object is created and appended to the list before it is returned. The parser
            // then fills it, so the list holds the same instance.
            IComplexClass complex = CreateComplexType(state, attributeId);
            Append(state, attributeId, complex);
		    return complex;
		}

		/// <summary>
		/// State can be whatever used byt message but should be used 
        /// somehow to store complex elements for future use. 
		/// </summary>
		/// <param name="state">state from calller</param>
        /// <param name="attributeId">Attibute id</param>
		public object OnComplexEnd(object state, string attributeId) {
			// Returns the state unchanged, so the caller goes on with the same context after the
			// element ends.
			return state;
		}

	    /// <summary>
		/// There is nothing to do with those elements 
		/// in context of this codec.
		/// </summary>
		/// <param name="customTypeObject">object to encode</param>
		/// <param name="id">attribute id</param>
		/// <param name="transport">message transport</param>
		/// <param name="transportState">transport state, returned unchanged</param>
		public override object EncodeForConnection(object customTypeObject, string id,
				IMessageTransport transport, object transportState) {
			// Writes nothing. The list is built only on the decode side.
			return transportState;
		}

		public override void EncodeToXml(
    						Object customTypeObject, ref XmlElement attributeElement) {}

		/// <summary>
		/// Decodes custom type from XML document element.
		/// </summary>
		/// <param name="attributeElement">attribute element</param>
		/// <returns>decoded custom type</returns>
		public override object DecodeFromXml(XPathNavigator attributeElement,
    										AttributeInfo ai) {
			// Returns an empty list. The items are filled in later through the structure-handler
			// callbacks, not from this element.
			return CreateList(null, null);
		}

		#region interface IXmlStructureHandler

        /// <summary>
        /// There is nothing to do with those elements 
        /// in context of this codec.
        /// </summary>
        /// <param name="id">attribute id</param>
        /// <param name="value">value to set</param>
		public void OnAttribute(String id, Object value) {}


	    /// <summary>
	    /// Signal message attributes are parsed
	    /// &amp; No further data is required for message
	    /// to be complete
	    /// </summary>
	    public void OnMessageStart(IMessage message) {
	        // Only keeps the current message, and Dispose clears it.
	        this.message = message;
	    }

	    /// <summary>
		/// Nothing is left to do when the message ends.
		/// </summary>
		public void OnMessageEnd()
        {
		}

		#endregion

		#endregion

        #region Abstracts

        protected abstract IComplexClass CreateComplexType(object state, String attributeId);
        protected abstract IList CreateList(object state, string attributeId);

        #endregion
        #region Overrides

        protected virtual void Append(object state, String attributeId, IComplexClass complex)
        {
            // When the attribute cannot be resolved there is no list, and the new object is
            // silently dropped.
            IList list = GetList(state, attributeId);
            if (list != null)
            {
                list.Add(complex);
            }
        }

        protected virtual IList GetList(object state, String attributeId)
        {
            // State must implement IDataSupport, or this cast throws.
            IDataSupport ds = (IDataSupport) state;
            String localName;
            AttributeInfo ai = ProtocolMessagePackagerImpl.AttributeById(ds, attributeId, out localName);
            if (ai != null) {
                // The list is looked up and stored under localName.
                IList ns = ds.Properties[localName] as IList;
                if (ns == null) {
                    ds.Properties[localName] = ns = CreateList(state, attributeId);
                }
                return ns;
            }
            return null;
        }

        #endregion

        public override String GetLogType() {
            return "str";
        }

		public override void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
			// hide and truncate are passed on in swapped order compared with this method's
			// parameters.
			ToStringHelper.AppendLogValue(buf, customTypeObject, indent, hide, truncate);
		}

		public override void SetProtocolData(Object protocolData) {
            this.protocolData = protocolData;
			// The data is stored locally before the base also gets it.
			base.SetProtocolData(protocolData);
		}

        public virtual void Dispose()
        {
            message = null;
            protocolData = null;
        }
    }
}
