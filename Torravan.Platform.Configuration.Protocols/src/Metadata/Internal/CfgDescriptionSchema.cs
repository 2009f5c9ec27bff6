/*
 * Describes a schema as a structure whose type mask also carries the Schema flag. The constructor
 * takes the name and optional id from the XML and does not read an alias.
 */
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Metadata;

namespace Torravan.Platform.Configuration.Protocols.Metadata.Internal
{
	internal sealed class CfgDescriptionSchema : CfgDescriptionStructure
	{
		internal CfgDescriptionSchema(XElement typeInfo, int enumCode)
			: base(typeInfo.Attribute("name").Value,
			       enumCode,
			       typeInfo.Attribute("id") != null ? typeInfo.Attribute("id").Value : null,
			       380)
		{
		}

		protected internal override void setTypeMask()
		{
			// Running the base first keeps the inherited and Structure flags, so Schema is added
			// to them rather than replacing them.
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Schema;
		}
	}
}
