/*
 * Keeps a per-type instance count in the XML file named by the SecurityMemoryLeaksFile option. The
 * file has a "Dictionary" root holding "Value" elements with Type and Count attributes.
 * ObjectInstantiated adds one to a type's count and creates the file or the entry when missing.
 * ObjectDisposed subtracts one from an existing entry. Every call loads, edits and saves the whole
 * file. Any exception is written to the console and swallowed, and an empty option makes both
 * methods do nothing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace Torravan.Desktop.Modules.Core.MemoryLeaks
{
    public class MemoryLeaks
    {
        public static void ObjectInstantiated(System.Type type)
        {
            try
            {
                string strFile = CoreOptions.Default.SecurityMemoryLeaksFile;
                if (!string.IsNullOrEmpty(strFile))
                {
                    XElement root = null;

                    if (File.Exists(strFile))
                    {
                        root = XElement.Load(strFile);
                    }
                    else
                    {
                        root = new XElement("Dictionary");
                    }

                    // Entries are keyed by Type.ToString(), the full type name without the
                    // assembly, so same-named types from different assemblies share one entry.
                    string sType = type.ToString();
                    var noeuds = from c in root.Elements("Value")
                                 where (string)c.Attribute("Type") == sType
                                 select c;

                    // The query object is never null, so only Count decides. Count and each First
                    // call run the query again over the elements.
                    if (noeuds == null || noeuds.Count() == 0)
                    {
                        XElement nodeValue = new XElement("Value");
                        nodeValue.Add(new XAttribute("Type", sType));
                        nodeValue.Add(new XAttribute("Count", 1));
                        root.Add(nodeValue);
                    }
                    else
                    {
                        // Example: Count="3" becomes "4". A Count that is not an integer throws
                        // here, and the call only writes to the console.
                        int nCount = (int)noeuds.First().Attribute("Count") + 1;
                        noeuds.First().Attribute("Count").Value = nCount.ToString();
                    }

                    root.Save(strFile);
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine("ObjectInstantiated(Type type) -- Exception: " + exp.Message);
            }
        }

        public static void ObjectDisposed(System.Type type)
        {
            try
            {
                string strFile = CoreOptions.Default.SecurityMemoryLeaksFile;
                // Unlike ObjectInstantiated, a missing file or an unknown type leaves everything
                // unchanged, and nothing is saved.
                if (!string.IsNullOrEmpty(strFile) && File.Exists(strFile))
                {
                    XElement root = XElement.Load(strFile);

                    string sType = type.ToString();
                    var noeuds = from c in root.Elements("Value")
                                 where (string)c.Attribute("Type") == sType
                                 select c;

                    if (noeuds != null && noeuds.Count() != 0)
                    {
                        // Example: Count="4" becomes "3". The file is rewritten only when an entry
                        // was found.
                        int nCount = (int)noeuds.First().Attribute("Count") - 1;
                        noeuds.First().Attribute("Count").Value = nCount.ToString();
                        root.Save(strFile);
                    }
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine("ObjectDisposed(Type type) -- Exception: " + exp.Message);
            }
        }
    }
}
