using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Describes single structure delta.
	/// </summary>
	public sealed class CfgDescriptionStructureDelta : CfgDescriptionStructure, ICfgClassOperationalInfo,
	                                                   ICfgNameOperationalInfo
	{
		private readonly CfgDescriptionClass _class;
		
		internal CfgDescriptionStructureDelta(
			XElement typeInfo,
			CfgDescriptionClass parent,
			int enumCode,
			int protocolVersion)
			: base(typeInfo, enumCode)
		{
			// The parent is linked to this delta before its type is checked.
			_class = parent;
			_class.Delta = this;

			// A delta structure may only describe a class carrying the Structure type flag.
			if (!SubjectClassDescription.IsCfgType(CfgTypeMask.Structure))
				throw new ArgumentException(String.Concat("Wrong type '", SubjectClassDescription.TypeMask, "' for delta structure's parent"));
		}

		#region Explicit interface implementation

		string ICfgNameOperationalInfo.Name
		{
			get { return Name; }
		}

		XName ICfgNameOperationalInfo.XName
		{
			get { return XName; }
		}

		#endregion

		/// <summary>
		/// Gets current class/delta description object.
		/// </summary>
		public CfgDescriptionClass ClassDescription
		{
			// Returns this delta itself rather than the subject structure.
			get { return this; }
		}

		/// <summary>
		/// Gets the name of the object associated with the current delta.
		/// </summary>
		public string SubjectName
		{
			get { return _class.Name; }
		}

		/// <summary>
		/// Gets the name of the object associated with the current delta represented as XName.
		/// </summary>
		public XName SubjectXName
		{
			get { return _class.XName; }
		}

		/// <summary>
		/// Gets class/object description.
		/// </summary>
		public CfgDescriptionClass SubjectClassDescription
		{
			get { return _class; }
		}

		/// <summary>
		/// The Delta flag is added after the Structure flag set by the base class.
		/// </summary>
		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Delta;
		}
	}
}
