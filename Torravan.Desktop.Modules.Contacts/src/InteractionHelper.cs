/*
 * Static helpers for the contact history's interaction attributes. They classify each attribute
 * name into an AttributeSearchType and a hidden flag, resolve localized display names, and test
 * attribute names against a fixed set of entity classes by reflection. SetDisplayTypes calls
 * GetSearchType for every field, and both ask InteractionContactAttributes whether a field has
 * enumerated values. DeclareInteractionTypeForVoiceLikeUCSStorageControl fills two static
 * dictionaries that the three lookup methods read, keyed on IInteraction.Type, so that state is
 * shared by all callers. SmartSplit breaks search-box text into words and quoted phrases, using
 * FindFirstPureQuote to locate unescaped quotes and AddParts with SmartDecorate to escape stray
 * quotes in plain words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Tomers.WPF.Localization;
using System.Reflection;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// All members are static, and the class holds no instance state: only the shared entity-type
    /// samples, the blacklist and the two interaction-type dictionaries.
    /// </summary>
    public class InteractionHelper
    {
        /// <summary>
        /// Sets SearchType, IsEnum and DisplayName on each field in place, in array order. The
        /// container must resolve ILogger here and IContactHandling inside GetSearchType. If my is
        /// null, no field is marked as an enum.
        /// </summary>
        public static void SetDisplayTypes(InteractionContactAttributes my, IContactAttributeField[] listOfSearchableInteractionAttributeValue, IUnityContainer container)
        {
            // The dictionary is taken for the culture that is current at call time, so display
            // names follow LanguageContext.Instance.Culture as it was then.
            LanguageDictionary l = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            ILogger displaylog = container.Resolve<ILogger>().CreateChildLogger("DisplayNames");
            foreach (IContactAttributeField field in listOfSearchableInteractionAttributeValue)
            {
                AttributeSearchType type = AttributeSearchType.String;
                // The initial String is overwritten, because GetSearchType assigns its out
                // parameter on every path. Only that type is used here, and the returned hidden
                // flag is ignored.
                GetSearchType(my, field.FieldName, container, out type);
                field.SearchType = type;
                if (my != null)
                {
                    // IsEnum is only ever set to true here and is not cleared, so a field already
                    // flagged keeps the flag even when no valid values come back.
                    IContactAttributeField[] enumValues = my.GetValidHistoryCustomSearchTypes(field.FieldName);
                    if (enumValues != null && enumValues.Length > 0)
                    {
                        field.IsEnum = true;
                    }
                }
                // The translation key is the fixed prefix plus the raw field name; for example,
                // field Subject looks up Contacts.ContactHistoryView.InteractionSubject. The field
                // name is passed as the third argument, and the result is cast with as, so a
                // non-string result becomes null.
                field.DisplayName = l.Translate("Contacts.ContactHistoryView.Interaction" + field.FieldName, "String", field.FieldName, typeof(string)) as string;
                displaylog.DebugFormat("Attribute '{0}': display: '{1}',Type '{2}' Is Enum: {3}", field.FieldName, field.DisplayName, type.ToString(), field.IsEnum.ToString());
            }
        }

        /// <summary>
        /// Returns true (hidden) for every field name listed in the switch, each with a fixed
        /// search type, and false for any other name. Matching is exact and case-sensitive, so
        /// subject in lower case falls through to the default branch.
        /// </summary>
        public static bool GetSearchType(InteractionContactAttributes my, string fieldName, IUnityContainer container, out AttributeSearchType displayType)
        {
            IContactHandling contactHandling = container.Resolve<IContactHandling>();
            InteractionContactAttributes myContactAttributes = my;
            // The interaction field list is read once, before the switch, and only the default
            // branch consults it.
            FieldDataList listOfUCSInteractionFields = contactHandling.ListOfUCSInteractionFields;

            bool hideInteractionField = false;
            // StringEnum remains the result for an unlisted name that is not found in the UCS
            // interaction field list, or when that list is null.
            displayType = AttributeSearchType.StringEnum;
            switch (fieldName)
            {
                case "AllAttributes":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "CanBeParent":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.Logical;
                    break;
                case "CategoryId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "ContactId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.Digit;
                    break;
                case "CreatorAppId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    break;
                case "EndDate":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.DateTime;
                    break;
                case "EntityTypeId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    break;
                case "ExternalId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    break;
                case "Id":
                    displayType = AttributeSearchType.String;
                    hideInteractionField = true;
                    break;
                case "IsCategoryApproved":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.Logical;
                    break;
                case "IsSpam":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.Logical;
                    break;
                case "Lang":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "MediaTypeId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "OwnerId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.CustomEnum;
                    break;
                case "ParentId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "QueueName":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "StartDate":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.DateTime;
                    break;
                case "Status":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    break;
                case "StoppedReason":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "StructTextMimeType":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "StructuredText":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "Subject":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "SubtypeId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "TenantId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    break;
                case "Text":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "TheComment":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "ThreadHash":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.IntEnum;
                    displayType = AttributeSearchType.String;
                    break;
                case "ThreadId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "Timeshift":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "TypeId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "WebSafeEmailStatus":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                case "SentDate":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.DateTime;
                    break;
                case "ReleasedDate":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.DateTime;
                    break;
                case "EstablishedDate":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.DateTime;
                    break;
                case "ReviewerId":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.CustomEnum;
                    break;

                case "CcAddresses":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;

                case "ToAddresses":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;


                case "BccAddresses":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;

                case "FromAddress":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;

                case "FromPersonal":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;


                case "MailBox":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;

                case "PhoneNumber":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;

                case "ReplyToAddress":
                    hideInteractionField = true;
                    displayType = AttributeSearchType.String;
                    break;
                // Unlisted names are treated as custom UCS interaction fields. They are visible
                // and typed String or StringEnum, depending on whether my reports valid values for
                // them.
                default:
                    if (listOfUCSInteractionFields != null)
                    {
                        // Only the first entry with the exact field name is used. The break
                        // statements below leave this foreach loop, not the switch.
                        foreach (FieldData field in listOfUCSInteractionFields)
                        {
                            if (field.FieldName == fieldName)
                            {
                                hideInteractionField = false; // The UCS Inetraction field is not an hidden field
                                if (myContactAttributes != null)
                                {
                                    // This is the same check as in SetDisplayTypes: a non-empty
                                    // list of valid values makes the field a StringEnum. When my
                                    // is null the matched field is always String.
                                    IContactAttributeField[] enumValues = myContactAttributes.GetValidHistoryCustomSearchTypes(field.FieldName);
                                    if (enumValues != null && enumValues.Length > 0)
                                    {
                                        displayType = AttributeSearchType.StringEnum;
                                        break;
                                    }
                                }
                                displayType = AttributeSearchType.String; // Optinal fields
                                break;
                            }
                        }
                    }
                    break;
            }
            // Example: CategoryId returns true with String, while a custom field found in the list
            // with no valid values returns false with String.
            return hideInteractionField;
        }

        /// <summary>
        /// Finds the first sample in entityTypes whose type has a public property with this exact
        /// name, and returns the short name of that property's type; for example, a System.DateTime
        /// property yields DateTime. Returns an empty string for null or empty input, or when no
        /// sample type declares the property.
        /// </summary>
        public static string InteractionAttributeToEntityPropertyType(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return "";
            }
            string result = "";
            foreach (object entityType in entityTypes)
            {
                PropertyInfo propertyInfo = entityType.GetType().GetProperty(propertyName);
                if (propertyInfo != null && propertyInfo.PropertyType != null
                    && propertyInfo.PropertyType.Name != null)
                {
                    result = propertyInfo.PropertyType.Name;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// One instance of each entity class, created once when the class is first used; only their
        /// runtime types are inspected. Order matters, because
        /// InteractionAttributeToEntityPropertyType takes the first type that has the property.
        /// </summary>
        static object[] entityTypes = new object[]{ 
            new InteractionAttributes(), 
            new InteractionContent(),
            new ChatEntityAttributes(),
            new EmailInEntityAttributes(),
            new EmailOutEntityAttributes(),
            new PhoneCallEntityAttributes(),
            new CoBrowseEntityAttributes(),
            new CallbackEntityAttributes()
         };


        /// <summary>
        /// Returns true when any of the sample entity types has a public property with this exact,
        /// case-sensitive name. Null or empty names give false.
        /// </summary>
        public static bool IsDefaultInteractionAttribute(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            foreach (object entityType in entityTypes)
            {
                PropertyInfo propertyInfo = entityType.GetType().GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    return true;
                }
            }

            return false;
        }

        static string[] blackListInteractionColumns = new string[] { 
            "PhoneNumber",
            "TypeId",
            "SubtypeId",
            "Id"
        };

        /// <summary>
        /// Null or empty names count as blacklisted, just like the four listed columns; the
        /// comparison is exact and case-sensitive.
        /// </summary>
        public static bool IsBlackListedInteractionColumn(string propertyName)
        {
            return string.IsNullOrEmpty(propertyName) || blackListInteractionColumns.Contains(propertyName);
        }

        /// <summary>
        /// Shortens the string to exactly max characters by keeping the first max - 3 and appending
        /// three dots. Null input and strings no longer than max are returned unchanged.
        /// </summary>
        public static string TruncatePhoneNumber(string phoneNb, int max)
        {
            if (phoneNb != null && phoneNb.Length > max)
            {
                StringBuilder b = new StringBuilder(phoneNb);
                // Example: 0123456789 with max 8 removes 5 characters starting at index 5, leaving
                // 01234, so the result is 01234... . A max below 3 makes the start index negative,
                // and Remove throws ArgumentOutOfRangeException.
                return b.Remove(max - 3, phoneNb.Length - max + 3).Append("...").ToString();
            }

            return phoneNb;
        }
        /// <summary>
        /// Specifies both, entity type and media type
        /// that are attached to a given interaction type.
        /// </summary>
        public static void DeclareInteractionTypeForVoiceLikeUCSStorageControl(string interactionType, EntityTypes entityType, string mediaType)
        {
            // Both maps are written through the indexer, so declaring the same interaction type
            // again replaces its earlier entity and media type instead of throwing.
            interactionTypesToEntityTypesForVoiceLikeUCSStorageControl[interactionType] = entityType;
            interactionTypesToMediaTypesForVoiceLikeUCSStorageControl[interactionType] = mediaType;
        }
        /// <summary>
        /// These maps are static, so every declaration is visible process-wide to the three lookup
        /// methods below.
        /// </summary>
        static private Dictionary<string, EntityTypes> interactionTypesToEntityTypesForVoiceLikeUCSStorageControl = new Dictionary<string, EntityTypes>();
        //maps interaction types to media types
        static private Dictionary<string, string> interactionTypesToMediaTypesForVoiceLikeUCSStorageControl = new Dictionary<string, string>();
        /// <summary>
        /// Returns the declared entity type for interaction.Type, or null when that type was never
        /// declared. interaction and its Type must be non-null, because a null dictionary key
        /// throws.
        /// </summary>
        public static EntityTypes? GetUCSInteractionEntityTypeForVoiceLikeUCSStorageControl(IInteraction interaction)
        {
            if (interactionTypesToEntityTypesForVoiceLikeUCSStorageControl.ContainsKey(interaction.Type))
            {
                return interactionTypesToEntityTypesForVoiceLikeUCSStorageControl[interaction.Type];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Media-type counterpart of the lookup above; null means the interaction type was never
        /// declared.
        /// </summary>
        public static string GetInteractionMediaTypeForVoiceLikeUCSStorageControl(IInteraction interaction)
        {
            if (interactionTypesToMediaTypesForVoiceLikeUCSStorageControl.ContainsKey(interaction.Type))
            {
                return interactionTypesToMediaTypesForVoiceLikeUCSStorageControl[interaction.Type];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Checks only the entity-type map. Because the declare method fills both maps together, a
        /// true result means both lookups return a value.
        /// </summary>
        public static bool IsVoiceLikeUCSStorageControl(IInteraction interaction)
        {
            return interactionTypesToEntityTypesForVoiceLikeUCSStorageControl.ContainsKey(interaction.Type);
        }
        //Parser follows the rules:
        // *if the elements of the edit box are in quotestsmark not split the string and use this 
        //  as is. We are doing that because we are not sure if the strings inside  the quotations 
        //  marks are one word or two
        // * without quotationmarks we except all elements are seperate word
        public static string[] SmartSplit(String inp_in)
        {

                // Spaces, tabs and asterisks are stripped from both ends only, so inner asterisks
                // stay, and a null input throws here. Example: foo "bar baz" qux yields foo, then
                // "bar baz" with its quotes, then qux.
                string inp = inp_in.Trim(' ', '\t', '*');

                List<string> Results = new List<string>();

                // whole string 
                int first = 0;
                int last = 0;
                int currenti = 0;

                // If there is no unescaped quote, or an opening quote has no closing one, the
                // whole text goes through AddParts as plain words. For example, say "hi gives say
                // and \"hi, with the stray quote escaped by SmartDecorate.
                first = FindFirstPureQuote(inp, currenti);

                if (first < 0)
                {
                    AddParts(Results, inp);
                    return Results.ToArray();
                }
                else if (first >= 0 && first < inp.Length)
                {
                    currenti = first;
                    last = FindFirstPureQuote(inp, first + 1);

                    if (last < 0)
                    {
                        AddParts(Results, inp);
                        return Results.ToArray();
                    }
                }

                // rest
                if (first > 0)
                {
                    // Text before the first quoted phrase is split into words first, so results
                    // keep input order.
                    string prev = inp.Substring(0, first);
                    if (!String.IsNullOrWhiteSpace(prev))
                    {
                        AddParts(Results, prev);
                    }
                }
                if (last > 0)
                {
                    // At this point last is always greater than first, so rest is the quoted
                    // phrase including both quotes, and AddParts keeps it as one entry. Scanning
                    // resumes just after the closing quote.
                    string rest = inp.Substring(first, last - first + 1);
                    currenti = first + 1;

                    if (!String.IsNullOrWhiteSpace(rest))
                    {
                        AddParts(Results, rest);
                    }

                    currenti = last + 1;

                }

                // Each pass consumes the remaining unquoted tail, the words before the next quote,
                // or one more quoted phrase, and advances currenti past what it added.
                while (currenti >= 0 && currenti < inp.Length)
                {

                    first = FindFirstPureQuote(inp, currenti);
                    // No further quote remains, so the tail is split into words and parsing ends.
                    if (first < 0 && currenti > 0 && currenti < inp.Length - 1)
                    {
                        string rest = inp.Substring(currenti);
                        rest.Trim();

                        AddParts(Results, rest);
                        return Results.ToArray();
                    }
                    else if (first > currenti)
                    {
                        // in the string the previsou is not the first value
                        if (first < inp.Length - 1)
                        {
                            // An opening quote with no closing partner ends phrase detection, and
                            // everything from currenti on is handled as plain words.
                            last = FindFirstPureQuote(inp, first + 1);

                            if (last < 0)
                            {

                                string rest = inp.Substring(currenti);
                                AddParts(Results, rest);
                                return Results.ToArray();
                            }
                        }

                        // Words between the current position and the next opening quote are added
                        // before the phrase itself.
                        string prev = inp.Substring(currenti, first - currenti);
                        AddParts(Results, prev);
                        currenti = first;
                    }

                    if (first >= 0)
                    {
                        last = FindFirstPureQuote(inp, first + 1);
                    }
                    else
                    {
                        last = -1;
                    }
                    // Reached when the opening quote sits at currenti with no closing quote. The
                    // tail is passed with a leading backslash, so it is split and each word goes
                    // through SmartDecorate.
                    if (last < 0 && first >= 0)
                    {
                        string rest = inp.Substring(first);
                        AddParts(Results, @"\" + rest);
                        return Results.ToArray();
                    }

                    // Only a phrase with at least one character between its quotes is added,
                    // directly and without splitting. An empty pair "" does not qualify and only
                    // advances currenti by one.
                    if (first >= 0 && last > 0 && last > first + 1)
                    {
                        string ts = inp.Substring(first, last - first + 1);
                        Results.Add(ts);
                        currenti = last + 1;
                    }
                    else
                    {
                        currenti++;
                    }
                }

                return Results.ToArray();
        }


        public static int FindFirstPureQuote(String s, int startindex)
        {

            // Returns the index of the first double quote at or after startindex that is not
            // directly preceded by a backslash. It returns -1 when there is none, when s is null
            // or whitespace, or when startindex is past the end. A quote at index 0 always counts.
            // Example: a\"b"c searched from 0 skips index 2 and returns 4.
            if (String.IsNullOrWhiteSpace(s) || s.Length <= startindex)
                return -1;

            int ix = s.IndexOf('"', startindex);
            while (ix > 0 && s[ix - 1] == '\\')
            {
                ix = s.IndexOf('"', ix + 1);
            }

            return ix;
        }

        public static void AddParts(List<string> list, string addition)
        {

            // A non-blank addition that both starts and ends with a quote is kept whole, so quoted
            // phrases are never split at their inner spaces.
            if (!string.IsNullOrWhiteSpace(addition) && addition[0] == '"' && addition[addition.Length - 1] == '"')
            {
                list.Add(addition);
                return;
            }

             // Otherwise the text is split on the space character only, so tabs stay inside words.
             // Each word already wrapped in quotes is kept as is, including a lone quote
             // character, and any other word is escaped by SmartDecorate.
             string[] parts = addition.Split(new char[] {' '},StringSplitOptions.RemoveEmptyEntries );
             if (parts.Length > 0)
             {
                 foreach (string s in parts)
                 {
                     if (!String.IsNullOrWhiteSpace(s) && s[0] == '"' && s[s.Length - 1] == '"')
                         { list.Add(s); }
                     else { list.Add(SmartDecorate(s)); }
                 }
             }
        }
        // adds \ ahead of each " that is not already preceded by \
        public static string SmartDecorate(string s)
        {
            // Example: ab"c becomes ab\"c, while ab\"c is left as it is. Null or whitespace input
            // is returned unchanged, and the result is built by string concatenation one character
            // at a time.
            if(String.IsNullOrWhiteSpace(s))
                return s;

            string newstr = "";

            for (int i = 0; i < s.Length; i++)
            {
                 
                if (s[i] == '"'  )
                {
                    if (i  == 0  || s[i - 1] != '\\')
                    {
                        newstr += @"\" + s[i];
                        continue;
                    }
                }
                
                newstr += s[i];
            }

            return @newstr;
        }

    }
}
