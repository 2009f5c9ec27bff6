using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Represent a reference attribute in a Delta class for CfgObject => see order of process is important (sort atts)
	/// </summary>
	public sealed class CfgDescriptionAttributeReferenceClassDelta : CfgDescriptionAttributeReferenceClass, ICfgAttributeOperationalInfo
	{
		private readonly string xmlName;

		internal CfgDescriptionAttributeReferenceClassDelta(CfgDescriptionClass parent, XElement attrInfo, int index, CfgMetadata metadata) :
			base(parent, attrInfo, index, metadata)
		{
			// In a delta class the attribute is named after the referenced class, while the XML
			// element name is kept separately for SchemaName.
			Name = attrInfo.Attribute("ref").Value;
			xmlName = attrInfo.Attribute("name").Value;
		}

		/// <summary>
		/// Returns the name of this atribute on the XML level 
		/// </summary>
		public override string SchemaName
		{
			// Overrides the base rule so the XML-level name always comes from the "name"
			// attribute.
			get { return xmlName; }
		}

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

		/// <summary>
		/// Get the name of the subject attribute
		/// </summary>
		public String SubjectName
		{
			get
			{
				// The subject name comes from the referenced delta class's subject class, so Class
				// must implement ICfgClassOperationalInfo.
				return ((ICfgClassOperationalInfo)Class).SubjectClassDescription.Name;
			}
		}

		/// <summary>
		/// Get the XName of the subject attribute
		/// </summary>
		public XName SubjectXName
		{
			get
			{
				return ((ICfgClassOperationalInfo)Class).SubjectClassDescription.XName;
			}
		}

		public CfgDescriptionAttribute SubjectAttributeDescription
		{
			get
			{
				// Looks up the attribute named after the referenced subject class in the parent
				// delta class's subject class.
				return ((ICfgClassOperationalInfo)Parent).SubjectClassDescription[SubjectName];
			}
		}
		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			// Adds the Delta flag after the class reference flags from the base.
			TypeMask |= CfgTypeMask.Delta;
		}
	}
}
