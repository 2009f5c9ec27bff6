using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Represnet an attribute that is a list of classes (subject)
	/// For instance group-> agents is represented by a CfgDescriptionAttributeReferenceClassList
	/// </summary>
	public class CfgDescriptionAttributeReferenceClassList : CfgDescriptionAttributeReferenceClass, ICfgListOperationalInfo, ICfgListItemInfo
	{
		private CfgDescriptionAttributeReference deletedItemsAttributeDescription;
		private CfgDescriptionAttributeReference changedItemsAttributeDescription;
		private CfgDescriptionAttributeReference addedItemsAttributeDescription;

		internal CfgDescriptionAttributeReferenceClassList(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata):
			base(parent, attrInfo, index, metadata)
		{
		}

		#region ICfgListInfo Members

		/// <summary>
		/// Each item of the list is of the same type as the element in the list
		/// </summary>
		public string ItemName
		{
			get
			{
			    
				// Items are instances of the referenced class, so its name names each item.
				return Class.Name;
			}
		}
		
		/// <summary>
		/// Get the mapped attribute desription for attribute that stores deleted items
		/// </summary>
		public CfgDescriptionAttributeReference DeletedItemsAttributeDescription
		{
			get
			{
				// Each of the three delta lookups is cached on first success; Parent.Delta must be
				// assigned before any of them is read.
				if (deletedItemsAttributeDescription == null)
				{
					// The delta class stores removed items under an attribute whose mapping name
					// equals this list's Name.
					deletedItemsAttributeDescription =(CfgDescriptionAttributeReference) Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Remove);
				}
				return deletedItemsAttributeDescription;
			}
		}

		/// <summary>
		/// Get the mapped attribute desription for attribute that stores changed items
		/// </summary>
		public CfgDescriptionAttributeReference ChangedItemsAttributeDescription
		{
			get
			{
				if (changedItemsAttributeDescription == null)
				{
					// Unlike link lists, class lists support changed items, since their entries
					// carry editable fields.
					changedItemsAttributeDescription =(CfgDescriptionAttributeReference) Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Change);
				}
				return changedItemsAttributeDescription;
			}
		}

		/// <summary>
		/// Get the mapped attribute desription for attribute that stores added items
		/// </summary>
		public CfgDescriptionAttributeReference AddedItemsAttributeDescription
		{
			get
			{
				if (addedItemsAttributeDescription == null)
				{
					// Added items are matched by the same Name with the Add operation.
					addedItemsAttributeDescription = (CfgDescriptionAttributeReference)Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Add);
				}
				return addedItemsAttributeDescription;
			}
		}
		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			// List is combined with the Class flag set by the base.
			TypeMask |= CfgTypeMask.List;
		}

		protected internal override void setComparer()
		{
			// List items are compared with the value comparer rather than the referenced class's
			// key comparer.
			Comparer = CfgMetadata.GetComparer<CfgValueComparer>() as CfgValueComparer;
		}
	}
}
