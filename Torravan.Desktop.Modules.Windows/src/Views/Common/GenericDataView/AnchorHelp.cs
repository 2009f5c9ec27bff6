/*
 * Turns a string holding a single HTML anchor element into an Anchor. IsItPossibleAnchor is a
 * cheap, case-insensitive check of how the text starts and ends. GetAnchor runs that check first,
 * then parses the text with the editor's HtmlParser and reads attributes from the only "a"
 * element. Every failure path yields null.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    static class AnchorHelp
    {
        public static readonly string StartTag = "<a";
        public static readonly string EndTag1 = "</a>";
        public static readonly string EndTag2 = "/>";

        public static readonly string TITLE = "title";
        public static readonly string HREF = "href";

        /// <summary>
        /// Examples: "&lt;A href='x'&gt;X&lt;/A&gt;" and "&lt;a href=x/&gt;" pass. Text with
        /// leading spaces, or with anything after the closing tag, fails, because nothing is
        /// trimmed.
        /// </summary>
        public static bool IsItPossibleAnchor(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            if (text.StartsWith(StartTag, StringComparison.InvariantCultureIgnoreCase))
            {
                if (text.EndsWith(EndTag1, StringComparison.InvariantCultureIgnoreCase) ||
                    text.EndsWith(EndTag2, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static Anchor GetAnchor(string text)
        {
            if (IsItPossibleAnchor(text))
            {
                try
                {
                    var n = Views.Common.Editor.HTMLConverter.HtmlParser.ParseHtml(text);
                    if (n != null)
                    {
                        var anchors = n.GetElementsByTagName("a");
                        if (anchors != null)
                        {
                            // Exactly one anchor is required; zero or several anchors give null.
                            if (anchors.Count == 1)
                            {
                                var anchor = anchors[0];
                                if (anchor != null)
                                {
                                    var retVal = new Anchor();
                                    var href = anchor.Attributes.GetNamedItem(HREF);
                                    if (href == null)
                                    {
                                        return null; 
                                    }

                                    // A missing or empty href is treated as no anchor at all.
                                    if (string.IsNullOrEmpty(href.Value))
                                    {
                                        return null; //no match
                                    }
                                    retVal.HRef = href.Value;

                                    // A title attribute wins over the link text. For example, "<a
                                    // href='a.org'>Site</a>" yields Title "Site".
                                    var title = anchor.Attributes.GetNamedItem(TITLE);
                                    if (title != null)
                                    {
                                        retVal.Title = title.Value;
                                    }
                                    else
                                    {
                                        retVal.Title = anchor.InnerText;
                                    }
                                    return retVal;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parser exceptions are only written to the console; execution then reaches
                    // the null return.
                    Console.WriteLine("GetAnchor , Exception {0}", ex.Message);
                }
            }
            return null;
        }
    }
}
