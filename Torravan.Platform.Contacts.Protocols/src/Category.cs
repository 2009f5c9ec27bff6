/*
 * Describes one category node: its id, name, description, status, type, language and modification
 * date, plus a nested list of child categories and one of standard responses. Properties pass
 * straight through to private fields without checks, so nulls and repeated children are kept as
 * given. ToString(int) walks the fields in declaration order and writes each non-null one as an
 * indented "Name=value" line. The two nested lists are rendered by their own ToString(int) with
 * the indent raised by one, so they appear as deeper blocks.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	[Serializable]
	public class Category : AbstractPrintable
	{
		/// <summary>
		/// Printed one indent level deeper than this category, and left out entirely when null.
		/// </summary>
		private CategoryList childrenCategories;
		private string categoryId;
		private StandardResponseList childrenStdResponses;
		private string description;
		private NullableDateTime modifiedDate;
		private string name;
		private string status;
		private NullableInt type;
		private string lang;

		[XmlSerializable]
		public CategoryList ChildrenCategories
		{
			get {return childrenCategories;}
			set {childrenCategories = value;}
		}

		[XmlSerializable]
		public string CategoryId
		{
			get {return categoryId;}
			set {categoryId = value;}
		}

		[XmlSerializable]
		public StandardResponseList ChildrenStdResponses
		{
			get {return childrenStdResponses;}
			set {childrenStdResponses = value;}
		}

		[XmlSerializable]
		public string Description
		{
			get {return description;}
			set {description = value;}
		}

		[XmlSerializable]
		public NullableDateTime ModifiedDate
		{
			get {return modifiedDate;}
			set {modifiedDate = value;}
		}

		[XmlSerializable]
		public string Name
		{
			get {return name;}
			set {name = value;}
		}

		[XmlSerializable]
		public string Status
		{
			get {return status;}
			set {status = value;}
		}

		[XmlSerializable]
		public NullableInt Type
		{
			get {return type;}
			set {type = value;}
		}

		/// <summary>
		/// The value lives in the field lang and is printed under the label "Lang", not "Language".
		/// </summary>
		[XmlSerializable]
		public string Language
		{
			get {return lang;}
			set {lang= value;}
		}

		public override string ToString() 
		{
			return ToString(0);
		}

		public override string ToString(int ident) 
		{
			StringBuilder retStr = new StringBuilder();
			// Every call starts with "\n", so text placed after a label begins its fields on a
			// fresh line, and a category with nothing set yields only "\n".
			retStr.Append("\n");
			StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			if (childrenCategories != null)
			{
				// For example, at ident 0 this label carries the outer indent while the list is
				// asked to render at ident 1.
				retStr.AppendFormat("{0}ChildrenCategories={1}\n", indent, childrenCategories.ToString(ident+1));
			}
			if (categoryId != null)
			{
				retStr.AppendFormat("{0}CategoryId={1}\n", indent, categoryId.ToString());
			}
			if (childrenStdResponses != null)
			{
				retStr.AppendFormat("{0}ChildrenStdResponses={1}\n", indent, childrenStdResponses.ToString(ident+1));
			}
			if (description != null)
			{
				retStr.AppendFormat("{0}Description={1}\n", indent, description.ToString());
			}
			if (modifiedDate != null)
			{
				retStr.AppendFormat("{0}ModifiedDate={1}\n", indent, modifiedDate.ToString());
			}
			if (name != null)
			{
				retStr.AppendFormat("{0}Name={1}\n", indent, name.ToString());
			}
			if (status != null)
			{
				retStr.AppendFormat("{0}Status={1}\n", indent, status.ToString());
			}
			if (type != null)
			{
				retStr.AppendFormat("{0}Type={1}\n", indent, type.ToString());
			}
			if (lang != null)
			{
				retStr.AppendFormat("{0}Lang={1}\n", indent, lang.ToString());
			}

			return retStr.ToString();
		}


	}
}
