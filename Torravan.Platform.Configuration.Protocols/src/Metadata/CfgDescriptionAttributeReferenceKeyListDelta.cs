/*
 * Describes an integer or string list attribute whose items are keys of a class reached through
 * the parent delta class's subject class. The constructor picks Integer or String from "style" and
 * derives ItemName from that choice. setReference takes Class from the subject attribute named by
 * "mapping" instead of resolving "ref". The type mask also carries List and Delta.
 */
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Description for a list of object or structure
	/// </summary>
	public sealed class CfgDescriptionAttributeReferenceKeyListDelta: CfgDescriptionAttributeReference, ICfgListItemInfo, ICfgAttributeOperationalInfo
	{
		private const string IntegerItemName = "IntID";
		private string itemName;

		internal CfgDescriptionAttributeReferenceKeyListDelta(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata) :
			base(parent, attrInfo, index, metadata)
		{
			// Only the exact style "intlist" adds Integer; any other style, such as "strlist",
			// adds String.
			TypeMask |= (attrInfo.Attribute("style").Value == "intlist" ? CfgTypeMask.Integer : CfgTypeMask.String);
			// For a string list, ItemName is the "ref" value, which must then be present;
			// otherwise it is the fixed "IntID".
			itemName = IsCfgType(CfgTypeMask.String)
				? attrInfo.Attribute("ref").Value
				: IntegerItemName;
		}

		#region ICfgListInfo Members

		/// <summary>
		/// Each item of the list is bound to its type. If it is of type integer returns "IntID" otherwise this is the object'name
		/// </summary>
		public string ItemName
		{
			get { return itemName; }
		}

		#endregion //ICfgListInfo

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

		public string SubjectName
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
			// The mapped subject attribute must be a CfgDescriptionAttributeReference, or the cast
			// throws; its Class becomes this list's Class.
			Class = ((CfgDescriptionAttributeReference)((ICfgClassOperationalInfo) Parent).SubjectClassDescription[attrInfo.Attribute("mapping").Value]).Class;
		}

		protected internal override void setComparer()
		{
			Comparer = CfgMetadata.GetComparer<CfgValueComparer>() as CfgValueComparer;
		}
	}
}
