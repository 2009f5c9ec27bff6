/*
 * Describes an attribute whose value refers to another configuration class, resolved by name from
 * the element's "ref" attribute through the metadata. After the base constructor returns, the
 * referenced class's category (object, structure or schema) is copied into this attribute's type
 * mask, and any other category is rejected. For a plain class reference, Name gives the referenced
 * class's name while SchemaName keeps the attribute's own declared name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	
	/// <summary>
	/// Descripton for a Configuration Server class
	/// </summary>
	public class CfgDescriptionAttributeReferenceClass : CfgDescriptionAttributeReference
	{
		internal CfgDescriptionAttributeReferenceClass(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata) :
			base(parent, attrInfo, index, metadata)
		{
			// Class must already be resolved here. Because the tests use else-if, a class matching
			// several categories adds only the first one found.
			if (Class.IsCfgType(CfgTypeMask.Object))
			{
				TypeMask |= CfgTypeMask.Object;
			}
			else if(Class.IsCfgType(CfgTypeMask.Structure))
			{
				TypeMask |= CfgTypeMask.Structure;
			}
			else if(Class.IsCfgType(CfgTypeMask.Schema))
			{
				TypeMask |= CfgTypeMask.Schema;
			}
			else
			{
				throw new NotSupportedException("Type '" + Class.TypeMask + "' is invalid for a class reference attribute");
			}
		}

		#region Properties
		public IEnumerable<CfgDescriptionAttribute> Keys
		{
			get{return Class.Keys;}
		}
        #endregion

        public override string SchemaName
        {
            get
            {
                if (IsCfgType(CfgTypeMask.Class) && !IsCfgType (CfgTypeMask.Link | CfgTypeMask.List))
                {
                    return base.Name;
                }
                return base.SchemaName;
            }
        }

        public override string Name
        {
            get
            {
                if (IsCfgType(CfgTypeMask.Class) && !IsCfgType (CfgTypeMask.Link | CfgTypeMask.List))
                {
                    return Class.Name;
                }
                return base.Name;
            }
        }
		

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Class;
		}


		
		protected internal override void setReference(XElement attrInfo, CfgMetadata metadata)
		{
			// A missing "ref" attribute passes null to GetClass instead of failing at this point.
			Class = metadata.GetClass<CfgDescriptionClass>(attrInfo.Attribute("ref") != null ? attrInfo.Attribute("ref").Value : null);
		}
	}
}
