/*
 * Turns filter names and option collections into IKeyValueOutputFilter instances for a filter set.
 * CreateFilter matches a name against the built-in filters. The four fixed names each get one
 * instance, created on first request and then shared by every caller of this helper. The
 * hide/unhide count filters and the tag filter are built fresh on each call from the name and an
 * optional config. CreateCustomFilter instead creates an instance of a type named in the options
 * and configures it. An unrecognised or malformed name yields null rather than an exception, so
 * the caller can fall back to its default filter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Filters
{
    internal class FilterConfigurationHelper
    {
        /// <summary>
        /// These hold the cached instances of the four parameterless filters; once created, the
        /// same object serves every key that names it.
        /// </summary>
        private IKeyValueOutputFilter copyFilter;
        private IKeyValueOutputFilter skipFilter;
        private IKeyValueOutputFilter hideFilter;
        private IKeyValueOutputFilter truncateFilter;

        /// <summary>
        /// The type name under "custom-filter-type" must resolve through Type.GetType and have a
        /// public parameterless constructor. If the new object does not implement
        /// IKeyValueOutputFilter, the as-cast gives null, Configure is skipped and null is
        /// returned. Otherwise the filter receives the nested collection stored under
        /// "custom-filter-options".
        /// </summary>
        public IKeyValueOutputFilter CreateCustomFilter(KeyValueCollection options)
        {
            string customFilterClassName = options.GetAsString("custom-filter-type");
            IKeyValueOutputFilter filter = Activator.CreateInstance(Type.GetType(customFilterClassName)) as IKeyValueOutputFilter;
            if (filter != null) {
                KeyValueCollection config = options.GetAsKeyValueCollection("custom-filter-options");
                filter.Configure(config);
            }
            return filter;
        }

        public IKeyValueOutputFilter CreateFilter(String filterName, KeyValueCollection config)
        {
            if (filterName == null)
            {
                return null;
            }

            // Exact names are tested before the prefix forms, so "hide" alone returns the shared
            // hide filter, while "hide-first,3" falls through to the StartsWith branch.
            if ("copy".Equals(filterName))
            {
                return getCopyFilter();
            }
            else if ("truncate".Equals(filterName))
            {
                return getTruncateFilter();
            }
            else if ("hide".Equals(filterName))
            {
                return getHideFilter();
            }
            else if ("skip".Equals(filterName))
            {
                return getSkipFilter();
            }
            else if (filterName.StartsWith("hide-first"))
            {
                return getHideFirstFilter(filterName, config);
            }
            else if (filterName.StartsWith("hide-last"))
            {
                return getHideLastFilter(filterName, config);
            }
            else if (filterName.StartsWith("unhide-first"))
            {
                return getUnhideFirstFilter(filterName, config);
            }
            else if (filterName.StartsWith("unhide-last"))
            {
                return getUnhideLastFilter(filterName, config);
            }
            else if (filterName.StartsWith("tag"))
            {
                return GetTagFilter(filterName, config);
            }

            return null;
        }

        /// <summary>
        /// The count comes from the name first, then from "hide-first-count" in the options, and
        /// otherwise stays -1. For example, "hide-first,3" splits into ["hide-first", "3"] and
        /// gives 3. A bare "hide-first" with hide-first-count 5 in the options gives 5, and with
        /// null options gives -1. A non-numeric part after the comma makes int.Parse throw
        /// FormatException.
        /// </summary>
        private IKeyValueOutputFilter getHideFirstFilter(String filterName, KeyValueCollection options)
        {
            int count = -1;
            string[] filterNameAndCount = filterName.Split(',');

            if (filterNameAndCount.Length >= 2)
            {
                count = int.Parse(filterNameAndCount[1]);
            }
            else if (options != null && options.Contains("hide-first-count"))
            {
                count = options.GetAsInt("hide-first-count");
            }

            return new HideFirstOutputFilter(count);
        }

        /// <summary>
        /// Uses the same lookup order as getHideFirstFilter, but the option key is
        /// "hide-last-count".
        /// </summary>
        private IKeyValueOutputFilter getHideLastFilter(String filterName, KeyValueCollection options)
        {
            int count = -1;
            string[] filterNameAndCount = filterName.Split(',');

            if (filterNameAndCount.Length >= 2)
            {
                count = int.Parse(filterNameAndCount[1]);
            }
            else if (options != null && options.Contains("hide-last-count"))
            {
                count = options.GetAsInt("hide-last-count");
            }

            return new HideLastOutputFilter(count);
        }

        /// <summary>
        /// Uses the same lookup order, with the option key "unhide-first-count".
        /// UnhideFirstOutputFilter.GetCharCount treats -1 from its base lookup as the signal to use
        /// the context's count.
        /// </summary>
        private IKeyValueOutputFilter getUnhideFirstFilter(String filterName, KeyValueCollection options)
        {
            int count = -1;
            string[] filterNameAndCount = filterName.Split(',');

            if (filterNameAndCount.Length >= 2)
            {
                count = int.Parse(filterNameAndCount[1]);
            }
            else if (options != null && options.Contains("unhide-first-count"))
            {
                count = options.GetAsInt("unhide-first-count");
            }

            return new UnhideFirstOutputFilter(count);
        }
        /// <summary>
        /// Uses the same lookup order, with the option key "unhide-last-count".
        /// </summary>
        private IKeyValueOutputFilter getUnhideLastFilter(String filterName, KeyValueCollection options)
        {
            int count = -1;
            string[] filterNameAndCount = filterName.Split(',');

            if (filterNameAndCount.Length >= 2)
            {
                count = int.Parse(filterNameAndCount[1]);
            }
            else if (options != null && options.Contains("unhide-last-count"))
            {
                count = options.GetAsInt("unhide-last-count");
            }

            return new UnhideLastOutputFilter(count);
        }


        private IKeyValueOutputFilter getCopyFilter()
        {
            if (copyFilter == null)
            {
                copyFilter = new CopyOutputFilter();
            }
            return copyFilter;
        }

        private IKeyValueOutputFilter getTruncateFilter()
        {
            if (truncateFilter == null)
            {
                truncateFilter = new TruncateOutputFilter();
            }
            return truncateFilter;
        }

        private IKeyValueOutputFilter getHideFilter()
        {
            if (hideFilter == null)
            {
                hideFilter = new HideOutputFilter();
            }
            return hideFilter;
        }

        private IKeyValueOutputFilter getSkipFilter()
        {
            if (skipFilter == null)
            {
                skipFilter = new SkipOutputFilter();
            }
            return skipFilter;
        }

        /// <summary>
        /// Builds a PrefixPostfixFilter that wraps values, not keys, in the tag arguments. Two
        /// arguments become the prefix and postfix after trimming and capping each at 16
        /// characters, so a 20-character prefix keeps only its first 16. The defaults "&lt;#" and
        /// "#&gt;" are used when both arguments end up empty, or when there are no arguments or one
        /// blank one. Any other shape leaves prefix or postfix null, and null is returned. For
        /// example, "tag(&lt;b&gt;, &lt;/b&gt;)" gives "&lt;b&gt;" and "&lt;/b&gt;", while "tag(x)"
        /// and "tag(a,b,c)" both give null.
        /// </summary>
        private IKeyValueOutputFilter GetTagFilter(String filterName, KeyValueCollection options)
        {
            PrefixPostfixFilter outFilter = null;

            if (filterName == null)
            {
                return null;
            }
            List<String> res = ParseTagFilterOption(filterName);
            if (res != null)
            {
                string prefix = null;
                string postfix = null;

                if (res.Count == 2)
                {
                    prefix = res[0].Trim();
                    postfix = res[1].Trim();

                    if (prefix.Length > 16)
                    {
                        prefix = prefix.Substring(0, 16);
                    }
                    if (postfix.Length > 16)
                    {
                        postfix = postfix.Substring(0, 16);
                    }
                    if (prefix.Length == 0 && postfix.Length == 0)
                    {
                        prefix = "<#";
                        postfix = "#>";
                    }
                }
                else if (res.Count == 1)
                {
                    String val = res[0].Trim();
                    if (val.Length == 0)
                    {
                        prefix = "<#";
                        postfix = "#>";
                    }
                }
                else if (res.Count == 0)
                {
                    prefix = "<#";
                    postfix = "#>";
                }

                if (prefix != null && postfix != null)
                {
                    //create Collection
                    KeyValueCollection config = new KeyValueCollection();
                    // Keys get an empty prefix and postfix, so only the value is marked.
                    config.Add("key-prefix-string", "");
                    config.Add("key-postfix-string", "");
                    config.Add("value-prefix-string", prefix);
                    config.Add("value-postfix-string", postfix);
                    outFilter = new PrefixPostfixFilter();
                    outFilter.Configure(config);
                }
            }
            return outFilter;
        }

        /// <summary>
        /// Parses the argument list that follows "tag" into strings, or returns null when the name
        /// is malformed. Directly after "tag" only "(" is accepted. Inside the parentheses, ","
        /// ends an argument, "\" makes the next character literal, a second "(" is rejected, and
        /// ")" must be the last character. Traces: "tag" and "tag()" both give an empty list,
        /// "tag(a\,b,c)" gives ["a,b", "c"], and "tagx(a)" gives null.
        /// </summary>
        private List<String> ParseTagFilterOption(String filterName)
        {
            filterName = filterName.Trim();
            if (!filterName.StartsWith("tag"))
            {
                return null;
            }
            bool isEscape = false;
            bool isArgument = false;
            List<String> args = new List<String>();
            StringBuilder argAccum = null;
            char ch;

            for (int i = "tag".Length; i < filterName.Length; i++)
            {
                ch = filterName[i];
                if (isEscape)
                {
                    //put into accum
                    if (argAccum == null)
                    {
                        argAccum = new StringBuilder();
                    }
                    argAccum.Append(ch);
                    isEscape = false;
                    continue;
                }
                if (!isArgument)
                {
                    //we are in the beginning
                    if (ch == '(')
                    {
                        isArgument = true;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    if (ch == '(')
                    {
                        return null;
                    }
                    else if (ch == ')')
                    {
                        isArgument = false;
                        if (i == filterName.Length - 1)
                        {
                            //done
                            if (argAccum != null)
                            {
                                args.Add(argAccum.ToString());
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else if (ch == '\\')
                    {
                        isEscape = true;
                    }
                    else if (ch == ',')
                    {
                        // A comma always emits an argument, empty if nothing was gathered, so
                        // "tag(,)" yields two empty strings, which GetTagFilter turns into the
                        // default markers.
                        args.Add((argAccum == null) ? "" : argAccum.ToString());
                        argAccum = new StringBuilder();
                    }
                    else
                    {
                        if (argAccum == null)
                        {
                            argAccum = new StringBuilder();
                        }
                        argAccum.Append(ch);
                    }
                }
            }
            // Reaching the end still inside the parentheses means ")" never arrived, as in
            // "tag(a", so the whole option is rejected.
            if (isArgument)
            {
                args = null;
            }
            return args;
        }
    }
}
