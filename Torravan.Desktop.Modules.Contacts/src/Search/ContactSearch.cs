/*
 * Builds search queries for a contact server in two forms: trees of SimpleSearchCriteria and
 * ComplexSearchCriteria objects, and Lucene query strings. Both forms start from user criteria
 * (field, operator, value and a combine code) or free text. They can add a time window, a
 * history-context clause and a condition filter, and most add permission clauses built from the
 * custom filters of ICustomFiltersHelper, resolved from the Unity container. Every Lucene string
 * opens with a TenantId clause for the agent's tenant, and user text goes through DecorateLucene
 * to escape reserved characters. The field list held by the instance, set in the constructor or
 * through the setter, decides whether an interaction attribute is queried directly or as an
 * AllAttributes phrase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Contacts.Requests;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Contacts.Search
{
    /// <summary>
    /// Apart from the field list, the instance keeps nothing between calls: the query builders
    /// create their own collections or StringBuilder and return a new result each time.
    /// </summary>
    public class ContactSearch
    {
        /// <summary>
        /// Used only to resolve ICustomFiltersHelper, once per call to either permission helper, so
        /// permission clauses reflect whatever the helper returns at query time.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Supplies the tenant id that opens every Lucene query string built here.
        /// </summary>
        private readonly IAgent agent;
        /// <summary>
        /// Names of the fields the contact server knows for interactions; an attribute found here
        /// is queried as field:value, any other is searched as the phrase
        /// AllAttributes:"name=value". GetQuickSearchQuery tolerates null here, while the advanced
        /// interaction builder enumerates the list directly and needs it non-null.
        /// </summary>
        private FieldDataList ListOfUCSInteractionFields;

        /// <summary>
        /// All three values are stored as given; the field list may be replaced later through
        /// SetListOfUCSInteractionFields.
        /// </summary>
        public ContactSearch(IUnityContainer container, IAgent agent, FieldDataList ListOfUCSInteractionFields)
        {
            this.container = container;
            this.agent = agent;
            this.ListOfUCSInteractionFields = ListOfUCSInteractionFields;
        }

        /// <summary>
        /// Replaces the field list for later builds only; the list is read during each build, so
        /// results already returned are not affected.
        /// </summary>
        public void SetListOfUCSInteractionFields(FieldDataList listOfUCSInteractionFields)
        {
            ListOfUCSInteractionFields = listOfUCSInteractionFields;
        }

        /// <summary>
        /// Turns an ordered list of user criteria into a criteria tree and merges it with the
        /// permission clauses from GetPermissionBasedSQLCriteria; with no usable criteria and no
        /// permission filters the returned collection is empty.
        /// </summary>
        public SearchCriteriaCollection GetSearchCriteria(List<IContactsearchCriteria> searchCriteriaList, bool modeAdvanced)
        {
            SearchCriteriaCollection result = new SearchCriteriaCollection();
            ComplexSearchCriteria rootComplexSearchCriteria = new ComplexSearchCriteria();
            SimpleSearchCriteria criteria;
            // Collects the user part of the query before it is merged with the permission clauses
            // below.
            SearchCriteriaCollection candidateCriterias = new SearchCriteriaCollection();

            // Remove criterias with empty values
            searchCriteriaList = RemoveEmptyCriterias(searchCriteriaList);

            // Blank and '*'-only values were dropped into a new list first, so the caller's list
            // is untouched. A lone remaining criterion is emitted as a bare simple criterion,
            // because a combine prefix has nothing to join it to.
            if (searchCriteriaList.Count == 1)
            {
                IContactsearchCriteria searchCriteria = searchCriteriaList.FirstOrDefault();
                criteria = new SimpleSearchCriteria();
                criteria.AttrName = searchCriteria.field;
                // The casts map the criterion and combine codes onto Operators and Prefixes by
                // numeric value, so both numberings have to stay aligned.
                criteria.Operator = (Operators)searchCriteria.criterion;
                criteria.AttrValue = searchCriteria.value;
                candidateCriterias.Add(criteria);
            }
            else if (searchCriteriaList.Count > 1)
            {
                // With several criteria, each one gets its own ComplexSearchCriteria carrying its
                // combine code as prefix, so criteria A with And and B with Or become the
                // candidates [And{A}, Or{B}].
                foreach (IContactsearchCriteria searchCriteria in searchCriteriaList)
                {
                    rootComplexSearchCriteria = new ComplexSearchCriteria();
                    rootComplexSearchCriteria.Prefix = (Prefixes)searchCriteria.combine;
                    rootComplexSearchCriteria.Criterias = new SearchCriteriaCollection();
                    criteria = new SimpleSearchCriteria();
                    criteria.AttrName = searchCriteria.field;
                    criteria.Operator = (Operators)searchCriteria.criterion;
                    criteria.AttrValue = searchCriteria.value;
                    rootComplexSearchCriteria.Criterias.Add(criteria);
                    candidateCriterias.Add(rootComplexSearchCriteria);
                }
            }

            // Permission clauses are rebuilt from the custom filters on every call.
            IList<ComplexSearchCriteria> listOfClauses = GetPermissionBasedSQLCriteria();

            // With both user criteria and permissions, the user criteria are grouped under one And
            // node and each permission clause follows as a sibling, e.g. [And{A, B}, And{K Like
            // v}].
            if (candidateCriterias.Count > 0 && listOfClauses.Count > 0)
            {
                rootComplexSearchCriteria = new ComplexSearchCriteria();
                rootComplexSearchCriteria.Prefix = Prefixes.And;
                rootComplexSearchCriteria.Criterias = candidateCriterias;
                result.Add(rootComplexSearchCriteria);
                foreach (ComplexSearchCriteria clause in listOfClauses)
                {
                    result.Add(clause);
                }
            }
            else if (candidateCriterias.Count > 0)
                result = candidateCriterias;
            else if (listOfClauses.Count == 1)
            {
                // A single permission clause on its own is flattened: its inner criteria become
                // the top-level entries instead of one wrapping And node.
                foreach (BaseSearchCriteria baseCriteria in listOfClauses.FirstOrDefault().Criterias)
                {
                    result.Add(baseCriteria);
                }
            }
            else if (listOfClauses.Count > 1)
            {
                // Several permission clauses stay wrapped, one entry per filter key.
                foreach (ComplexSearchCriteria clause in listOfClauses)
                {
                    result.Add(clause);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the criteria tree for an interaction history search from a StartDate lower bound,
        /// the parsed condition filter, the user criteria and the history context, added to the
        /// result in the order user criteria, context, time, condition. searchFilter is
        /// dereferenced unconditionally and must not be null; historyContext and the criteria list
        /// may be null.
        /// </summary>
        public SearchCriteriaCollection GetSearchCriteria(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter,  List<IContactsearchCriteria> searchCriteriaList)
        {
            SearchCriteriaCollection result = new SearchCriteriaCollection();
            ComplexSearchCriteria rootComplexSearchCriteria = new ComplexSearchCriteria();
            SimpleSearchCriteria criteria;
            ComplexSearchCriteria rootcomplexSearchAdvanced = null;
            ComplexSearchCriteria searchContext = new ComplexSearchCriteria();
            SimpleSearchCriteria searchContextAttributes;
            ComplexSearchCriteria filterCondition = null;
            ComplexSearchCriteria complexSearchTimeperiod = null;

            // Add Period time Search stuff
            switch (PeriodTimeSearch)
            {
                // All and Archive add no time bound; every other period value goes to the default
                // branch.
                case eTimePeriod.All:
                case eTimePeriod.Archive:
                    // no time filter required
                    break;
                // Only a lower bound is built: StartDate must be greater than now minus the
                // period. Values other than OneDay, OneWeek and OneMonth leave the bound at the
                // current time.
                default:
                    SimpleSearchCriteria timeCriteria = new SimpleSearchCriteria();
                    timeCriteria.AttrName = "StartDate";
                    timeCriteria.Operator = Operators.Greater;
                    // The local time is shifted first and converted to UTC afterwards, so a month
                    // back follows the local calendar before the conversion.
                    DateTimeOffset now = DateTimeOffset.Now;
                    if (PeriodTimeSearch == eTimePeriod.OneDay)
                    {
                        now = now.AddDays(-1);
                    }
                    if (PeriodTimeSearch == eTimePeriod.OneWeek)
                    {
                        now = now.AddDays(-7);
                    }
                    if (PeriodTimeSearch == eTimePeriod.OneMonth)
                    {
                        now = now.AddMonths(-1);
                    }
                    // Converting to UTC makes the literal Z in the format true for the value; the
                    // milliseconds are always written as the literal .000, and colons are not
                    // escaped because this value goes into a criteria object, not a Lucene string.
                    DateTime utcDateTime = now.UtcDateTime;
                    timeCriteria.AttrValue = utcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", CultureInfo.InvariantCulture);
                    complexSearchTimeperiod = new ComplexSearchCriteria();
                    complexSearchTimeperiod.Prefix = Prefixes.And;
                    complexSearchTimeperiod.Criterias = new SearchCriteriaCollection();
                    complexSearchTimeperiod.Criterias.Add(timeCriteria);
                    break;
            }

            // Add the condition filter to the criteria
            if (!string.IsNullOrEmpty(searchFilter.ConditionFilter))
            {
                // The condition string is parsed into its own subtree, which is added to the
                // result last.
                rootcomplexSearchAdvanced = InterpretorExpressionConditional(searchFilter.ConditionFilter);
            }

            // Add the search criterias
            if (searchCriteriaList != null && searchCriteriaList.Count > 0)
            {
                // All user criteria go under one And node so they form a single group beside the
                // context and time groups.
                filterCondition = new ComplexSearchCriteria();
                filterCondition.Prefix = Prefixes.And;
                filterCondition.Criterias = new SearchCriteriaCollection();
                foreach (IContactsearchCriteria searchCriteria in searchCriteriaList)
                {
                    criteria = new SimpleSearchCriteria();
                    criteria.AttrName = searchCriteria.field;
                    criteria.Operator = (Operators)searchCriteria.criterion;
                    criteria.AttrValue = searchCriteria.value;
                    // A combine code of zero adds the criterion directly; any other code wraps it
                    // in a node carrying that code as prefix.
                    if (searchCriteria.combine == 0)
                    {
                        filterCondition.Criterias.Add(criteria);
                    }
                    else
                    {
                        rootComplexSearchCriteria = new ComplexSearchCriteria();
                        rootComplexSearchCriteria.Prefix = (Prefixes)searchCriteria.combine;
                        rootComplexSearchCriteria.Criterias = new SearchCriteriaCollection();
                        rootComplexSearchCriteria.Criterias.Add(criteria);
                        // For a list of one, the wrapper built above is discarded and the
                        // criterion is added bare, so a single criterion never sits in a prefix
                        // node.
                        if (searchCriteriaList.Count > 1)
                        {
                            filterCondition.Criterias.Add(rootComplexSearchCriteria);
                        }
                        else
                        {
                            filterCondition.Criterias.Add(criteria);
                        }
                    }
                }
                // Added whenever the list is non-empty, so the user criteria always sit one level
                // down inside this And node.
                result.Add(filterCondition);
            }

            // Add the contextual places
            if (historyContext != null)
            {
                // The history context becomes an equality on the attribute named by its type, e.g.
                // type X with value 42 gives X = 42.
                searchContextAttributes = new SimpleSearchCriteria();
                searchContextAttributes.AttrName = historyContext.type;
                searchContextAttributes.Operator = Operators.Equal;
                searchContextAttributes.AttrValue = historyContext.value;

                // When the context is the only piece of the query it is added as a plain
                // criterion; otherwise it is wrapped in an And node like the other groups.
                if (complexSearchTimeperiod == null && filterCondition == null && rootcomplexSearchAdvanced == null)
                {
                    result.Add(searchContextAttributes);
                }
                else
                {
                    searchContext = new ComplexSearchCriteria();
                    searchContext.Prefix = Prefixes.And;
                    searchContext.Criterias = new SearchCriteriaCollection();
                    searchContext.Criterias.Add(searchContextAttributes);
                    result.Add(searchContext);
                }
            }

            if (complexSearchTimeperiod != null)
            {
                result.Add(complexSearchTimeperiod);
            }

            if (rootcomplexSearchAdvanced != null)
            {
                result.Add(rootcomplexSearchAdvanced);
            }

            // Remove the finalbad formatted SQL
            if(result.Count == 1)
            {
                // A result holding just one complex node is replaced by that node's children, so a
                // lone group And{A, B} is returned as [A, B] rather than as a single wrapper.
                ComplexSearchCriteria complexJunk = result[0] as ComplexSearchCriteria;
                if(complexJunk != null)
                    result = complexJunk.Criterias;
            }

            return result;
        }

        /// <summary>
        /// Parses a parenthesised condition such as (a=1)&amp;(b!=2) one character at a time into a
        /// ComplexSearchCriteria tree. Every comparison has to sit inside parentheses, because
        /// criteria are created only at ')'; a bare a=1 yields an empty And node. Characters other
        /// than ( ) ! = &amp; | are collected verbatim, spaces included, into field names and
        /// values.
        /// </summary>
        public ComplexSearchCriteria InterpretorExpressionConditional(string condition)
        {
            ComplexSearchCriteria rootCriteria = new ComplexSearchCriteria();
            rootCriteria.Prefix = Prefixes.And;
            rootCriteria.Criterias = new SearchCriteriaCollection();

            // Null or empty input returns the empty And root as it is.
            if (!string.IsNullOrEmpty(condition))
            {
                int l = condition.Length;

                // Text read so far accumulates in currecntValueName; '=' moves it onto
                // theStackNumber as a field name and ')' consumes it as the value.
                object currentFieldName = null;
                object currecntValueName = null;

                // Non-generic stacks: theStackNumber holds pending field names, theStackPrefixes
                // the & and | not yet claimed by a group, theStackOperators the pending = or !=,
                // and theStackCriterias the groups opened by '(' and not yet closed.
                Stack theStackNumber = new Stack();
                Stack theStackPrefixes = new Stack();
                Stack theStackOperators = new Stack();
                Stack theStackCriterias = new Stack();

                // isNot is set by '!' and cleared only by '&' or '|', so it stays set until the
                // next operator between groups.
                object lastOperator = null;
                bool isNot = false;

                for (int i = 0; i < l; i++)
                {
                    char @char = condition[i];

                    switch (@char)
                    {
                        // Opening a group: the new node takes the most recent unclaimed & or | as
                        // its prefix, or none when no operator precedes it; in (a=1)&(b=2) the
                        // second group gets And.
                        case '(':
                            if (currentFieldName != null)
                            {
                                theStackNumber.Push(currentFieldName);
                            }
                            currentFieldName = null;

                            ComplexSearchCriteria crit = new ComplexSearchCriteria();
                            crit.Prefix = null;
                            if (theStackPrefixes.Count > 0)
                                crit.Prefix = theStackPrefixes.Pop() as Prefixes?;
                            crit.Criterias = new SearchCriteriaCollection();
                            theStackCriterias.Push(crit);
                            continue;
                        case '!':
                            isNot = true;
                            continue;
                        // The text read so far becomes the field name and the operator is
                        // recorded; with a pending '!' it is != instead of =.
                        case '=':
                            if (currecntValueName != null)
                                theStackNumber.Push(currecntValueName);
                            currecntValueName = null;
                            if (!isNot)
                                theStackOperators.Push("=");
                            else
                                theStackOperators.Push("!=");
                            continue;
                        // A ')' that follows a field, an operator and a value closes a comparison;
                        // any other ')' closes a group that holds nested groups.
                        case ')':
                            {
                                if (theStackNumber.Count > 0 && currecntValueName != null && theStackOperators.Count > 0)
                                {
                                    // The field name pushed at '=' is paired with the text read
                                    // since, so in (a=1) the field is a and the value 1.
                                    currentFieldName = theStackNumber.Pop();
                                    lastOperator = theStackOperators.Pop();
                                    // The operator is compared by reference; it matches because
                                    // the pushed values are the same string literals, which the
                                    // runtime interns, so the pushes and these checks have to keep
                                    // using literals.
                                    if (lastOperator == (object)"=")
                                    {
                                        SimpleSearchCriteria myCriteria = new SimpleSearchCriteria();
                                        myCriteria.AttrName = currentFieldName.ToString();
                                        myCriteria.Operator = Operators.Equal;
                                        myCriteria.AttrValue = currecntValueName.ToString();

                                        // The comparison goes into the innermost open group, which
                                        // is popped; if none is open, a fresh node is made with
                                        // any pending prefix.
                                        ComplexSearchCriteria currentCriteria = null;
                                        if (theStackCriterias.Count > 0)
                                        {
                                            currentCriteria = theStackCriterias.Pop() as ComplexSearchCriteria;
                                        }
                                        if (currentCriteria == null)
                                        {
                                            currentCriteria = new ComplexSearchCriteria();
                                            currentCriteria.Prefix = null;
                                            if (theStackPrefixes.Count > 0)
                                                currentCriteria.Prefix = theStackPrefixes.Pop() as Prefixes?;
                                            currentCriteria.Criterias = new SearchCriteriaCollection();
                                        }
                                        // A group without a prefix of its own takes the next & or
                                        // | to its right, so in (a=1)&(b=2) the first group
                                        // becomes And{a=1}.
                                        if (currentCriteria.Prefix == null)
                                        {
                                            currentCriteria.Prefix = GetNextOperator(condition, i);
                                        }
                                        currentCriteria.Criterias.Add(myCriteria);

                                        // After popping, the finished group is attached to the
                                        // enclosing open group if there is one, otherwise to the
                                        // root.
                                        ComplexSearchCriteria currentCriteria2 = null;
                                        if (theStackCriterias.Count > 0)
                                        {
                                            currentCriteria2 = theStackCriterias.Peek() as ComplexSearchCriteria;
                                        }

                                        if (currentCriteria2 == null)
                                        {
                                            rootCriteria.Criterias.Add(currentCriteria);
                                        }
                                        else
                                        {
                                            currentCriteria2.Criterias.Add(currentCriteria);
                                        }

                                    }
                                    else if (lastOperator == (object)"!=")
                                    {
                                        // Same path as the equality branch above, with NotEqual as
                                        // the operator.
                                        SimpleSearchCriteria myCriteria = new SimpleSearchCriteria();
                                        myCriteria.AttrName = currentFieldName.ToString();
                                        myCriteria.Operator = Operators.NotEqual;
                                        myCriteria.AttrValue = currecntValueName.ToString();

                                        ComplexSearchCriteria currentCriteria = null;
                                        if (theStackCriterias.Count > 0)
                                        {
                                            currentCriteria = theStackCriterias.Pop() as ComplexSearchCriteria;
                                        }

                                        if (currentCriteria == null)
                                        {
                                            currentCriteria = new ComplexSearchCriteria();
                                            currentCriteria.Prefix = null;
                                            if (theStackPrefixes.Count > 0)
                                                currentCriteria.Prefix = theStackPrefixes.Pop() as Prefixes?;
                                            currentCriteria.Criterias = new SearchCriteriaCollection();
                                        }

                                        if (currentCriteria.Prefix == null)
                                        {
                                            currentCriteria.Prefix = GetNextOperator(condition, i);
                                        }
                                        currentCriteria.Criterias.Add(myCriteria);

                                        ComplexSearchCriteria currentCriteria2 = null;
                                        if (theStackCriterias.Count > 0)
                                        {
                                            currentCriteria2 = theStackCriterias.Peek() as ComplexSearchCriteria;
                                        }

                                        if (currentCriteria2 == null)
                                        {
                                            rootCriteria.Criterias.Add(currentCriteria);
                                        }
                                        else
                                        {
                                            currentCriteria2.Criterias.Add(currentCriteria);
                                        }
                                    }
                                    // Clearing these lets the next comparison start from empty
                                    // text.
                                    currentFieldName = null;
                                    currecntValueName = null;
                                    lastOperator = null;
                                }
                                else
                                {
                                    // Closing an outer group: it is attached only if it gained
                                    // children, so an empty () is dropped. Tracing ((a=1)|(b=2)):
                                    // the inner groups become Or{a=1}, from the '|' to its right,
                                    // and Or{b=2}, from the queued prefix; the outer group takes
                                    // And because no operator follows it.
                                    ComplexSearchCriteria currentCriteria = null;

                                    if (theStackCriterias.Count > 0)
                                    {
                                        currentCriteria = theStackCriterias.Pop() as ComplexSearchCriteria;
                                    }

                                    if (currentCriteria != null && currentCriteria.Criterias.Count > 0)
                                    {
                                        if (currentCriteria.Prefix == null)
                                        {
                                            currentCriteria.Prefix = GetNextOperator(condition, i);
                                        }

                                        ComplexSearchCriteria currentCriteria2 = null;

                                        if (theStackCriterias.Count > 0)
                                        {
                                            currentCriteria2 = theStackCriterias.Peek() as ComplexSearchCriteria;
                                        }

                                        if (currentCriteria2 == null)
                                        {
                                            rootCriteria.Criterias.Add(currentCriteria);
                                        }
                                        else
                                        {
                                            currentCriteria2.Criterias.Add(currentCriteria);
                                        }
                                    }
                                    continue;
                                }
                                continue;
                            }
                        // '&' and '|' only queue a prefix for the next group and cancel a pending
                        // '!'.
                        case '&':
                            isNot = false;
                            theStackPrefixes.Push(Prefixes.And);
                            continue;
                        case '|':
                            isNot = false;
                            theStackPrefixes.Push(Prefixes.Or);
                            continue;
                    }
                    // Any other character, including spaces and quotes, extends the current text.
                    if (currecntValueName == null)
                        currecntValueName = "";
                    currecntValueName += @char.ToString();
                }

                if (currentFieldName is bool)
                {
                    return rootCriteria;
                }
            }

            // A root with a single child returns that child, so (a=1) yields And{a=1} rather than
            // And{And{a=1}}.
            if (rootCriteria.Criterias.Count == 1)
                return rootCriteria.Criterias[0] as ComplexSearchCriteria;

            return rootCriteria;
        }

        #region SQL Interpretor Helpers methods

        /// <summary>
        /// Scans right from idx, inclusive, and returns the first &amp; or | found as And or Or,
        /// defaulting to And when neither occurs. From the ')' at index 4 of (a=1)|(b=2) it finds
        /// '|' and returns Or.
        /// </summary>
        private Prefixes GetNextOperator(string condition, int idx)
        {
            Prefixes oper = Prefixes.And;
            for (int i = idx; i < condition.Length; i++)
            {
                char cInner = condition[i];
                if (cInner == '&')
                {
                    oper = Prefixes.And;
                    break;
                }
                else if (cInner == '|')
                {
                    oper = Prefixes.Or;
                    break;
                }
            }
            return oper;
        }
        #endregion

        #region Lucene Query Decorator
        /// <summary>
        /// Escapes Lucene reserved characters in user text by putting a backslash before them, e.g.
        /// a+b becomes a\+b and (x) becomes \(x\). Double quotes and '*' are not in the list, so
        /// phrases and wildcards pass through unchanged.
        /// </summary>
        public static string DecorateLucene(string inpStr)
        {
            char[] specialCharacList = new char[] { '(', '[', '|', '-', '+', '!', '&', ')', ']', '{', '}', '^', '~', '?', ':', '/' };

            StringBuilder Sb = new StringBuilder("");

            bool boolBackSlash = false;

            for (int loopindex = 0; loopindex < inpStr.Length; loopindex++)
            {
                // A backslash followed by another backslash, a reserved character or a quote is
                // written together with that character as one escape pair and both are consumed,
                // so an input of \+ stays \+ instead of gaining a second backslash. A trailing
                // backslash writes nothing.
                if (inpStr[loopindex].Equals('\\'))
                {
                    if (loopindex < (inpStr.Length - 1))
                    {
                        if (inpStr[loopindex + 1].Equals('\\'))
                        {
                            Sb.Append(@"\\");
                        }
                        else if (specialCharacList.Contains(inpStr[loopindex + 1]) || inpStr[loopindex + 1].Equals('\"'))//If '\\' is followed by reserverd char or '"' then append as is
                        {
                            Sb.AppendFormat(@"\{0}", inpStr[loopindex + 1]);
                        }
                        else //If '\\' is not followed by reserved char or '"' the copy '\\' twice!!
                        {
                            Sb.Append(@"\\");

                        }

                    }

                    loopindex++;
                    // boolBackSlash stays set until the next reserved character, which it forces
                    // to be escaped.
                    boolBackSlash = true;
                    continue;
                }
                else if (specialCharacList.Contains(inpStr[loopindex]))
                {
                    if (boolBackSlash)
                    {
                        Sb.AppendFormat(@"\{0}", inpStr[loopindex]);
                        boolBackSlash = false;
                    }
                    else if ((loopindex == 0) || (loopindex > 0 && !inpStr[loopindex - 1].Equals('\\')))
                    {
                        // A reserved character with no backslash right before it gets one added.
                        Sb.AppendFormat(@"\{0}", inpStr[loopindex]);
                        continue;

                    }
                    else
                    {
                        Sb.AppendFormat(@"{0}", inpStr[loopindex]);
                    }
                }
                else
                {
                    Sb.AppendFormat(@"{0}", inpStr[loopindex]);
                }

            }
            return Sb.ToString();
        }
        #endregion

        #region Lucene Optimized Query

        /// <summary>
        /// Builds the quick contact search: every word of the input has to match, as a prefix, at
        /// least one of attributesToSearch, and the permission filter is ANDed at the end. Input
        /// john with FirstName and LastName gives TenantId:N AND (FirstName:john* OR LastName:john*
        /// ). With attributesToSearch null only the tenant clause is returned, without permission
        /// filter.
        /// </summary>
        public string GetQuickSearchQueryOptimized(string searchCriteria, string[] attributesToSearch)
        {
            // The tenant clause comes first, so every other clause is ANDed onto it.
            StringBuilder sbs = new StringBuilder("TenantId:" + agent.ConfPerson.GetTenantDBID().Value.ToString());

            // Remove the spaces and '*' like in MIM !
            searchCriteria = searchCriteria.Trim(new char[] { ' ', '\t', '*' });
            // Leading and trailing spaces, tabs and '*' are trimmed, so wildcards typed at the
            // ends are dropped and the code adds its own trailing '*' per term.
            List<string> searchCriteriaList = new List<string>();

            foreach (var searchCriteriaPart in searchCriteria.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var formatedSearchCriteriaPart = searchCriteriaPart;
                // Dots, @, angle brackets and apostrophes become word breaks before escaping, so
                // a.b@c yields the three terms a, b and c and these characters never reach
                // DecorateLucene.
                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Replace('.', ' ');
                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Replace('@', ' ');
                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Replace('<', ' ');
                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Replace('>', ' ');
                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Replace('\'', ' ');

                formatedSearchCriteriaPart = DecorateLucene(formatedSearchCriteriaPart);

                formatedSearchCriteriaPart = formatedSearchCriteriaPart.Trim();
                var parts = formatedSearchCriteriaPart.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // One piece or many are added the same way; a word made only of these separators
                // adds no term.
                if (parts.Length == 1)
                {
                    searchCriteriaList.Add(parts[0]);
                }
                else
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        searchCriteriaList.Add(parts[i]);
                    }
                }

            }

            // If specific attributes need to be searched within a contact
            // we create our query
            if (attributesToSearch != null)
            {
                var operatorToUse = " OR ";
                foreach (var oneSearchCriteria in searchCriteriaList)
                {
                    // An empty attributes array writes neither parentheses nor clauses for the
                    // word.
                    if (attributesToSearch.Count() > 0)
                        sbs.Append(" AND (");
                    var firstAttribute = true;
                    foreach (var attributeToSearch in attributesToSearch)
                    {
                        if (!firstAttribute)
                        {
                            sbs.Append(operatorToUse);
                        }
                        else
                            firstAttribute = false;
                        // EmailAddress terms are split further on escaped hyphens and underscores:
                        // jean-luc, escaped to jean\-luc, gives ( EmailAddress:jean* AND
                        // EmailAddress:luc* ).
                        if (attributeToSearch == "EmailAddress")
                        {
                            try
                            {
                                var splitted = oneSearchCriteria.Split(new string[] { "\\-", "_" }, StringSplitOptions.RemoveEmptyEntries);
                                if (splitted != null)
                                {
                                    if (splitted.Length > 1)
                                    {
                                        // The pieces are ANDed inside their own parentheses, so
                                        // all of them have to match as prefixes of the address
                                        // field.
                                        var firstpartAppended = false;
                                        foreach (string srchCrit in splitted)
                                        {
                                            if (firstpartAppended)
                                            {
                                                sbs.Append(" AND ");
                                            }
                                            else
                                                sbs.Append(" ( ");

                                            sbs.Append(attributeToSearch + @":" + srchCrit + "*");

                                            firstpartAppended = true;

                                        }

                                        sbs.Append(" ) ");
                                    }
                                    else
                                        if (splitted.Length == 1)
                                            sbs.Append(attributeToSearch + @":" + splitted[0] + "*");
                                    else
                                        if (splitted.Length == 0)
                                        {

                                            // A term made only of hyphens or underscores yields no
                                            // pieces; a trailing ' OR ' already written for this
                                            // attribute is cut off so the group does not end in an
                                            // operator.
                                            var value = sbs.ToString();

                                            if (value.EndsWith(operatorToUse))
                                            {
                                                int found = value.LastIndexOf(operatorToUse);

                                                value = value.Substring(0, found);

                                                sbs.Clear(); 
                                                sbs.Append(value);
                                            }
                                        }

                                }
                                else
                                    sbs.Append(attributeToSearch + @":" + oneSearchCriteria + "*");

                                continue;
                            }
                            catch
                            {
                                // On an exception the unsplit term is searched as a plain prefix.
                                sbs.Append(attributeToSearch + @":" + oneSearchCriteria + "*");
                                continue;
                            }
                        }

                        sbs.Append(attributeToSearch + @":" + oneSearchCriteria + "*");
                    }
                    // Closes the group opened for this word.
                    if (attributesToSearch.Count() > 0)
                        sbs.Append(" )");
                }

                // Added once, after all words, and only in this branch.
                var lucenePermission = GetPermissionBasedLuceneCriteria();
                if (!string.IsNullOrEmpty(lucenePermission))
                {
                    sbs.Append(" AND ");
                    sbs.Append(lucenePermission);
                }
            }

            return sbs.ToString();
        }

        #endregion

        #region Lucene Query

        /// <summary>
        /// Looks up one contact by id within the agent's tenant, as TenantId:N AND Id:value; the id
        /// text is inserted as given.
        /// </summary>
        public string GetSearchForOneContactQuery(string contactIdValue)
        {
            var searchForOneContactQuery  = new StringBuilder("TenantId:" + agent.ConfPerson.GetTenantDBID().Value.ToString());
            searchForOneContactQuery.Append(" AND ");
            searchForOneContactQuery.Append(@"Id:" + contactIdValue);
            return searchForOneContactQuery.ToString();
        }

        /// <summary>
        /// Builds the interaction quick search: tenant, optional history-context and
        /// condition-filter clauses, an optional StartDate range, then one AND group per search
        /// term in which the term is ORed across attributesToSearch according to each attribute's
        /// type. No permission filter is added. historyContext and searchFilter must be non-null,
        /// and attributesToSearch too when searchCriteria is not empty.
        /// </summary>
        public string GetQuickSearchQuery(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string searchCriteria, string[] attributesToSearch, out bool SearchCriteriaNotApplicable, Version ucsVersion)
        {
            // Stays true unless at least one term writes a clause for some attribute; terms that
            // fit none of the attribute types leave it true.
            SearchCriteriaNotApplicable = true;
            StringBuilder sbs = new StringBuilder("");
            sbs.Append(@"TenantId:" + agent.ConfPerson.GetTenantDBID().Value.ToString());

            // GlobalScope adds no context clause; any other type adds type:value with the value
            // inserted as given.
            if (historyContext.type != HistoryContextType.GlobalScope)
            {
                sbs.Append(" AND " + historyContext.type + @":" + historyContext.value);
            }

            // The condition filter is appended verbatim, so it must already be in Lucene syntax.
            if (!string.IsNullOrEmpty(searchFilter.ConditionFilter))
            {
                sbs.Append(" AND " + searchFilter.ConditionFilter);
            }

            switch (PeriodTimeSearch)
            {
                case eTimePeriod.Archive:
                case eTimePeriod.All:
                    // no time filter required
                    break;
                default:
                    // The range runs from now minus the period to now, both converted to UTC;
                    // other period values give a range that starts and ends at about the current
                    // time.
                    DateTimeOffset startDateOff = DateTimeOffset.Now;
                    DateTimeOffset endDateOff = DateTimeOffset.Now;


                    if (PeriodTimeSearch == eTimePeriod.OneDay)
                    {
                        startDateOff = startDateOff.AddDays(-1);
                    }
                    else if (PeriodTimeSearch == eTimePeriod.OneWeek)
                    {
                        startDateOff = startDateOff.AddDays(-7);
                    }
                    else if (PeriodTimeSearch == eTimePeriod.OneMonth)
                    {
                        startDateOff = startDateOff.AddMonths(-1);
                    }
                    DateTime startDate = startDateOff.UtcDateTime;
                    DateTime endDate = endDateOff.UtcDateTime;
                    // Inside the quoted literals of the format the doubled backslash yields one,
                    // so times come out as HH\:mm\:ss with the colons escaped for Lucene. Servers
                    // below UCS_VERSION_8_0_2 get the dotted yyyy.MM.dd.HH.mm.ss form instead, and
                    // a null version keeps the newer format.
                    string format = @"yyyy-MM-dd'T'HH'\\:'mm'\\:'ss'.000Z'";
                    if (ucsVersion != null && ucsVersion < UCSVersion.UCS_VERSION_8_0_2)
                    {
                        format = @"yyyy.MM.dd.HH.mm.ss";
                    }

                    if (sbs.Length > 0)
                    {
                        // Lucene square brackets make both ends of the range inclusive.
                        sbs.Append(@" AND (StartDate:[" + startDate.ToString(format, CultureInfo.InvariantCulture) + @" TO " + endDate.ToString(format, CultureInfo.InvariantCulture) + "])");
                    }
                    else
                    {
                        sbs.Append(@"StartDate:[" + startDate.ToString(format, CultureInfo.InvariantCulture) + @" TO " + endDate.ToString(format, CultureInfo.InvariantCulture) + "]");
                    }
                    break;
            }

            if (!string.IsNullOrEmpty(searchCriteria))
            {
                // Remove the spaces and '*' like in MIM !
                searchCriteria = searchCriteria.Trim(new char[] { ' ', '\t', '*' });

                // Unlike the optimized builder, dots and @ are not turned into breaks here; the
                // whole text is escaped first and then split by InteractionHelper.SmartSplit.
                string EncodedSearchCriteria = DecorateLucene(searchCriteria);
                // The dictionary supplies the translated Done and In Progress labels used in the
                // status case below.
                LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                // Each piece becomes its own AND group, so every piece has to match through at
                // least one attribute.
                string[] searchTermBuilder = InteractionHelper.SmartSplit(EncodedSearchCriteria);
                foreach (var searchcriteria in searchTermBuilder)
                {
                    var firstAttribute = true;
                    foreach (var attributeToSearch in attributesToSearch)
                    {
                        // The attribute's kind is the name of the matching InteractionAttributes
                        // property type, found by reflection; an attribute without such a property
                        // is treated as string.
                        var attribute = new InteractionAttributes();
                        string attrType = "string";
                        PropertyInfo prop = attribute.GetType().GetProperty(attributeToSearch);
                        bool isAttributeAnUcsField = false;
                        if (prop != null && prop.PropertyType != null && prop.PropertyType.Name != null)
                            attrType = prop.PropertyType.Name;

                        // Membership in the field list decides between a direct field query and an
                        // AllAttributes phrase for string attributes.
                        if (ListOfUCSInteractionFields != null)
                        {
                            foreach (FieldData ucsField in ListOfUCSInteractionFields)
                            {
                                if (string.Compare(ucsField.FieldName, attributeToSearch) == 0)
                                {
                                    isAttributeAnUcsField = true;
                                    break;
                                }
                            }
                        }

                        // Date attributes: backslashes added by DecorateLucene are removed, the
                        // text is parsed with the current culture, and only the date part is
                        // searched as a prefix in the form Field:yyyy-MM-dd*, dotted for older
                        // servers. Text that does not parse adds nothing for this attribute.
                        if (string.Compare(attrType, "NullableDateTime") == 0)
                        {
                            DateTime dt = DateTime.Now;
                            if (DateTime.TryParse(searchcriteria.Replace("\\", ""), out dt))
                            {
                                string startDateFormat = @"yyyy-MM-dd";
                                if (ucsVersion != null && ucsVersion < UCSVersion.UCS_VERSION_8_0_2)
                                {
                                    startDateFormat = @"yyyy.MM.dd";
                                }
                                string dtString = dt.ToString(startDateFormat, CultureInfo.InvariantCulture);
                                if (!firstAttribute)
                                {
                                    sbs.Append(" OR ");
                                }
                                else
                                {
                                    sbs.Append(" AND (");
                                    firstAttribute = false;
                                }
                                sbs.Append(attributeToSearch + @":" + dtString + "*");
                            }
                        }


                        // For String type
                        // for custom attributes we need to pass the rest of already encoded value of searchcriteria
                        if (string.Compare(attrType, "string", true) == 0)
                        {
                            // Each clause opener follows one pattern: the first clause for a term
                            // opens ' AND (', later ones add ' OR '.
                            if (!firstAttribute)
                            {
                                sbs.Append(" OR ");
                            }
                            else
                            {
                                sbs.Append(" AND (");
                                firstAttribute = false;
                            }
                            if (isAttributeAnUcsField)
                            {
                                // A term starting with a quote is a phrase and gets no trailing
                                // wildcard.
                                if (searchcriteria.StartsWith(@"""")) //for absolute search
                                {
                                    sbs.Append(attributeToSearch + @":" + searchcriteria);
                                }
                                else
                                {
                                    sbs.Append(attributeToSearch + @":" + searchcriteria + "*");
                                }
                            }
                            else
                            {
                                // String attributes outside the field list are matched as a phrase
                                // with surrounding quotes stripped from the term, so attribute
                                // Notes with term abc gives AllAttributes:"Notes=abc".
                                var srchCriteria = searchcriteria.Trim(new char[] { (char)34});
                                sbs.Append("AllAttributes:\"" + attributeToSearch + "=" + srchCriteria + "\"");// Search criteria key can also be searched a bit less efficiently
                            }
                        }

                        // Integer attributes, like the boolean ones below, take the term with a
                        // trailing wildcard and no check of its form.
                        if (string.Compare(attrType, "NullableInt") == 0)
                        {
                            if (!firstAttribute)
                            {
                                sbs.Append(" OR ");
                            }
                            else
                            {
                                sbs.Append(" AND (");
                                firstAttribute = false;
                            }
                            sbs.Append(attributeToSearch + @":" + searchcriteria + "*");
                        }

                        // Entity-type attributes add a clause only when the term equals an
                        // EntityTypes member name, ignoring case.
                        if (string.Compare(attrType, "NullableEntityTypes") == 0)
                        {
                            ContactsearchCriteria cv = new ContactsearchCriteria();
                            cv.field = attributeToSearch;

                            Array o = Enum.GetValues(typeof(EntityTypes));
                            foreach (var v in o)
                            {
                                if (string.Compare(searchcriteria, v.ToString(), true) == 0)
                                {
                                    if (!firstAttribute)
                                    {
                                        sbs.Append(" OR ");
                                    }
                                    else
                                    {
                                        sbs.Append(" AND (");
                                        firstAttribute = false;
                                    }
                                    sbs.Append(attributeToSearch + @":" + searchcriteria + "*");
                                }
                            }
                        }

                        if (string.Compare(attrType, "NullableBool") == 0)
                        {
                            if (!firstAttribute)
                            {
                                sbs.Append(" OR ");
                            }
                            else
                            {
                                sbs.Append(" AND (");
                                firstAttribute = false;
                            }
                            sbs.Append(attributeToSearch + @":" + searchcriteria + "*");
                        }

                        // Status attributes first check the translated labels, comparing the whole
                        // trimmed search text rather than the current term: Done maps to the value
                        // 3 and In Progress to the range [0 TO 2]. Otherwise the term has to equal
                        // a Statuses member name, ignoring case.
                        if (string.Compare(attrType, "NullableStatuses") == 0)
                        {
                            ContactsearchCriteria cv = new ContactsearchCriteria();
                            cv.field = attributeToSearch;
                            bool statusSpecialCaseDone = false;

                            var dicDone = dict.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxDone", "Content", "Done", typeof(string)) as string;
                            var dicInProgress = dict.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxInProgress", "Content", "In Progress", typeof(string)) as string;

                            if (string.Compare(searchCriteria, dicDone, true) == 0  ||
                                string.Compare(searchCriteria, dicInProgress, true) == 0)
                            {
                                statusSpecialCaseDone = true;
                                if (string.Compare(searchCriteria, dicDone, true) == 0)
                                {
                                    if (!firstAttribute)
                                    {
                                        sbs.Append(" OR ");
                                    }
                                    else
                                    {
                                        sbs.Append(" AND (");
                                        firstAttribute = false;
                                    }
                                    sbs.Append(attributeToSearch + @":" + "3");
                                }
                                else
                                {
                                    if (!firstAttribute)
                                    {
                                        sbs.Append(" OR ");
                                    }
                                    else
                                    {
                                        sbs.Append(" AND (");
                                        firstAttribute = false;
                                    }
                                    sbs.Append(attributeToSearch + @":" + "[0 TO 2]");

                                }
                            }
                            if (!statusSpecialCaseDone)
                            {
                                Array o = Enum.GetValues(typeof(Statuses));
                                int i = 0;
                                foreach (var v in o)
                                {
                                    if (string.Compare(searchcriteria, v.ToString(), true) == 0)
                                    {
                                        if (!firstAttribute)
                                        {
                                            sbs.Append(" OR ");
                                        }
                                        else
                                        {
                                            sbs.Append(" AND (");
                                            firstAttribute = false;
                                        }
                                        sbs.Append(attributeToSearch + @":" + searchcriteria + "*");
                                    }
                                    i++;
                                }
                            }
                        }
                    }
                    // The group for this term is closed only if a clause opened it, so a term
                    // matching no attribute adds nothing to the query.
                    if ((attributesToSearch.Count() > 0) && !firstAttribute)
                    {
                        sbs.Append(" )");
                    }
                    if (!firstAttribute)
                    {
                        SearchCriteriaNotApplicable = false;
                    }
                }
            }
            return sbs.ToString();
        }

        /// <summary>
        /// Returns a new list keeping only criteria whose value is non-blank after trimming spaces,
        /// tabs and '*'; "**" and " " are dropped while "a*" is kept. The input list is not
        /// changed.
        /// </summary>
        private List<IContactsearchCriteria> RemoveEmptyCriterias(List<IContactsearchCriteria> advancedSearchCriteria)
        {
            List<IContactsearchCriteria> newList = new List<IContactsearchCriteria>();
            foreach (IContactsearchCriteria searchCriteria in advancedSearchCriteria)
            {
                if (!string.IsNullOrWhiteSpace(searchCriteria.value))
                {
                    if (!string.IsNullOrEmpty(searchCriteria.value.Trim(new char[] { ' ', '\t', '*' })))
                    {
                        newList.Add(searchCriteria);
                    }
                }
            }
            return newList;
        }

        /// <summary>
        /// Builds the advanced contact search: each criterion becomes a parenthesised group of
        /// field:value clauses, groups are joined by their combine codes, all of them sit inside
        /// one AND ( ... ) after the tenant clause, and the permission filter is ANDed at the end.
        /// </summary>
        public string GetQuickSearchAdvancedQuery(List<IContactsearchCriteria> advancedSearchCriteria)
        {
            StringBuilder sbs = new StringBuilder("TenantId:" + agent.ConfPerson.GetTenantDBID().Value.ToString());

            // Remove criterias with empty values
            advancedSearchCriteria = RemoveEmptyCriterias(advancedSearchCriteria);

            if (advancedSearchCriteria.Count() > 0)
                sbs.Append(" AND (");

            bool boolFirstCriteria = true;

            foreach (IContactsearchCriteria searchCriteria in advancedSearchCriteria)
            {
                bool boolFirstAttribute = true;
                // The value is trimmed and split by SmartSplit; each piece is then cleaned like a
                // quick-search word and either kept whole when quoted or split on spaces.
                string searchCriteriaValueString = searchCriteria.value.Trim();
                string[] searchCriteriaBuilder = InteractionHelper.SmartSplit(searchCriteriaValueString);
                // The first criterion with pieces gets no join operator; later ones add OR or AND
                // from their combine code, and any other code adds none.
                if (searchCriteriaBuilder.Length > 0)
                {
                    if (!boolFirstCriteria)
                    {
                        if (searchCriteriaBuilder.Length > 0)
                        {
                            if (searchCriteria.combine == SearchCriteriaCombine.Or)
                            {
                                sbs.Append(" OR ");

                            }
                            if (searchCriteria.combine == SearchCriteriaCombine.And)
                            {
                                sbs.Append(" AND ");

                            }
                        }
                    }
                    else
                    {
                        boolFirstCriteria = false;
                    }
                    
                }
                // The group parentheses are written for every criterion, whether or not it
                // produced pieces.
                sbs.Append(" ( ");
                for (int i = 0; i < searchCriteriaBuilder.Length; i++)
                {
                    string part = searchCriteriaBuilder[i];
                    // Dots, @ and angle brackets become spaces, unlike apostrophes, which are kept
                    // here; an unquoted a.b yields the pieces a and b.
                    part = part.Replace('.', ' ');
                    part = part.Replace('@', ' ');
                    part = part.Replace('<', ' ');
                    part = part.Replace('>', ' ');
                    part = part.Trim();
                    string[] parts = new string[0];
                    // A piece wrapped in quotes stays one phrase, and its quotes pass through
                    // DecorateLucene unescaped.
                    if (part.StartsWith("\"") && part.EndsWith("\""))
                    {

                        parts = new string[] { part };
                    }
                    else
                    {
                        parts = part.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (parts.Length == 1)
                    {
                        string searchValue = DecorateLucene(parts[0]);
                        if (!boolFirstAttribute)
                        {
                            sbs.Append(" AND ");
                        }
                        else
                        {
                            boolFirstAttribute = false;
                        }

                        // All pieces of one criterion are ANDed on its field; what
                        // AppendSearchSymbols adds around the escaped value is decided by the
                        // criterion object.
                        sbs.Append(searchCriteria.field + @":" + searchCriteria.AppendSearchSymbols(searchValue));


                    }
                    else
                    {
                        for (int partIndex = 0; partIndex < parts.Length; partIndex++)
                        {
                            string searchValue = DecorateLucene(parts[partIndex]);                           
                            if (!boolFirstAttribute)
                            {
                                sbs.Append(" AND ");
                            }
                            else
                            {
                                boolFirstAttribute = false;
                            }
                            sbs.Append(searchCriteria.field + @":" + searchCriteria.AppendSearchSymbols(searchValue));
                        }
                    }
                }

                sbs.Append(" ) ");
            }
            // The outer group is closed only if it was opened, that is when at least one criterion
            // survived RemoveEmptyCriterias.
            if (advancedSearchCriteria.Count() > 0)
                sbs.Append(" )");

            string lucenePermission = GetPermissionBasedLuceneCriteria();
            if (!string.IsNullOrEmpty(lucenePermission))
            {
                sbs.Append(" AND ");
                sbs.Append(lucenePermission);
            }
            return sbs.ToString();
        }

        /// <summary>
        /// Builds the advanced interaction search: tenant, optional history-context and
        /// condition-filter clauses and a StartDate range built as in GetQuickSearchQuery, then the
        /// user criteria in one AND ( ... ) group joined by their combine codes. No permission
        /// filter is added, and ListOfUCSInteractionFields has to be non-null once any criterion
        /// survives filtering.
        /// </summary>
        public string GetQuickSearchAdvancedQuery(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, List<IContactsearchCriteria> advancedSearchCriteria, Version ucsVersion)
        {
            StringBuilder sbs = new StringBuilder("");
            sbs.Append(@"TenantId:" + agent.ConfPerson.GetTenantDBID().Value.ToString());

            if (historyContext.type != HistoryContextType.GlobalScope)
            {
                sbs.Append(" AND " + historyContext.type + @":" + historyContext.value);
            }

            if (!string.IsNullOrEmpty(searchFilter.ConditionFilter))
            {
                sbs.Append(" AND " + searchFilter.ConditionFilter);
            }

            switch (PeriodTimeSearch)
            {
                case eTimePeriod.Archive:
                case eTimePeriod.All:
                    // no time filter required
                    break;
                default:
                    DateTimeOffset startDateOff = DateTimeOffset.Now;
                    DateTimeOffset endDateOff = DateTimeOffset.Now;


                    if (PeriodTimeSearch == eTimePeriod.OneDay)
                    {
                        startDateOff = startDateOff.AddDays(-1);
                    }
                    else if (PeriodTimeSearch == eTimePeriod.OneWeek)
                    {
                        startDateOff = startDateOff.AddDays(-7);
                    }
                    else if (PeriodTimeSearch == eTimePeriod.OneMonth)
                    {
                        startDateOff = startDateOff.AddMonths(-1);
                    }
                    DateTime startDate = startDateOff.UtcDateTime;
                    DateTime endDate = endDateOff.UtcDateTime;

                    string format = @"yyyy-MM-dd'T'HH'\\:'mm'\\:'ss'.000Z'";
                    if (ucsVersion != null && ucsVersion < UCSVersion.UCS_VERSION_8_0_2)
                    {
                        format = @"yyyy.MM.dd.HH.mm.ss";
                    }

                    if (sbs.Length > 0)
                    {
                        sbs.Append(@" AND (StartDate:[" + startDate.ToString(format, CultureInfo.InvariantCulture) + @" TO " + endDate.ToString(format, CultureInfo.InvariantCulture) + "])");
                    }
                    else
                    {
                        sbs.Append(@"StartDate:[" + startDate.ToString(format, CultureInfo.InvariantCulture) + @" TO " + endDate.ToString(format, CultureInfo.InvariantCulture) + "]");
                    }
                    break;

            }
            // Blank and '*'-only values are dropped first; the loop below also skips values made
            // only of quotes and '*'.
            advancedSearchCriteria = RemoveEmptyCriterias(advancedSearchCriteria);

            bool boolFirstCriteria = true;

            foreach (IContactsearchCriteria searchCriteria in advancedSearchCriteria)
            {
                if (!string.IsNullOrWhiteSpace(searchCriteria.value))
                {
                    if (!string.IsNullOrWhiteSpace(searchCriteria.value.Trim(new char[] { '"', '*' })))
                    {
                        bool isAttributeAnUcsField = false;

                        // A field found in the list is queried directly below; any other goes
                        // through AllAttributes.
                        foreach (FieldData ucsField in ListOfUCSInteractionFields)
                        {
                            if (string.Compare(ucsField.FieldName, searchCriteria.field) == 0)
                            {
                                isAttributeAnUcsField = true;
                                break;
                            }
                        }

                        // The first surviving criterion opens the group; later ones add OR or AND
                        // from their combine code, with no separator for any other code.
                        if (!string.IsNullOrEmpty(sbs.ToString()))
                        {
                            if (boolFirstCriteria)
                            {
                                sbs.Append(" AND (");
                                boolFirstCriteria = false;
                            }
                            else
                            {
                                if (searchCriteria.combine == SearchCriteriaCombine.Or)
                                {
                                    sbs.Append(" OR ");

                                }
                                if (searchCriteria.combine == SearchCriteriaCombine.And)
                                {
                                    sbs.Append(" AND ");

                                }
                            }
                        }
                        if (searchCriteria.value != null)
                        {
                            string stringToparse = searchCriteria.value.Trim();

                            // For user custom complex field values
                            if (!isAttributeAnUcsField)
                            {
                                // Leading and trailing '*' and then surrounding quotes are
                                // stripped before escaping, so field F with value *abc* gives
                                // AllAttributes:"F=abc".
                                while (stringToparse.StartsWith(@"*") == true)
                                {
                                    stringToparse = stringToparse.Substring(1);
                                }
                                var searchValue = stringToparse;
                                while (searchValue.EndsWith(@"*") == true)
                                {
                                    searchValue = searchValue.Substring(0, searchValue.Length - 1);
                                }
                                
                                // Search in All replies for custom fields
                                searchValue = searchValue.Trim(new char[] { (char)34 });
                                sbs.Append(@"AllAttributes:" + '\"' + searchCriteria.field + @"=" + DecorateLucene(searchValue) + '\"');
                                continue;
                            }

                            var attribute = new InteractionAttributes();
                            // For fields in the list the type comes from InteractionHelper; an
                            // empty answer is treated as string.
                            string attrType = InteractionHelper.InteractionAttributeToEntityPropertyType(searchCriteria.field);

                            
                            if(string.IsNullOrEmpty(attrType))
                                attrType = "string";

                            if (string.Compare(attrType, "string", true) == 0)
                            {
                                bool encapsulatedString = false;
                                // A value wrapped in quotes is an exact phrase and is appended
                                // unchanged.
                                if (stringToparse.StartsWith("\"") && stringToparse.EndsWith("\""))
                                    encapsulatedString = true;

                                if (!encapsulatedString)
                                {

                                    // Unquoted values are split by SmartSplit; several pieces are
                                    // ANDed inside parentheses.
                                    var allParts = InteractionHelper.SmartSplit(stringToparse);

                                    if (allParts.Length > 1)
                                        sbs.Append(" ( ");

                                    bool boolFirstAttribute = true;
                                    for (int idxEncoding = 0; idxEncoding < allParts.Length; idxEncoding++)
                                    {
                                        if (!boolFirstAttribute)
                                        {
                                            sbs.Append(" AND ");
                                        }
                                        else
                                        {
                                            boolFirstAttribute = false;
                                        }

                                        var trailingSearch = "";
                                        // begins-with and contains add a trailing '*' except to
                                        // quoted pieces, and any other operator searches the exact
                                        // term. Stars typed at the ends are trimmed after
                                        // escaping, so only this rule decides the wildcard:
                                        // operator contains on field F with pieces order and 42
                                        // gives ( F:order* AND F:42* ).
                                        if (searchCriteria.searchOperator == "begins-with" || searchCriteria.searchOperator == "contains")
                                        {
                                            if (allParts[idxEncoding].StartsWith("\""))
                                            {
                                                trailingSearch = "";
                                            }
                                            else
                                            {
                                                trailingSearch = "*";
                                            }
                                        }

                                        var decodedCriteria = DecorateLucene(allParts[idxEncoding]).Trim(new char[] { ' ', '*' }) + trailingSearch;
                                       
                                        sbs.Append(searchCriteria.field + @":" + decodedCriteria);
                                    }


                                    if (allParts.Length > 1)
                                        sbs.Append(" ) ");
                                }
                                else
                                {
                                    sbs.Append(searchCriteria.field + @":" + stringToparse);
                                }
                            }
                            else
                            {
                                // Non-string types take the trimmed value as given, without
                                // escaping or wildcard.
                                sbs.Append(searchCriteria.field + @":" + stringToparse);
                            }
                        }
                    }
                }
            }
            // The closing parenthesis matches the ' AND (' written for the first surviving
            // criterion.
            if (advancedSearchCriteria.Count() > 0 && !boolFirstCriteria)
            {
                
                sbs.Append(")");
            }

            return sbs.ToString();
        }


        /// <summary>
        /// Removes every character of forbiddenChars from searchCriteria and reports whether
        /// anything searchable remains. A lone '*' after trimming is accepted untouched; null,
        /// blank, or text left blank after removal is set to empty and returns false. With
        /// forbidden "#", a#b becomes ab and returns true, while ## becomes empty and returns
        /// false.
        /// </summary>
        public static bool CurateSearchCriteria(ref string searchCriteria, string forbiddenChars)
        {
            if (!string.IsNullOrWhiteSpace(searchCriteria))
            {
                if (searchCriteria.Trim() != "*")
                {
                    foreach (char c in forbiddenChars)
                    {
                        searchCriteria = searchCriteria.Replace(c.ToString(), "");
                    }

                    if (string.IsNullOrWhiteSpace(searchCriteria))
                    {
                        searchCriteria = "";
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                    return true;
            }
            searchCriteria = "";
            return false;
        }

        /// <summary>
        /// Turns the custom contact filters into a Lucene clause: values of one key are ORed and
        /// keys are ANDed, so {A: [1, 2], B: [3]} gives (A:1 OR A:2) AND (B:3). Returns an empty
        /// string when there are no filters; keys and values are inserted as given.
        /// </summary>
        private string GetPermissionBasedLuceneCriteria()
        {
            // Resolved from the container on each call, so filter changes show up in the next
            // query.
            var filters = container.Resolve<ICustomFiltersHelper>().GetContactCustomFilters();

            if (filters.Count > 0)
            {
                var sbFilter = new StringBuilder();
                bool first = true;
                foreach (var filter in filters.Keys)
                {
                    string[] values = null;
                    if (filters.TryGetValue(filter, out values))
                    {
                        // Only the first key's group is written without a leading AND.
                        sbFilter.Append(first ? "(" : " AND (");
                        bool firstFilter = true;
                        foreach (string value in values)
                        {
                            sbFilter.Append(firstFilter ? "" : " OR ");
                            sbFilter.Append(filter + ":" + value);
                            firstFilter = false;
                        }
                        sbFilter.Append(")");
                    }
                    first = false;
                }
                return sbFilter.ToString();
            }
            return "";
        }


        /// <summary>
        /// Builds the same filters as criteria trees: one And node per key, where a single value
        /// becomes key Like value and several become Or-prefixed nodes. {A: [1], B: [3, 4]} gives
        /// And{A Like 1} and And{Or{B Like 3}, Or{B Like 4}}.
        /// </summary>
        private IList<ComplexSearchCriteria> GetPermissionBasedSQLCriteria()
        {
            List<ComplexSearchCriteria> listOfClauses = new List<ComplexSearchCriteria>();
            var filters = container.Resolve<ICustomFiltersHelper>().GetContactCustomFilters();

            //Support of permission based search, 
            // if filter with multiple values , iterate through values to create a search like A = 1 and (B = 3 OR B = 4) 
            if (filters.Count > 0) 
            {
                foreach (var filter in filters.Keys)
                {
                    string[] values = null;
                    if (filters.TryGetValue(filter, out values))
                    {
                        // Keys whose value array is null or empty add no clause.
                        if (values != null && values.GetLength(0) > 0)
                        {
                            ComplexSearchCriteria baseCriteria = new ComplexSearchCriteria();
                            baseCriteria.Prefix = Prefixes.And;
                            baseCriteria.Criterias = new SearchCriteriaCollection();

                            if (values.GetLength(0) == 1)
                            {
                                SimpleSearchCriteria criteria = new SimpleSearchCriteria();
                                criteria.AttrName = filter;
                                criteria.AttrValue = values[0];
                                criteria.Operator = Operators.Like;
                                baseCriteria.Criterias.Add(criteria);
                            }
                            else
                            {
                                foreach (string value in values)
                                {
                                    ComplexSearchCriteria groupmentCriteria = new ComplexSearchCriteria();
                                    groupmentCriteria.Prefix = Prefixes.Or;
                                    groupmentCriteria.Criterias = new SearchCriteriaCollection();

                                    SimpleSearchCriteria criteria = new SimpleSearchCriteria();
                                    criteria.AttrName = filter;
                                    criteria.AttrValue = value;
                                    criteria.Operator = Operators.Like;
                                    groupmentCriteria.Criterias.Add(criteria);

                                    baseCriteria.Criterias.Add(groupmentCriteria);
                                }
                            }
                            listOfClauses.Add(baseCriteria);
                        }
                    }
                }
            }

            return listOfClauses;
        }


        #endregion
    }
}
