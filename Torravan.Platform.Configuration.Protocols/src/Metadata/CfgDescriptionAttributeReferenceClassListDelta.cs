/*
 * Describes a list attribute inside a delta class whose items are instances of a referenced class.
 * Its type mask carries the List, Delta and Class flags, and its values are compared through
 * CfgValueComparer. The subject attribute is found by MappingName in the parent delta class's
 * subject class, and the referenced class is resolved as in the base class but must not be null.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Represent a reference attribute in a Delta class
	/// </summary>
	public sealed class CfgDescriptionAttributeReferenceClassListDelta : CfgDescriptionAttributeReferenceClass, ICfgListItemInfo, ICfgAttributeOperationalInfo
	{
		internal CfgDescriptionAttributeReferenceClassListDelta(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata) :
			base(parent, attrInfo, index, metadata)
		{
		}

		#region ICfgListItemInfo Members

		/// <summary>
		/// Since delta classes do not have a subject equivalent, use the delta class's name
		/// </summary>
		public string ItemName
		{
			get { return Class.Name; }
		}
		#endregion

		#region ICfgAttributeOperationalInfo members

		string ICfgNameOperationalInfo.Name
		{
			get
			{
				return Name;
			}
		}

		XName ICfgNameOperationalInfo.XName
		{
			get
			{
				return XName;
			}
		}
		public CfgDescriptionAttribute AttributeDescription
		{
			get
			{
				return this;
			}
		}
		public String SubjectName
		{
			get
			{
				// SubjectName and SubjectXName each repeat the lookup in
				// SubjectAttributeDescription on every call.
				return SubjectAttributeDescription.Name;
			}
		}
		public XName SubjectXName
		{
			get
			{
				return SubjectAttributeDescription.XName;
			}
		}

		public CfgDescriptionAttribute SubjectAttributeDescription
		{
			get
			{
				// Parent must implement ICfgClassOperationalInfo, or this cast throws
				// InvalidCastException.
				return ((ICfgClassOperationalInfo)Parent).SubjectClassDescription[MappingName];
			}
		}
		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.List | CfgTypeMask.Delta;
		}

		protected internal override void setReference(XElement attrInfo, CfgMetadata metadata)
		{
			base.setReference(attrInfo, metadata);

            // An unresolved "ref" is rejected here with a NullReferenceException.
            if (Class == null)
            {
                throw new NullReferenceException("reference cannot be null");
            }
		}

		protected internal override void setComparer()
		{
			Comparer = CfgMetadata.GetComparer<CfgValueComparer>() as CfgValueComparer;
		}
	}
}
