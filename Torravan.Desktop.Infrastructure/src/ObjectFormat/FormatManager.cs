/*
 * Fills placeholders of the form $Key.Property$ in a format string. GetFormattedString first
 * merges every object's user data into one lookup, then has ParseFormat cut the format into tokens
 * grouped by the text before the first dot. For each group it looks for an object whose Key
 * matches. If one matches, each token is replaced with that object's property value through
 * ReplaceValue and GetPropertyValue. Otherwise each token is replaced with the user data entry
 * named by the token without its tags, or with an empty string, while text outside tokens stays as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Infrastructure.ObjectFormat
{
    internal class FormatManager : IFormatManager
    {
        protected const char DefaultStartTag = '$';
        protected const char DefaultEndTag = '$';
        private Dictionary<string, Type> dictionary;
        private readonly IConfigManager configManager;
        private readonly ILogger log;

        public FormatManager(IConfigManager configManager, ILogger log)
        {
            this.configManager = configManager;
            this.log = log.CreateChildLogger("FormatManager");

            this.log.Debug("FormatManager()");
            dictionary = new Dictionary<string, Type>();
        }

        ~FormatManager()
        { dictionary.Clear(); }

        public string GetFormattedString(IFormattedObject[] objects, string format)
        {
            // The first object holding a given user data key wins; values for the same key on
            // later objects are ignored.
            Dictionary<string, string> dictionaryObjPair = new Dictionary<string, string>();

            foreach (IFormattedObject obj in objects)
            {
                ICollection<string> keys = obj.UserData.Keys;
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        if (!dictionaryObjPair.ContainsKey(key))
                        {
                            dictionaryObjPair.Add(key, obj.UserData[key]);
                        }
                    }
                }
            }

            // Tokens sharing a key come back as one comma-joined value, such as
            // "$User.Name$,$User.Id$", which is split apart again below.
            NameValueCollection primaryKeys = ParseFormat(DefaultStartTag, DefaultEndTag, format);
            string formatstr = (string)format.Clone();
            string[] secondaryKeys;

            string result = "";
            bool found;
            string userDataKey;


            foreach (string objectKey in primaryKeys.AllKeys)
            {
                secondaryKeys = primaryKeys[objectKey].Split(',');
                found = false;
                foreach (IFormattedObject obj in objects)
                {
                    if (objectKey.Equals(obj.Key))
                    {
                        foreach (string key in secondaryKeys)
                        {
                            // ReplaceValue hands back the token itself when it cannot resolve it,
                            // so the Replace that follows leaves that token in the string.
                            result = ReplaceValue(obj, key);
                            // Replace changes every occurrence, so a token repeated in the format
                            // is filled everywhere in one pass.
                            formatstr = formatstr.Replace(key, result);
                        }
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    foreach (string key in secondaryKeys)
                    {
                        // For example "$Order.Total$" becomes "Order.Total", so user data keys
                        // must carry the whole dotted text.
                        userDataKey = key.Trim(DefaultStartTag);
                        result = "";
                        if (dictionaryObjPair.ContainsKey(userDataKey))
                        {
                            result = dictionaryObjPair[userDataKey];
                        }
                        // When no user data entry exists, result stays empty and the token is
                        // removed from the output.
                        formatstr = formatstr.Replace(key, result);
                    }
                }
            }
            return formatstr;
        }



        /// <summary>
        /// Walks the characters, opening a token at one tag and closing it at the next. Each
        /// finished token, both tags included, goes to AddKeyText. Literal text gathered between
        /// tokens is thrown away when the next token opens, and an unclosed token at the end is
        /// never added. If ToCharArray throws ArgumentOutOfRangeException, the empty collection is
        /// returned.
        /// </summary>
        protected NameValueCollection ParseFormat(char startTagChar, char endTagChar, string format)
        {
            System.Text.StringBuilder text = null;
            NameValueCollection tokens = new NameValueCollection();
            char[] charArray = null;
            try
            {
                charArray = format.ToCharArray();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                log.Error("Exception in ParseFormat, format string is '" + format + "'", ex);
                return tokens; // empty collection will be returned
            }
            bool isToken = false;

            for (int i = 0; i < charArray.Length; i++)
            {
                char ch = charArray[i];
                if (ch == startTagChar)
                {
                    // A tag seen inside a token closes it, so the pair "$User.Name$" becomes one
                    // token.
                    if (isToken)
                    {
                        text.Append(ch);
                        AddKeyText(tokens, text.ToString());
                        text = null;
                        isToken = false;
                    }
                    else
                    {
                        isToken = true;
                        if (text == null)
                        {
                            text = new System.Text.StringBuilder();
                        }
                        else
                        {
                            // The builder may still hold literal text from before this tag; it is
                            // cleared so the token starts clean.
                            text.Remove(0, text.Length);
                        }
                        text.Append(ch);
                    }
                }
                else
                {
                    if (text == null)
                    {
                        text = new System.Text.StringBuilder();
                    }
                    text.Append(ch);
                }
            }
            return tokens;
        }

        protected string ReplaceValue(object value, string format)
        {
            // "$User.Name$" splits into "", "User", "Name" and "", four parts; a token with a
            // second dot such as "$A.b.c$" gives five parts and comes back unchanged.
            string[] substrings = format.Split(new char[] { '$', '.', '$' });

            try
            {
                if (substrings.Count() == 4)
                {
                    return GetPropertyValue(value, substrings[2]);
                }
            }
            catch (ArgumentNullException ex)
            {
                log.Error("Exception in GetPropertyValue", ex);
            }
            catch (AmbiguousMatchException ex)
            {
                log.Error("Exception in GetPropertyValue", ex);
            }
            catch (NullReferenceException ex)
            {
                log.Error("Exception in GetPropertyValue", ex);
            }
            return format;
        }

        protected static string GetPropertyValue(object value, string propertyName)
        {
            // Objects implementing IFormattedObjectDynamic produce values themselves; every other
            // object is read through a public property found by reflection.
            if (value is IFormattedObjectDynamic)
            {
                var item = value as IFormattedObjectDynamic;
                if (item != null)
                {
                    return item.GetPropertyValue(propertyName);
                }
                return "";
            }
            
            // A missing property or a null property value gives an empty string rather than an
            // exception.
            return value.GetType().GetProperty(propertyName) == null ||
                   value.GetType().GetProperty(propertyName).GetValue(value, null) == null
                       ? ""
                       : value.GetType().GetProperty(propertyName).GetValue(value, null).ToString();
        }


        protected void AddKeyText(NameValueCollection tokens, string text)
        {
            // Tokens whose key is null or empty are not added, so they are never replaced.
            string key = GetKey(text);
            if (!string.IsNullOrEmpty(key))
            {
                tokens.Add(key, text);
            }
        }

        protected string GetKey(string text)
        {
            try
            {
                // For "$User.Name$", IndexOf('.') is 5 and Substring(1, 4) gives "User". With no
                // dot the length is -2, so Substring throws and null is returned; a dot right
                // after the tag gives an empty key.
                return text.Substring(1, text.IndexOf('.') - 1);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                log.Error("Exception in GetKey in parseFormat, Text is '" + text + "'", ex);
                return null;
            }
        }

    }
}
