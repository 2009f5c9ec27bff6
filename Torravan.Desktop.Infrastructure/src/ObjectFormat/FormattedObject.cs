/*
 * Builds display strings for an object and the formatted objects attached to it, from a format
 * string read from configuration under OptionId or passed in directly. Children added with
 * AddFormattedObject are flattened depth-first with the owner first, and their UserData is merged.
 * The format is then resolved in three ways: parenthesized groups become $Expression.N$
 * placeholders, '|' separates alternatives that are tried in order, and each $Key.Property$ token
 * is filled from the object whose Key matches, through reflection or IFormattedObjectDynamic, or
 * else from the merged user data. Changes to UserData, to the configured option or to any child
 * raise PropertyChanged for FormattedString. Release unhooks the handlers, and any formatting
 * after it returns an empty string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Platform.Commons.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
namespace Torravan.Desktop.Infrastructure.ObjectFormat
{
    /// <summary>
    /// A base formatter class for objects contained in the ObjectFormat namespace. Provide an extensible way for formatting the 
    /// state of an object.
    /// </summary>
    public abstract class FormattedObject : IFormattedObject, INotifyPropertyChanged, IComparable
    {

        #region Fields

        /// <summary>
        /// Receives the errors and warnings from token parsing, property lookup and string
        /// building. Those paths log the problem and then fall back to an empty, null or unchanged
        /// result instead of throwing.
        /// </summary>
        protected Torravan.Platform.Commons.Logging.ILogger log;

        /// <summary>
        /// Default format of the object. Alsmost all objects will have their own default format.
        /// </summary>
        private string defaultOptionFormat;

        /// <summary>
        /// This dictionary will store formatting tokens as well as an associate value
        /// </summary>
        private IDictionary<string, string> userDataDictionary;

        /// <summary>
        /// The provider that is used to acess to configuration.
        /// </summary>
        private IConfigManager configManagerValue;

        /// <summary>
        /// This is a collection of child IFormattedObjects.
        /// </summary>
        private ArrayList list;

        /// <summary>
        /// A flag demonstrating whether the formatter has been released or not.
        /// </summary>
        private bool release;

        #endregion


        #region Constructors

        /// <summary>
        /// Makes the owner list entry 0 and assigns the provider through the ConfigManager
        /// property, which hooks its DictionaryChanged event. It also subscribes to the user data
        /// dictionary, so any edit to UserData raises a FormattedString change.
        /// </summary>
        public FormattedObject(IConfigManager configManager)
        {
            userDataDictionary = new ObservableDictionary<string, string>();
            // First element is this instance.
            list = new ArrayList();
            // Index 0 is the owner. FormattedString and GetFormattedString start at 0 so that the
            // owner's own Key can be resolved. AddIFormattedChild and Release start at 1, so the
            // owner is neither walked again nor unsubscribed from itself.
            list.Add(this);

            ConfigManager = configManager;

            ((INotifyCollectionChanged)userDataDictionary).CollectionChanged +=
                UserData_CollectionChanged;
        }

        /// <summary>
        /// Runs Release if it has not run yet, which removes the handlers this instance placed on
        /// its configuration provider, user data and children. The release flag turns any second
        /// call into a no-op.
        /// </summary>
        ~FormattedObject()
        {
            Release();
        }

        #endregion


        #region Event methods

        /// <summary>
        /// Only a change to the configuration entry named by OptionId can alter the output, so
        /// changes to other keys are ignored.
        /// </summary>
        void ConfigManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            if (e.Key.Equals(OptionId))
            {
                OnPropertyChanged("FormattedString");
            }
        }

        /// <summary>
        /// Any add, remove or replace on UserData can change token values, so the formatted string
        /// is reported as changed without checking which key moved.
        /// </summary>
        void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("FormattedString");
        }


        #endregion


        #region Public methods

        /// <summary>
        /// Orders objects by FormattedString using the culture-sensitive string CompareTo. A null
        /// argument, or one that is not an IFormattedObject, returns -1, so this instance sorts
        /// before it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return -1;
            var formattedObject = obj as IFormattedObject;
            if (formattedObject == null)
            {
                return -1;
            }
            return FormattedString.CompareTo(formattedObject.FormattedString);
        }

        #endregion

        
        #region Public properties

        /// <summary>
        /// Moves the DictionaryChanged subscription from the old provider to the new one. Assigning
        /// the same instance again does nothing, so repeated sets never attach the handler twice,
        /// and assigning null only detaches it.
        /// </summary>
        public IConfigManager ConfigManager
        {
            get { return configManagerValue; }
            set
            {
                if (configManagerValue != value)
                {
                    if (configManagerValue != null)
                        configManagerValue.DictionaryChanged -= ConfigManager_DictionaryChanged;
                    configManagerValue = value;
                    if (configManagerValue != null)
                        configManagerValue.DictionaryChanged += ConfigManager_DictionaryChanged;
                }
            }
        }

        /// <summary>
        /// Default format of the dialed number
        /// </summary>
        public string DefaultOptionFormat
        {
            get
            {
                // A null or empty stored format comes back as an empty string, so the
                // configuration lookup always receives a non-null default.
                if (String.IsNullOrEmpty(defaultOptionFormat))
                {
                    return "";
                }
                return defaultOptionFormat;
            }
            set
            {
                defaultOptionFormat = value;
            }
        }


        /// <summary>
        /// Indicates what option to read in the configuration file.
        /// </summary>
        public string OptionId
        {
            // Serves both as the configuration key read by GetFormattedStringByConfigOption and as
            // the key that ConfigManager_DictionaryChanged compares against.
            get;
            set;
        }


        /// <summary>
        /// Compared with the first segment of a $Key.Property$ token. The first object in
        /// flattening order whose Key equals that segment fills all tokens carrying it.
        /// </summary>
        public abstract string Key
        {
            get;
        }


        public virtual string Id
        {
            get;
            set;
        }


        /// <summary>
        /// Returns the formatted string of the object using the configuration string.
        /// </summary>
        public virtual string FormattedString
        {
            // Flattens the owner and all its descendants into one array, owner first and each
            // object once. It then formats them with the format configured under OptionId, falling
            // back to DefaultOptionFormat. The value is recomputed on every read.
            get
            {
                var array = new ArrayList();
                for (var i = 0; i < list.Count; i++)
                {
                    AddIFormattedChild(list[i] as IFormattedObject, array);
                }
                return GetFormattedStringByConfigOption((IFormattedObject[])array.ToArray(typeof(IFormattedObject)));
            }
        }


        /// <summary>
        /// Uses the same flattening as FormattedString but takes the caller's format, so OptionId
        /// and DefaultOptionFormat play no part.
        /// </summary>
        public string GetFormattedString(string format)
        {
            var array = new ArrayList();
            for (var i = 0; i < list.Count; i++)
            {
                AddIFormattedChild(list[i] as IFormattedObject, array);
            }
            return GetFormattedString((IFormattedObject[])array.ToArray(typeof(IFormattedObject)), format);
        }

        /// <summary>
        /// This dictionary will store formatting tokens as well as an associate value.
        /// </summary>
        public IDictionary<string, string> UserData
        {
            get
            {
                return userDataDictionary;
            }
        }


        #endregion


        #region mPublic methods

        /// <summary>
        /// Append a formatted object to the List of formatters.  This list are used to join and format the entire transaction's state.
        /// </summary>
        /// <param name="formattedObject">A <see cref="IFormattedObject"/> that can be formatted.</param>
        public void AddFormattedObject(IFormattedObject formattedObject)
        {
            // A null argument is ignored. There is no duplicate check: adding the same object
            // twice stores two entries and two handlers, although flattening still emits the
            // object once.
            if (formattedObject != null)
            {
                formattedObject.PropertyChanged += formattedObject_PropertyChanged;
                // this will register the currently format string changes.
                list.Add(formattedObject);
                OnPropertyChanged("FormattedString");
            }
        }

        /// <summary>
        /// Remove the specified <see cref="formattedObject"/> from the current list of formatted objects.
        /// </summary>
        /// <param name="formattedObject">The <see cref="IFormattedObject"/> to remove</param>
        public void RemoveFormattedObject(IFormattedObject formattedObject)
        {
            // Does nothing for an object that is not in the list. Otherwise it removes one entry
            // and one handler.
            if (list.Contains(formattedObject))
            {
                formattedObject.PropertyChanged -= formattedObject_PropertyChanged;
                // this will unregister any string changes from the currently formatted object.
                list.Remove(formattedObject);
                OnPropertyChanged("FormattedString");
            }
        }

        public virtual void Initialize()
        {


        }

        /// <summary>
        /// A virtual release method that should be called when the program closes. This method will de-allocate objects including
        /// any event handlers registered. this should be overridden in derived classes if your formatter has other resources to dispose
        /// </summary>
        public virtual void Release()
        {

            // The release flag lets the body run only once. Once the flag is set,
            // GetFormattedString returns an empty string for any format.
            if (!release)
            {
                release = true;


                if (configManagerValue != null)
                {
                    configManagerValue.DictionaryChanged -= ConfigManager_DictionaryChanged;
                }


                ((INotifyCollectionChanged)userDataDictionary).CollectionChanged -=
                    UserData_CollectionChanged;

                if (list.Count > 1)
                {
                    //Don't remove current instance, it will remove event 'PropertyChanged'.
                    for (var i = 1; i < list.Count; i++)
                    {
                        (list[i] as IFormattedObject).PropertyChanged -= formattedObject_PropertyChanged;
                    }

                }

                // Clearing also drops the owner at index 0 and all user data. The user data
                // handler was removed first, so this clear raises no FormattedString change.
                list.Clear();
                userDataDictionary.Clear();
            }
        }

        /// <summary>
        /// Exposes the live list, with the owner at index 0 and the direct children after it.
        /// AddIFormattedChild walks other objects' trees through this property.
        /// </summary>
        public ArrayList List
        {
            get { return list; }
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Appends formattedObject unless theList already holds it, then recurses into its children
        /// from index 1, which gives depth-first order. Example: an owner O with children A and B,
        /// where A has child C, yields O, A, C, B. If C were also a child of B, it would still
        /// appear only once, at its first position.
        /// </summary>
        private void AddIFormattedChild(IFormattedObject formattedObject, ArrayList theList)
        {
            if (!theList.Contains(formattedObject))
            {
                theList.Add(formattedObject);
            }
            for (var i = 1; i < formattedObject.List.Count; i++)
            {
                AddIFormattedChild(formattedObject.List[i] as IFormattedObject, theList);
            }
        }

        /// <summary>
        /// Fires for any property change on a child added with AddFormattedObject. A change deep in
        /// the tree therefore climbs one level at a time as a FormattedString change.
        /// </summary>
        void formattedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //// When a child that was assigned a format has changed it's state then notify it's parents.	 Notify the parent that 
            //// has this formatter added to it's collection that this format object has changed meaning it needs to be updated.
            OnPropertyChanged("FormattedString");
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="info">Name of the property used to notify listeners.</param>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Helper method to evaluate format at a specific token.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        protected string ReplaceValue(object value, string format)
        {
            // Splitting on '$', '.' and '$' turns a token such as $Call.Ani$ into four parts: an
            // empty string, Call, Ani and an empty string. Only the third part, the property name,
            // is used; the Key was already matched by the caller.
            var keys = format.Split(new [] { DefaultStartTag, '.', DefaultEndTag } );

            try
            {
                // Any other shape, such as $Call.Ani.Name$ with five parts or text without a dot,
                // is left untouched.
                if (keys.Count() == 4)
                {
                    return GetPropertyValue(value, keys[2]);
                }
            }
            catch (ArgumentNullException e)
            {
                log.Error("Exception in GetPropertyValue", e);
            }
            catch (AmbiguousMatchException ex)
            {
                log.Error("Exception in GetPropertyValue", ex);
            }
            catch (NullReferenceException nsRef)
            {
                log.Error("Exception in GetPropertyValue", nsRef);
            }
            // When the lookup fails or the shape is not recognized, the token itself is returned.
            // The caller then substitutes the token with itself, so the token text stays in the
            // output and does not count as a resolved value.
            return format;
        }

        /// <summary>
        /// Helper method used to obtain the current property on it's current state.
        /// </summary>
        /// <param name="value">A generic object which will be inspected for a match with the given property name.</param>
        /// <param name="propertyName">The property name in any object pame that will return that properties value.</param>
        /// <returns></returns>
        protected static string GetPropertyValue(object value, string propertyName)
        {
            
            // Objects implementing IFormattedObjectDynamic supply values by name themselves.
            // Everything else goes through reflection on its public properties.
            if (value is IFormattedObjectDynamic) 
            {
                var dynamicObject = value as IFormattedObjectDynamic;
                if (dynamicObject != null)
                {
                  return dynamicObject.GetPropertyValue(propertyName);
                }
                return "";
            }
                
            // A missing property or a null property value gives an empty string, so the token is
            // erased rather than kept. Several properties with the same name throw
            // AmbiguousMatchException, which ReplaceValue catches and logs.
            if (value.GetType().GetProperty(propertyName) == null)
            {
                return "";
            }
            if (value.GetType().GetProperty(propertyName).GetValue(value, null) == null)
            {
                return "";
            }
            return value.GetType().GetProperty(propertyName).GetValue(value, null).ToString();
        }

        /// <summary>
        /// Parse the format and break it into individual components.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        protected NameValueCollection ParseFormat(char startTagChar, char endTagChar, string format)
        {
            // Collects the tokens in format and groups them by Key. Only startTagChar is examined:
            // one occurrence opens a token and the next one closes it. For $Contact.First$
            // $Contact.Last$ the result holds key Contact with value
            // $Contact.First$,$Contact.Last$, because NameValueCollection.Add joins repeated keys
            // with commas; the callers split that value on ','. Text outside tokens and an
            // unclosed trailing token are not recorded.
            char currentChar;
            var keyTextBuffer         = (StringBuilder)null;
            var formatKeyValueCollection    = new NameValueCollection();
            var charArrayFormat       = (char[])null;

            try
            {
                charArrayFormat = format.ToCharArray();
            }
            catch (ArgumentOutOfRangeException e)
            {                
                log.Error("Exception in ParseFormat, format string is '" + format + "'", e);
                return formatKeyValueCollection;
            }
                        
            bool canBreak = false;

            for (int counter = 0; counter < charArrayFormat.Length; counter++)
            {
                //Iterate through each character in the char array.
                currentChar = charArrayFormat[counter];

                if (currentChar == startTagChar)
                {
                    // This start character closes the open token. It is appended so the stored
                    // text is the full $Key.Property$, and then the buffer is dropped.
                    if (canBreak)
                    {
                        keyTextBuffer.Append(currentChar);
                        AddKeyText(formatKeyValueCollection, keyTextBuffer.ToString());
                        keyTextBuffer = null;
                        canBreak = false;
                    }
                    else
                    {
                        canBreak = true;
                        if (keyTextBuffer == null)
                        {
                            keyTextBuffer = new StringBuilder();
                        }
                        else
                        {
                            // Opening a new token discards the literal text gathered since the
                            // last token, so only tokens reach the collection.
                            keyTextBuffer.Remove(0, keyTextBuffer.Length);
                        }

                        // If the value is null, insert the start character, so we don't continue processing and the state of the transaction can be
                        // inspected visually any character that doesn't match a valid property will be kept in the text.
                        keyTextBuffer.Append(currentChar);
                    }
                }
                else
                {
                    if (keyTextBuffer == null)
                    {
                        keyTextBuffer = new StringBuilder();
                    }
                    keyTextBuffer.Append(currentChar);
                }

            }
            return formatKeyValueCollection;
        }

        protected void AddKeyText(NameValueCollection tokens, string text)
        {
            // A token whose Key part cannot be extracted, or is empty, is skipped. It therefore
            // stays in the format as literal text.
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
                // Returns the text between the opening tag and the first dot. For $Call.Ani$ the
                // dot is at index 5, so Substring(1, 4) gives Call. Without a dot, IndexOf returns
                // -1 and the length becomes -2, so Substring throws; the error is logged and null
                // is returned. $.Ani$ gives an empty key.
                return text.Substring(1, text.IndexOf('.') - 1);
            }
            catch (ArgumentOutOfRangeException e)
            {
                log.Error("GetKey in parseFormat, Text is '" + text + "'", e);
                return null;
            }
        }

        /// <summary>
        /// Tokens open and close with the same character. That is why ParseFormat toggles on a
        /// single character and ReplaceValue splits on it.
        /// </summary>
        protected static readonly char DefaultStartTag = '$';
        protected static readonly char DefaultEndTag = '$';

        private string GetFormattedStringByConfigOption(IFormattedObject[] objects)
        {
            // The value configured under OptionId is read, with DefaultOptionFormat passed as its
            // default. Without a configuration provider, the default format is used directly.
            var format = DefaultOptionFormat;
            
            if (ConfigManager != null)
            {
                format = ConfigManager.GetValueAsString(OptionId, DefaultOptionFormat);

            }
            return GetFormattedString(objects, format);
        }
        #endregion
        
        /// <summary>
        /// Finds each outermost group between startTagChar and endTagChar. It maps a placeholder
        /// $Expression.N$, with N counting from 0, to the group's full text including its outer
        /// delimiters. For a(b(c)d)e(f) the result maps $Expression.0$ to (b(c)d) and
        /// $Expression.1$ to (f). Nested groups stay inside their parent's text, a closing
        /// delimiter before any opening one is ignored, and an unclosed group is not returned.
        /// </summary>
        protected static IDictionary<string, string> ParseExpression(char startTagChar, char endTagChar, string format)
        {
            var parenthesesKeyValueCollection = 0; //number of key/value pair
            var currentChar = '\0';
            StringBuilder parenthesesTextBuffer = null;
            IDictionary<string, string> expressionDictionary = new Dictionary<string, string>();

            char[] charArrayFormat;

            try
            {
                charArrayFormat = format.ToCharArray();
            }
            catch (ArgumentOutOfRangeException e)
            {
                Console.Out.WriteLine("Exception in ParseFormat, format string is '" + format + "'" + e.Message);
                return expressionDictionary;
            }

            int parenthesesCounter = 0;
                        
            for (var charIndex = 0; charIndex < charArrayFormat.Length; charIndex++)
            {
                //Iterate through each character in the char array.
                currentChar = charArrayFormat[charIndex];

                if (currentChar == startTagChar)
                {
                    if (parenthesesTextBuffer == null)
                        parenthesesTextBuffer = new StringBuilder();
                    
                    parenthesesCounter++;
                    
                    parenthesesTextBuffer.Append(currentChar);
                }
                else if (currentChar == endTagChar)
                {
                    //Format: (text $ani$) (abc (def ghi))
                    //For example in (abc (def ghi)): When counter = 1, store w to 'abc (def ghi)', when counter = 2, store w to ' def ghi'
                    //So should store to dictionary when counter = 1
                    if (parenthesesTextBuffer != null)
                    {
                        parenthesesTextBuffer.Append(currentChar);

                        if (parenthesesCounter == 1)
                        {
                            expressionDictionary.Add("$Expression." + parenthesesKeyValueCollection + "$", parenthesesTextBuffer.ToString());
                            
                            parenthesesKeyValueCollection++;
                            parenthesesTextBuffer = null;
                        }
                        parenthesesCounter--;
                    }
                }
                else
                {
                    if (parenthesesTextBuffer != null)
                        parenthesesTextBuffer.Append(currentChar);
                }
            }
            return expressionDictionary;
        }

        /// <summary>
        /// Resolves format against the flattened objects. It merges their user data, then hides
        /// parenthesized groups behind placeholders so that '|' inside a group does not split the
        /// outer format. It then tries each '|'-separated alternative in turn, replacing its
        /// tokens, and returns the first alternative in which a token produced a non-empty value
        /// different from the token itself. Example: with $Contact.Name$|$Call.Ani$ and an empty
        /// Name, the first alternative becomes empty, so the second is tried and gives the Ani
        /// value. Any exception is logged and yields an empty string.
        /// </summary>
        private string GetFormattedString(IFormattedObject[] objects, string format)
        {
            try
            {
                if (release)
                {
                    return "";
                }

                // Holds the merged user data of all objects. When several objects have the same
                // key, the first in flattening order wins, so the owner's value takes precedence
                // over its children's.
                var userDataAll = new Dictionary<string, string>();
                foreach (var formattedObject in objects)
                {
                    var values = (string[])null;
                    var locked = false;
                    try
                    {
                        // Keys are copied under the dictionary's SyncRoot so that concurrent edits
                        // cannot break the enumeration. Values are read afterwards without the
                        // lock, which is why each key is checked again before its value is read.
                        Monitor.Enter(((ICollection)formattedObject.UserData).SyncRoot, ref locked);
                        
                        values = formattedObject.UserData.Keys.ToArray();
                    }
                    finally
                    {
                        if (locked) Monitor.Exit(((ICollection)formattedObject.UserData).SyncRoot);
                    }

                    if (values != null)
                    {
                        // Retrieve all user key and value to get string translated later.
                        foreach (string key in values)
                        {
                            if (!userDataAll.ContainsKey(key))
                            {
                                try
                                {
                                    // A key removed between the snapshot and this read is logged
                                    // as a warning and skipped.
                                    if (formattedObject.UserData.ContainsKey(key))
                                        userDataAll.Add(key, formattedObject.UserData[key]);
                                    else
                                        log.Warn("GetFormattedStringBis Key missing:'" + format + "' Key:'" + Key);
                                }
                                catch (Exception e)
                                {
                                    // A failure on one key is logged, and the remaining keys are
                                    // still merged.
                                    log.Error("GetFormattedStringBis Build UserDataAll:'" + format + "' Key:'" + Key + "', Exception", e);
                                }
                            }
                        }
                    }
                }

                var parenthesesExpression = ParseExpression('(', ')', format);

                //Process parentheses 
                var strFormat = (string)format.Clone();
                
                // Each group's text is swapped for its placeholder. Example: $Call.Ani$
                // ($Contact.Name$|) becomes $Call.Ani$ $Expression.0$, and GetFormattedSubString
                // resolves the group later.
                foreach (string key in parenthesesExpression.Keys)
                {
                    strFormat = strFormat.Replace(parenthesesExpression[key], key);
                }
                
                // Each '|' separates a fallback alternative. Only the alternative that stops the
                // loop, or else the last one, is returned.
                var stringTokens = strFormat.Split('|');
                var stop = false;
                var text = "";

                foreach (string token in stringTokens)
                {
                    strFormat = token;

                    // Only the token keys are taken from the parse. Substitutions are made
                    // directly in the alternative's text, so literal text around the tokens is
                    // kept.
                    var keyValueCollection = ParseFormat(DefaultStartTag, DefaultEndTag, strFormat);

                    foreach (var key in keyValueCollection.AllKeys)
                    {
                        // Repeated tokens with the same Key arrive from ParseFormat joined by
                        // commas.
                        var formatArray = keyValueCollection[key].Split(',');

                        var resolved = false;

                        foreach (var formattedObject in objects)
                        {
                            // The first object whose Key matches fills every token for that key by
                            // property lookup. Later objects with the same Key are not consulted.
                            if (key.Equals(formattedObject.Key))
                            {
                                foreach (string value in formatArray)
                                {

                                    text = ReplaceValue(formattedObject, value);
                                    
                                    // stop is set only when a token produced a real value, meaning
                                    // non-empty and not the unchanged token that ReplaceValue
                                    // returns on failure. Empty values still replace their token,
                                    // which erases it.
                                    if (!stop && !String.IsNullOrEmpty(text) && !value.Equals(text))
                                    {
                                        stop = true;
                                    }

                                    strFormat = strFormat.Replace(value, text);
                                }
                                resolved = true;
                                break;
                            }
                        }

                        // A key that no object claims is either a group placeholder or a user data
                        // lookup.
                        if (resolved == false)
                        {
                            if ("Expression".Equals(key))
                            {
                                foreach (var f in formatArray)
                                {
                                    // The group is formatted recursively with the same objects and
                                    // merged user data. An empty result removes the whole group,
                                    // literal text included, from this alternative.
                                    text = GetFormattedSubString(objects, userDataAll, parenthesesExpression[f]);

                                    if (!stop && !String.IsNullOrEmpty(text) && !f.Equals(text))
                                    {
                                        stop = true;
                                    }

                                    strFormat = strFormat.Replace(f, text);
                                }

                            }
                            else
                            {
                                foreach (var f in formatArray)
                                {
                                    // User data is keyed by the whole token minus its tags, for
                                    // example Call.Ani for $Call.Ani$. A missing key or an empty
                                    // value replaces the token with an empty string, and only a
                                    // non-empty value sets stop.
                                    var userDataKey = f.Trim(new[] { DefaultStartTag, DefaultEndTag });
                                    text = "";

                                    if (userDataAll.ContainsKey(userDataKey))
                                    {
                                        text = userDataAll[userDataKey];
                                        if (!String.IsNullOrEmpty(text))
                                        {
                                            stop = true;
                                        }
                                    }

                                    strFormat = strFormat.Replace(f, text);
                                }
                            }
                        }
                    }

                    if (stop)
                    {
                        break;
                    }
                }
                // If no alternative stopped the loop, the last alternative is returned with its
                // tokens replaced, including any that became empty.
                return strFormat;
            }
            catch (Exception e)
            {
                log.Error("GetFormattedStringBis Format:'" + format + "' Key:'" + Key + "', Exception", e);
            }

            return "";
        }

        /// <summary>
        /// Formats one parenthesized group the same way as GetFormattedString, after stripping its
        /// outer delimiters, and recurses into groups nested inside it. Example: for
        /// ($Contact.Name$|) the inner text has two alternatives, $Contact.Name$ and an empty one.
        /// With Name set to Bob it returns Bob. With Name empty it falls through to the empty
        /// alternative and returns an empty string. Exceptions are not caught here; they reach the
        /// catch in GetFormattedString.
        /// </summary>
        private string GetFormattedSubString(IFormattedObject[] objects, Dictionary<string, string> userDataAll, string format)
        {
            // Text shorter than three characters, such as (), has nothing between the delimiters
            // and yields an empty string.
            if (format.Length < 3)
            {
                return "";
            }
            //Remove ( )
            format = format.Substring(1, format.Length - 2);

            // Nested groups are found in the stripped text, so the placeholders restart at
            // $Expression.0$ on each level. They live in this call's dictionary and do not clash
            // with the outer ones.
            var parenthesesExpression = ParseExpression('(', ')', format);

            //Process parentheses
            var strFormat = (string)format.Clone();
            
            foreach (string key in parenthesesExpression.Keys)
            {
                strFormat = strFormat.Replace(parenthesesExpression[key], key);
            }
            
            var stringTokens = strFormat.Split('|');
            var stop = false;
            var text = "";

            foreach (string token in stringTokens)
            {
                strFormat = token;

                var keyValueCollection = ParseFormat(DefaultStartTag, DefaultEndTag, strFormat);

                foreach (var key in keyValueCollection.AllKeys)
                {
                    var formatArray = keyValueCollection[key].Split(',');

                    var resolved = false;

                    foreach (var formattedObject in objects)
                    {
                        if (key.Equals(formattedObject.Key))
                        {
                            foreach (string value in formatArray)
                            {

                                text = ReplaceValue(formattedObject, value);
                                if (!stop && !String.IsNullOrEmpty(text) && !value.Equals(text))
                                {
                                    stop = true;
                                }

                                strFormat = strFormat.Replace(value, text);
                            }
                            resolved = true;
                            break;
                        }
                    }

                    if (resolved == false)
                    {
                        // As in GetFormattedString, placeholders resolve recursively and other
                        // unclaimed keys come from the merged user data.
                        if ("Expression".Equals(key))
                        {
                            foreach (var f in formatArray)
                            {
                                text = GetFormattedSubString(objects, userDataAll, parenthesesExpression[f]);

                                if (!stop && !String.IsNullOrEmpty(text) && !f.Equals(text))
                                {
                                    stop = true;
                                }

                                strFormat = strFormat.Replace(f, text);
                            }

                        }
                        else
                        {
                            foreach (var f in formatArray)
                            {
                                var userDataKey = f.Trim(new[] { DefaultStartTag, DefaultEndTag });
                                text = "";

                                if (userDataAll.ContainsKey(userDataKey))
                                {
                                    text = userDataAll[userDataKey];
                                    if (!String.IsNullOrEmpty(text))
                                    {
                                        stop = true;
                                    }
                                }

                                strFormat = strFormat.Replace(f, text);
                            }
                        }
                    }
                }
                if (stop)
                {
                    break;
                }
            }
            return strFormat;
        }

        #region Property Dictionary

        /// <summary>
        /// Get for value of translate
        /// </summary>
        /// <param name="objectType">name prefix</param>
        /// <param name="objectIdentifier"> suffix </param>
        /// <param name="tenantName">tenant name</param>
        /// <param name="switchName">switch name, optional</param>
        /// <returns>translated string value</returns>
        protected string GetCustomDictionaryValue(string objectType, string objectIdentifier, string tenantName, string switchName = null)
        {
            // Builds a translation key from optional tenant and switch prefixes around objectType
            // and objectIdentifier, then reads its Text value from the current LanguageDictionary.
            // An empty objectType or objectIdentifier returns an empty string at once.
            string value = null;
            if (string.IsNullOrEmpty(objectType))
            {
                return string.Empty;
            }
            objectType = objectType + ".";

            if (string.IsNullOrEmpty(objectIdentifier))
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(tenantName))
            {
                tenantName = string.Empty;
            }
            else
            {
                tenantName = tenantName + ".";
            }

            if (string.IsNullOrEmpty(switchName))
            {
                switchName = string.Empty;
            }
            else
            {
                switchName = switchName + ".";
            }

            // Example: type Queue, identifier Q1, tenant T and switch S give the key T.Queue.S.Q1.
            // With neither tenant nor switch, the key is Queue.Q1.
            value = LanguageDictionary.Current.Translate<string>(string.Format("{0}{1}{2}{3}", tenantName, objectType, switchName, objectIdentifier), "Text");

            if (string.IsNullOrEmpty(value))
            {
                // On a miss, one shorter key is tried. With a switch, the tenant is dropped
                // (Queue.S.Q1); with only a tenant, the tenant is dropped (Queue.Q1). When both
                // are set, Queue.Q1 is not tried.
                if (!string.IsNullOrEmpty(switchName))
                {
                    value = LanguageDictionary.Current.Translate<string>(string.Format("{0}{1}{2}", objectType, switchName, objectIdentifier), "Text");
                }
                else if (!string.IsNullOrEmpty(tenantName))
                {
                    value = LanguageDictionary.Current.Translate<string>(string.Format("{0}{1}", objectType, objectIdentifier), "Text");
                }
            }

            // A missing translation is returned as an empty string, never as null.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value;
        }

        // 2013-06-26 Refactor: Migration from CfgApp.APPLICATION UserProperties GetAnnexValue
        public string GetAnnexValue(XElement cfgObject)
        {
            // Reads a display name from a configuration object's userProperties. In the first
            // list_pair whose key is interaction-workspace, a str_pair keyed display-name plus the
            // current culture name, such as display-name.fr-FR, is preferred over one keyed
            // display-name. Returns an empty string when no such element exists.
            string interactionWorkspace = null;

            if (cfgObject != null)
            {
                // Each child element is looked up in its parent's namespace, so documents that use
                // a default namespace still match.
                var ns = cfgObject.Name.Namespace;
                var userElement = cfgObject.Element(ns + "userProperties");
                if (userElement != null)
                {
                    ns = userElement.Name.Namespace;
                    var propEnumerable = userElement.Elements(ns + "list_pair");
                    foreach (var propElement in propEnumerable)
                    {
                        var keyAttr = propElement.Attribute("key");
                        if (keyAttr != null && keyAttr.Value == "interaction-workspace")
                        {
                            var keyStringName = "display-name." + Language.Current.Culture.Name;

                            string defaultValue = null;

                            ns = propElement.Name.Namespace;
                            var stringsEnumerable = propElement.Elements(ns + "str_pair");
                            // Both keys are checked on every str_pair, so if a key occurs more
                            // than once the last value wins.
                            foreach (var strElement in stringsEnumerable)
                            {
                                keyAttr = strElement.Attribute("key");
                                if (keyAttr != null && keyAttr.Value == keyStringName)
                                {
                                    var valueAttr = strElement.Attribute("value");
                                    if (valueAttr != null)
                                        interactionWorkspace = valueAttr.Value;
                                }

                                if (keyAttr != null && keyAttr.Value == "display-name")
                                {
                                    var defaultValueAttr = strElement.Attribute("value");
                                    if (defaultValueAttr != null)
                                        defaultValue = defaultValueAttr.Value;
                                }
                            }

                            // Only the first interaction-workspace list_pair is examined. Without
                            // a culture-specific value, the plain display-name is used, which may
                            // be null.
                            if (!string.IsNullOrEmpty(interactionWorkspace))
                                break;

                            interactionWorkspace = defaultValue;
                            break;
                        }
                    }
                }
            }
            return interactionWorkspace ?? String.Empty;
        }

        // 2013-06-26 Refactor: Migration from KVlist ConfigObject GetAnnexValue
        public string GetAnnexValue(KeyValueCollection userProperties)
        {
            // Performs the same lookup over a key/value collection: the nested
            // interaction-workspace collection is read for display-name plus the culture name,
            // then for display-name. Values that are not strings, or a first-level entry that is
            // not a collection, count as missing.
            string interactionWorkspace = null;
            if (userProperties != null)
            {
                var wwe = userProperties["interaction-workspace"] as KeyValueCollection;
                if (wwe != null)
                {
                    // The culture-specific key is skipped when no culture or culture name is set.
                    if (Language.Current.Culture != null && Language.Current.Culture.Name != null)
                        interactionWorkspace = wwe["display-name." + Language.Current.Culture.Name] as string;
                    if (interactionWorkspace == null)
                        interactionWorkspace = wwe["display-name"] as string;
                }
            }
            return interactionWorkspace ?? String.Empty;
        }

        #endregion
    }
}
