/*
 * Describes a link list attribute inside a delta class, adding List and Delta to the link type
 * mask and comparing values with CfgValueComparer. When "linkType" is given, its referenced class
 * comes from the base link resolution. Otherwise it comes from the subject attribute that
 * MappingName selects in the parent's subject class, and an unresolved class is rejected.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Description for a link list
	/// </summary>
	public class CfgDescriptionAttributeReferenceLinkListDelta : CfgDescriptionAttributeReferenceLink, ICfgListItemInfo, ICfgAttributeOperationalInfo
	{
		internal CfgDescriptionAttributeReferenceLinkListDelta(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata):
			base(parent, attrInfo, index, metadata)
		{
		}

		#region ICfgListItemInfo Members

		/// <summary>
		/// Delta link lists don't have an associated subject attribute: return the referenced class's name
		/// </summary>
		public string ItemName
		{
			get { return Class.Name; }
		}

		#endregion //ICfgListItemInfo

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
				// Parent must implement ICfgClassOperationalInfo, and SubjectName and SubjectXName
				// repeat this lookup on each call.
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
			if (attrInfo.Attribute("linkType") != null)
			{
				base.setReference(attrInfo, metadata);
			}
			else
			{
				// Without "linkType", Parent and MappingName must already be set here, and the
				// subject attribute must be a CfgDescriptionAttributeReference for the cast to
				// succeed.
				Class = ((CfgDescriptionAttributeReference)SubjectAttributeDescription).Class;
			}

            if (Class == null)
            {
                throw new ArgumentException("TEMP!!");
            }
		}

		protected internal override void setComparer()
		{
			Comparer = CfgMetadata.GetComparer<CfgValueComparer>() as CfgValueComparer;
		}
	}
}
