using System;
using System.Text;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Used to encapsulate contact information.
    /// The only mandatory value from these attributes is the ContactId. Others are optional when sent from the client.
    /// The calculated attribute CreateDate and ModifyDate are never sent from the client. They are only returned from events.
    /// The set of attributes may be extended and is decided upon by the implementing Contact Server. Any attributes can be sent from the client.
    /// The values are retrieved in the User to format provided in the signature of this method.
    /// The server does not try to interprete the passed value.
    /// The in-memory value used on the contact server is in the format specified by the passed signature.
    /// The value stored into the database is in the format specified by the passed signature.
    /// The broadcasted value to all events consumers is in the format specified by the passed signature.
    /// The value returned with a query is in the format specified by the passed signature.
    /// </summary>
    [Serializable]
    public class ContactInfo : AbstractPrintable
    {

        #region Private Properties

        /// <summary>
        /// Plain fields rather than the keyed message store, because this is a nested structure and
        /// not a message.
        /// </summary>
        private string id;
        private NullableInt tenantId;
        private NullableBool isExternalResource;
        private NullableDateTime createdDate;
        private NullableDateTime modifiedDate;
        private AttributesList attributes;  

        #endregion

        #region Public Properties

        /// <summary>
        /// A string containing a unique identifier for the contact.
        /// </summary>
        [XmlSerializable]
        public String ContactId
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Primary key for tenant sharing. Tenant that owns the contact. 
        /// The NULL value is not considered the same or equal to regular value.
        /// </summary>
        [XmlSerializable]
        public NullableInt TenantId
        {
            get { return this.tenantId; }
            set { this.tenantId = value; }
        }

        /// <summary>
        /// The contact is a resource created in a remote relational database (and therefore updated by an external application).
        /// </summary>
        [XmlSerializable]
        public NullableBool IsExternalResource
        {
            get { return this.isExternalResource; }
            set { this.isExternalResource = value; }
        }

        /// <summary>
        /// Date of creation of the contact (in UTC).
        /// </summary>
        [XmlSerializable]
        public NullableDateTime CreatedDate
        {
            get { return this.createdDate; }
            set { this.createdDate = value; }
        }

        /// <summary>
        /// Date of modification of the contact (in UTC).
        /// </summary>
        [XmlSerializable]
        public NullableDateTime ModifiedDate
        {
            get { return this.modifiedDate; }
            set { this.modifiedDate = value; }
        }

        /// <summary>
        /// A list of attributes that can be changed.
        /// The list of attribute (name-value pairs) to attach/detach to the contact.
        /// The name must be unique and preferably use keys of contact profile.
        /// The value must be non-blank string.
        /// If the empty value is sent from the client it means that the value must be detached from the contact.
        /// </summary>
        [XmlSerializable]
        public AttributesList Attributes
        {
            get { return this.attributes; }
            set { this.attributes = value; }
        }

        #endregion 
    
        #region Printable
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            // Delegates with zero indentation so that top-level and nested printing share one
            // format.
            return ToString(0);
        }
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <param name="ident">identation of the string</param> 
        /// <returns>string representation of the object
        /// </returns>
        public override string ToString(int ident)
        {
            StringBuilder body = new StringBuilder();
            // Output starts with a newline so that, when nested under a parent "Attributes=" style
            // line, the fields begin on their own lines.
            body.Append("\n");
            StringBuilder inc_ident = ToStringHelper.CreateIndentBuffer(ident);
            // Fields that were never set (null) are left out entirely rather than printed as
            // empty, so the output shows only what was supplied.
            if (this.id != null) 
                body.AppendFormat("{0}Id={1}\n", inc_ident, id.ToString());
            if (this.tenantId != null) 
                body.AppendFormat("{0}TenantId={1}\n", inc_ident, tenantId.ToString());
            if (this.isExternalResource != null) 
                body.AppendFormat("{0}IsExternalResource={1}\n", inc_ident, isExternalResource.ToString());
            if (this.createdDate != null) 
                body.AppendFormat("{0}CreatedDate={1}\n", inc_ident, createdDate.ToString());
            if (this.modifiedDate != null) 
                body.AppendFormat("{0}ModifiedDate={1}\n", inc_ident, modifiedDate.ToString());
            if (this.attributes != null) 
                body.AppendFormat("{0}Attributes={1}\n", inc_ident, attributes.ToString(ident+1));
            return body.ToString();
        }            
        #endregion
    }
}
