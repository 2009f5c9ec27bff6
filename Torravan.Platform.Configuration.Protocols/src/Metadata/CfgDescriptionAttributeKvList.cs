/*
 * Describes a key-value list attribute. It is a reference attribute that points to no class,
 * carries the List and KvList type flags and compares items with a key comparer. It also exposes
 * the delta-list attribute descriptions for removed, changed and added items. Each of those three
 * is looked up on the parent's delta class description by this attribute's name and the matching
 * operation, then kept for later calls.
 */
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// This is the Description of a single property of a <seealso cref="CfgDescriptionClass"/>
    /// </summary>
    public class CfgDescriptionAttributeKvList : CfgDescriptionAttributeReference, ICfgListOperationalInfo, ICfgListItemInfo
    {        
        #region public instance properties
        internal CfgDescriptionAttributeKvList(CfgDescriptionClass parent, XElement attrInfo, int index)
            : base(parent, attrInfo, index, null)
        {            
        }

        #region implicit ICfgListItemInfo properties

        public string ItemName 
        {
            get
            {
                // Items of this list have no separate item name, so this is always null.
                return null;
            }
        }
        #endregion
        
        #region implicit ICfgListOperationalInfo properties
        private CfgDescriptionAttributeReference deletedItemsAttributeDescription;
        public CfgDescriptionAttributeReference DeletedItemsAttributeDescription
        {
            get
            {
                // Looked up on first use and then cached. A null result is not cached, so the
                // lookup repeats on the next access. A result that is not a
                // CfgDescriptionAttributeReference throws InvalidCastException at the cast.
                if (deletedItemsAttributeDescription == null)
                {
                    deletedItemsAttributeDescription = (CfgDescriptionAttributeReference)Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Remove);
                }
                return deletedItemsAttributeDescription;
            }
        }

        private CfgDescriptionAttributeReference changedItemsAttributeDescription;
        public CfgDescriptionAttributeReference ChangedItemsAttributeDescription
        {
            get
            {
                if (changedItemsAttributeDescription == null)
                {
                    // Same lazy lookup as the removed-items description, using
                    // CfgOperation.Change.
                    changedItemsAttributeDescription = (CfgDescriptionAttributeReference)Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Change);
                }
                return changedItemsAttributeDescription;
            }
        }

        private CfgDescriptionAttributeReference addedItemsAttributeDescription;
        public CfgDescriptionAttributeReference AddedItemsAttributeDescription
        {
            get
            {
                if (addedItemsAttributeDescription == null)
                {
                    // Same lazy lookup as the removed-items description, using CfgOperation.Add.
                    addedItemsAttributeDescription = (CfgDescriptionAttributeReference)Parent.Delta.ClassDescription.GetDeltaListAttribute(Name, CfgOperation.Add);
                }
                return addedItemsAttributeDescription;
            }
        }
        #endregion

        #endregion

        #region inherited category* methods

        protected internal override void setTypeMask()
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.List | CfgTypeMask.KvList;            
        }

        protected internal override void setReference(XElement attrInfo, CfgMetadata metadata)
        {            
            // The XML and metadata arguments are ignored, and Class is set to null instead of
            // being resolved to a referenced class.
            Class = null;
        }

        protected internal override void setComparer()
        {
            // Items are compared by key through the CfgKvKeysComparer obtained from CfgMetadata.
            Comparer = CfgMetadata.GetComparer<CfgKvKeysComparer>();
        }
        #endregion
    }

}
