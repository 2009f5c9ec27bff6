/*
 * Provides structural equality and hashing for XDocument trees. Compare walks both trees in step,
 * going from each element into its attribute chain, its first child and its next sibling, and
 * stops at the first difference. Flags choose whether declarations are compared, with what case
 * rule, and whether namespace names and xmlns attributes count. CalcHash starts from a seed and,
 * when declarations are compared, mixes in the declaration's encoding, version and standalone
 * strings. The private hash helpers for elements, attributes and text follow the same walk as the
 * comparison.
 */
#region Using Directives

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using System;
using System.Text;
using System.Xml.Linq;

#endregion

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	internal class XDocumentUtils
	{
		#region XDocuments compare declarations
		/// <summary>
		/// Reference equality covers two nulls or the same instance; otherwise both documents must
		/// exist. Example: &lt;a&gt;t&lt;/a&gt; and &lt;a&gt;T&lt;/a&gt; compare false because text
		/// is compared with exact case.
		/// </summary>
		public static bool Compare(XDocument src, XDocument dst, bool cmpDeclarations, bool declCaseSensitive, bool cmpNamespaces)
		{
			if(src == dst)
				return true;

			if(src == null || dst == null)
				return false;

			if(cmpDeclarations && !CompareXDocumentDeclarations(src.Declaration, dst.Declaration, declCaseSensitive))
				return false;

			// Comparing the roots also compares any nodes that follow the root, through the
			// sibling chain.
			return XObjectCompare(src.Root, dst.Root, cmpNamespaces);
		}

		private static bool XObjectCompare(XObject src, XObject dst, bool checkNamespaces)
		{
			if(src == dst)
				return true;

			if(src == null || dst == null)
				return false;

			// Dispatch goes by the source's runtime kind, and the destination is cast to the same
			// kind. For elements, attributes and text, a failed cast yields null, which the typed
			// comparer rejects.
			XElement srcElement = src as XElement;
			if(srcElement != null)
				return XElementCompare(srcElement, dst as XElement, checkNamespaces);

			XAttribute srcAttribute = src as XAttribute;
			if(srcAttribute != null)
				return XAttributeCompare(srcAttribute, dst as XAttribute, checkNamespaces);

			XText srcText = src as XText;
			if(srcText != null)
				return XTextCompare(srcText, dst as XText, checkNamespaces);

			// Other nodes, such as comments or processing instructions, are not inspected
			// themselves; only their following siblings are compared.
			XNode srcNode = src as XNode;
			if(srcNode != null)
				return XNodeCompare(srcNode, dst as XNode, checkNamespaces);
			
			return true;
		}

		private static bool XNodeCompare(XNode src, XNode dst, bool checkNamespaces)
		{
			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			return XObjectCompare(src.NextNode, dst.NextNode, checkNamespaces);
		}

		private static bool XTextCompare(XText src, XText dst, bool checkNamespaces)
		{
			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			// Text values, CDATA included since it derives from XText, compare with exact case.
			if (!XdStrCompare(src.Value, dst.Value, true))
				return false;

			return XObjectCompare(src.NextNode, dst.NextNode, checkNamespaces);
		}

		private static bool XNameCompare(XName src, XName dst, bool cmpNamespace)
		{
			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			if (!XdStrCompare(src.LocalName, dst.LocalName, true))
				return false;

			// Local names always compare with exact case; namespace URIs are compared only when
			// cmpNamespace is set, and then case is ignored.
			if (cmpNamespace && !XdStrCompare(src.NamespaceName, dst.NamespaceName, false))
				return false;
			return true;
		}

		private static bool XAttributeCompare(XAttribute src, XAttribute dst, bool checkNamespaces)
		{
			if (src == dst)
				return true;

			// With namespaces ignored, an attribute whose local name is xmlns is stepped over on
			// either side before comparing, so elements differing only in that declaration still
			// match.
			if (!checkNamespaces && src != null && src.Name.LocalName.Equals("xmlns", StringComparison.InvariantCultureIgnoreCase))
				src = src.NextAttribute;

			if (!checkNamespaces && dst != null && dst.Name.LocalName.Equals("xmlns", StringComparison.InvariantCultureIgnoreCase))
				dst = dst.NextAttribute;

			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			if (!XNameCompare(src.Name, dst.Name, checkNamespaces))
				return false;

			if (!XdStrCompare(src.Value, dst.Value, true))
				return false;

			// Attributes compare in document order, so the same attributes in a different order do
			// not match.
			return XAttributeCompare(src.NextAttribute, dst.NextAttribute, checkNamespaces);
		}

		private static bool XElementCompare(XElement src, XElement dst, bool checkNamespaces)
		{
			if(src == null && dst == null)
				return true;

			if(src == null || dst == null)
				return false;

			if(!XNameCompare(src.Name, dst.Name, checkNamespaces))
				return false;

			// The order is name, attribute chain, child chain from the first node, then the
			// following siblings; the first mismatch ends the walk.
			if(!XAttributeCompare(src.FirstAttribute, dst.FirstAttribute, checkNamespaces))
				return false;

			if(!XObjectCompare(src.FirstNode, dst.FirstNode, checkNamespaces))
				return false;

			return XObjectCompare(src.NextNode, dst.NextNode, checkNamespaces);
		}

		private static bool XdStrCompare(string src, string dst, bool caseSensitive)
		{
			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			if(caseSensitive)
				return src.Equals(dst);
			// Case-insensitive comparison uses the invariant culture.
			return src.Equals(dst, StringComparison.InvariantCultureIgnoreCase);
		}

		private static bool CompareXDocumentDeclarations(XDeclaration src, XDeclaration dst, bool caseSens)
		{
			if (src == dst)
				return true;

			if (src == null || dst == null)
				return false;

			// Version, encoding and standalone all use the same case rule given by caseSens.
			return XdStrCompare(src.Version, dst.Version, caseSens) &&
				   XdStrCompare(src.Encoding, dst.Encoding, caseSens) &&
				   XdStrCompare(src.Standalone, dst.Standalone, caseSens);
		}
		#endregion XDocuments compare declarations

		#region XDocuments hash calculations
		/// <summary>
		/// Starts from the XDocument type's hash code and mixes in only the declaration, and only
		/// when cmpDeclarations is set; a null document returns the seed. The values come from Type
		/// and string GetHashCode results, which .NET does not promise to keep equal across
		/// processes.
		/// </summary>
		public static int CalcHash(XDocument doc, bool cmpDeclarations, bool declCaseSensitive, bool cmpNamespaces)
		{
			int hash = typeof(XDocument).GetHashCode();
			if(doc != null)
			{
				if(cmpDeclarations)
					XDeclarationCalcHash(ref hash, doc.Declaration, declCaseSensitive);
			}
			return hash;
		}

		private static int StringHash(string src, bool caseSensetive)
		{
			// Seeded with the string type's hash, so a null string still contributes a fixed
			// value; the case-insensitive path lower-cases with ToLower before hashing.
			int hash = typeof(string).GetHashCode();
			if (src != null)
			{
				if (caseSensetive)
					hash ^= src.GetHashCode();
				else
					hash ^= src.ToLower().GetHashCode();
			}
			return hash;
		}

		private static void XDeclarationCalcHash(ref int hash, XDeclaration src, bool declCaseSensitive)
		{
			if(src == null)
				return;

			// Multiplication binds tighter than XOR, so each step is hash ^ (k * part). The
			// distinct factors weight equal strings in different fields differently, so they do
			// not simply cancel out.
			hash = hash ^ 11 * typeof(XDeclaration).GetHashCode();
			hash = hash ^ 13 * StringHash(src.Encoding, declCaseSensitive);
			hash = hash ^ 17 * StringHash(src.Version, declCaseSensitive);
			hash = hash ^ 19 * StringHash(src.Standalone, declCaseSensitive);
		}

		private static void XObjectCalcHash(ref int hash, XObject src, bool cmpNamespaces)
		{
			if(src == null)
				return;
	
			XElement srcElement = src as XElement;
			if(srcElement != null)
			{
				XElementCalcHash(ref hash, srcElement, cmpNamespaces);
				return;
			}
	
			XAttribute srcAttribute = src as XAttribute;
			if(srcAttribute != null)
			{
				XAttributeCalcHash(ref hash, srcAttribute, cmpNamespaces);
				return;
			}
	
			XText srcText = src as XText;
			if(srcText != null)
			{
				XTextCalcHash(ref hash, srcText, cmpNamespaces);
				return;
			}
	
			XNode srcNode = src as XNode;
			if(srcNode != null)
			{
				XNodeCalcHash(ref hash, srcNode, cmpNamespaces);
			}
		}

		private static void XNameCalcHash(ref int hash, XName src, bool cmpNamespaces)
		{
			if(src == null)
				return;

			// The local name is hashed with exact case, and the namespace URI only when namespaces
			// count.
			hash = hash ^ 13 * StringHash(src.LocalName, true);
			if(cmpNamespaces)
				hash = hash ^ 17 * StringHash(src.NamespaceName, true);
		}

		private static void XAttributeCalcHash(ref int hash, XAttribute src, bool cmpNamespaces)
		{
			if(src == null)
				return;

			// Steps over one attribute whose local name is xmlns when cmpNamespaces is true.
			if (cmpNamespaces && src.Name.LocalName.Equals("xmlns", StringComparison.InvariantCultureIgnoreCase))
				src = src.NextAttribute;

			if(src == null)
				return;

			XNameCalcHash(ref hash, src.Name, cmpNamespaces);
			hash = hash ^ 17 * StringHash(src.Value, true);
			XAttributeCalcHash(ref hash, src.NextAttribute, cmpNamespaces);
		}

		private static void XElementCalcHash(ref int hash, XElement src, bool cmpNamespaces)
		{
			if(src == null)
				return;

			// Same walk as XElementCompare: name, attributes, children, then following siblings.
			XNameCalcHash(ref hash, src.Name, cmpNamespaces);
			XAttributeCalcHash(ref hash, src.FirstAttribute, cmpNamespaces);
			XObjectCalcHash(ref hash, src.FirstNode, cmpNamespaces);
			XObjectCalcHash(ref hash, src.NextNode, cmpNamespaces);
		}

		private static void XNodeCalcHash(ref int hash, XNode src, bool checkNamespaces)
		{
			if (src == null)
				return;

			// As in XNodeCompare, the node's own content is skipped and only later siblings are
			// hashed.
			XObjectCalcHash(ref hash, src.NextNode, checkNamespaces);
		}

		private static void XTextCalcHash(ref int hash, XText src, bool checkNamespaces)
		{
			if(src == null)
				return;

			hash = hash ^ 17 * StringHash(src.Value, true);
			XObjectCalcHash(ref hash, src.NextNode, checkNamespaces);
		}
		#endregion XDocuments hash calculations
	}

}
