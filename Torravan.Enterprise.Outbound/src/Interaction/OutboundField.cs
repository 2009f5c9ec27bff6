/*
 * Holds four settings of an outbound field (name, tenant id, custom type and mandatory flag) as
 * plain get/set properties over private fields, with no checks on the values. Copies are made two
 * ways: ShallowCopy clones the fields directly, and DeepCopy runs the copy constructor, which
 * reads each value through the IOutboundField properties and so also accepts other implementations
 * of that interface. ToString builds a one-line summary, and ISerializable is declared but its
 * only method throws.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Interaction
{
    /// <summary>
    /// 
    /// </summary>
    public class OutboundField
        : Torravan.Enterprise.Model.Interaction.IOutboundField,
          IShallowCopy<Torravan.Enterprise.Model.Interaction.IOutboundField>,
          IDeepCopy<Torravan.Enterprise.Model.Interaction.IOutboundField>,
          ISerializable
    {
        /// <summary>
        /// 
        /// </summary>
        public OutboundField()
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="outboundField"></param>
        public OutboundField(Torravan.Enterprise.Model.Interaction.IOutboundField outboundField)
        {
            // A null source is accepted and yields a field with default values: null Name and
            // CustomType, TenantDBID 0 and IsMandatory false.
            if (outboundField != null)
            {
                CustomType = outboundField.CustomType;
                IsMandatory = outboundField.IsMandatory;
                Name = outboundField.Name;
                TenantDBID = outboundField.TenantDBID;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null Name or CustomType print as "<empty>"; e.g. Name "Phone", tenant 101, no type
            // and not mandatory give OutboundField (Name=Phone, TenantDBID=101, Custom
            // Type=<empty>, Mandatory=False).
            string retValue = "OutboundField (";

            retValue += "Name=" + ((m_Name != null) ? m_Name : "<empty>");
            retValue += ", TenantDBID=" + m_TenantDBID;
            retValue += ", Custom Type=" + ((m_CustomType != null) ? m_CustomType.ToString() : "<empty>");
            retValue += ", Mandatory=" + m_IsMandatory;
            retValue += ")";

            return retValue;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Torravan.Enterprise.Model.Interaction.IOutboundField ShallowCopy()
        {
            // MemberwiseClone copies the four fields as they are, so the clone refers to the same
            // Type object; the as-cast cannot yield null because the clone has this object's
            // runtime type, which implements the interface.
            return MemberwiseClone() as Torravan.Enterprise.Model.Interaction.IOutboundField;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Torravan.Enterprise.Model.Interaction.IOutboundField DeepCopy()
        {
            // Every field is a value or a reference to a string or Type object, so the copy
            // constructor gives the same result as ShallowCopy; it reads through the interface
            // properties rather than the fields.
            return new OutboundField(this);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Throws on every call, so serialization that goes through ISerializable cannot
            // complete for this type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public int TenantDBID
        {
            get { return m_TenantDBID; }
            set { m_TenantDBID = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Type CustomType
        {
            get { return m_CustomType; }
            set { m_CustomType = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool IsMandatory
        {
            get { return m_IsMandatory; }
            set { m_IsMandatory = value; }
        }

        private string m_Name;
        private int m_TenantDBID;
        private Type m_CustomType;
        private bool m_IsMandatory;
    }
}
