using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Description of a link list attribute
	/// </summary>
	public class CfgDescriptionAttributeReferenceLinkList : CfgDescriptionAttributeReferenceLink, ICfgListOperationalInfo, ICfgListItemInfo
	{
		/// <summary>
		/// Link list items are keyed by their database id, so the item name is always this fixed
		/// string.
		/// </summary>
		private const string Dbid = "DBID";
		private CfgDescriptionAttributeReference deletedItemsAttributeDescription;
		private CfgDescriptionAttributeReference addedItemsAttributeDescription;

		internal CfgDescriptionAttributeReferenceLinkList(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata):
			base(parent, attrInfo, index, metadata)
		{
		}

		#region ICfgListInfo Members

		public string ItemName
		{
			get { return Dbid; }
		}

		/// <summary>
		/// Get the attribute's description storing the ids of deleted links
		/// </summary>
		public CfgDescriptionAttributeReference DeletedItemsAttributeDescription
		{
			get
			{
				// Resolved on first use and cached; requires Parent.Delta to be set by then, and a
				// null lookup result is looked up again on every call.
				if (deletedItemsAttributeDescription == null)
				{
					// The delta class holds the removed-ids attribute under a mapping name equal
					// to this attribute's Name.
					deletedItemsAttributeDescription = (CfgDescriptionAttributeReference) Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, (CfgOperation.Remove));
				}
				return deletedItemsAttributeDescription;
			}
		}

		/// <summary>
		/// Changes are not applied to link lists, use add and remove instead
		/// </summary>
		public CfgDescriptionAttributeReference ChangedItemsAttributeDescription
		{
			get
			{
				// Callers must branch on list kind before asking for changed items; this getter
				// never returns.
				throw new NotSupportedException("An item of a link list cannot be changed");
			}
		}

		/// <summary>
		/// Get the attribute's description storing the ids of new links
		/// </summary>
		public CfgDescriptionAttributeReference AddedItemsAttributeDescription
		{
			get
			{
				if (addedItemsAttributeDescription == null)
				{
					// Same lazy lookup as the removed side, matched by Name and the Add operation.
					addedItemsAttributeDescription = (CfgDescriptionAttributeReference) Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Add);
				}
				return addedItemsAttributeDescription;
			}
		}
		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			// Adds the List flag on top of the link flags set by the base.
			TypeMask |= CfgTypeMask.List;
		}

		protected internal override void setComparer()
		{
			// Items are compared as plain values, not by object keys.
			Comparer = CfgMetadata.GetComparer<CfgValueComparer>() as CfgValueComparer;
		}
	}
}
