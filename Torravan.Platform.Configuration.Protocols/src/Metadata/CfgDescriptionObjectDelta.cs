using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Describes single object delta.
	/// </summary>
	public sealed class CfgDescriptionObjectDelta : CfgDescriptionObject, ICfgClassOperationalInfo, ICfgNameOperationalInfo
	{
		private readonly CfgDescriptionClass _class;
		
		internal CfgDescriptionObjectDelta(
			XElement typeInfo,
			CfgDescriptionClass parent,
			int enumCode,
			int protocolVersion)
			: base(typeInfo, enumCode)
		{
			// The parent's Delta link is set before the type check, so a parent rejected below
			// still ends up pointing at this instance.
			_class = parent;
			_class.Delta = this;

			// A delta object may only describe a class carrying the Object type flag; any other
			// parent is rejected with ArgumentException.
			if (!SubjectClassDescription.IsCfgType(CfgTypeMask.Object))
				throw new ArgumentException(String.Concat("Wrong type '", SubjectClassDescription.TypeMask, "' for delta object's parent"));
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
			// The delta is its own class description; the subject class is reached through
			// SubjectClassDescription.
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
		/// Gets the name of the object associated with the current delta represented as <see cref="XName"/>.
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
		/// Adds the Delta flag on top of whatever the base class sets, so the mask keeps both the
		/// base and the delta flags.
		/// </summary>
		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Delta;
		}
	}
}
