/*
 * Describes configuration object classes, adding the Object flag to the Class flag set by the
 * base. The brief-info variant adds BriefInfo on top of both.
 */
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Represent a configuration server object.
	/// </summary>
	public class CfgDescriptionObject: CfgDescriptionClass, ICfgEnum<CfgObjectType>
	{		
		internal CfgDescriptionObject(XElement typeInfo, int enumCode) : base(typeInfo, enumCode) { }

		#region ICfgEnum members

		public CfgObjectType CfgEnum
		{
			get
			{
				// Reads the class's numeric enum code as a CfgObjectType.
				return (CfgObjectType) (ClassEnum);
			}
		}

		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Object;
		}
	}

    /// <summary>
    /// Represent a configuration server object.
    /// </summary>
    public class CfgDescriptionObjectBriefInfo : CfgDescriptionObject
    {
        internal CfgDescriptionObjectBriefInfo(XElement typeInfo, int enumCode) : base(typeInfo, enumCode) { }

        protected internal override void setTypeMask()
        {
            base.setTypeMask();
            // base.setTypeMask runs first, so the Class and Object flags are kept.
            TypeMask |= CfgTypeMask.BriefInfo;
        }
    }    
}
