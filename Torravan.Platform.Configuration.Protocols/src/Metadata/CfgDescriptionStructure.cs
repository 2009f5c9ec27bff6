using System;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Class description implementation for structures.
	/// </summary>
	public class CfgDescriptionStructure : CfgDescriptionClass, ICfgEnum<CfgStructureType>
	{
		private CfgDescriptionStructure _alias;
		private string _aliasName;

		internal CfgDescriptionStructure(string name, int enumCode, string enumLiteral, int protocolId)
			: base(name, enumCode, protocolId)
		{
		}

		/// <summary>
		/// The id attribute is optional and is passed on as null when it is absent; the protocol id
		/// is fixed at 380.
		/// </summary>
		internal CfgDescriptionStructure(XElement typeInfo, int enumCode)
			: this(typeInfo.Attribute("name").Value,
			       enumCode,
			       typeInfo.Attribute("id") != null ? typeInfo.Attribute("id").Value : null,
			       380)
		{
			// AliasName is stored as the raw attribute text; unlike the metadata-based
			// constructor, no Alias reference or Alias flag is set here.
			if (typeInfo.Attribute("alias") != null)
			{
				AliasName = typeInfo.Attribute("alias").Value;
			}
		}

		/// <summary>
		/// The enum code -99 marks a structure that is not known up front; the real code is taken
		/// from the alias if one can be resolved.
		/// </summary>
		internal CfgDescriptionStructure(XElement typeInfo,
		                                 CfgMetadata metadata)
			: this(typeInfo.Attribute("name").Value,
			       -99,
			       typeInfo.Attribute("id") != null ? typeInfo.Attribute("id").Value : null,
			       380)
		{
			string aliasName = typeInfo.Attribute("alias") != null
			                   	? typeInfo.Attribute("alias").Value : null;
			CfgDescriptionStructure alias = null;

			if (aliasName != null)
			{
				// An alias that cannot be found in metadata is ignored, so AliasName stays null
				// and the structure keeps -99.
				alias = metadata.GetClass<CfgDescriptionStructure>(aliasName);
				if (alias != null)
				{
					TypeMask |= CfgTypeMask.Alias;
					Alias = alias;
					AliasName = Alias.Name;
					ClassEnum = (CfgClassType) Alias.CfgEnum;
				}
			}

			// Only an unset (negative) index is replaced; an unresolved alias leaves the index at
			// -99.
			if (Index < 0)
			{
				// If structure represents an alias, use it's index
				Index = alias != null ? alias.Index : -99;
			}
		}

		/// <summary>
		/// Indicates whether the structure is an alias of another one. The returned value is
		/// not null, if the structure is an alias.
		/// </summary>
		public CfgDescriptionStructure Alias
		{
			get { return _alias; }
			internal set { _alias = value; }
		}

		/// <summary>
		/// Gets the alias name.
		/// </summary>
		public string AliasName
		{
			get { return _aliasName; }
			internal set { _aliasName = value; }
		}

		#region ICfgEnum<CfgStructureType> Members

		/// <summary>
		/// Gets type enumeration value.
		/// </summary>
		public CfgStructureType CfgEnum
		{
			// The ClassEnum value is reinterpreted as a structure type, which relies on both enums
			// sharing numeric codes.
			get { return (CfgStructureType) ClassEnum; }
		}

		#endregion

		protected internal override void setTypeMask()
		{
			base.setTypeMask();
			TypeMask |= CfgTypeMask.Structure;
		}
	}
}
