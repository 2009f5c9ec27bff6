/*
 * Converts contact attribute values between contact-server records, Lucene documents and the team
 * communicator's own contact objects. TeamComContactObjectManager builds, once and under a lock,
 * the list of attribute names that registered extensions ask for, and each public method except
 * Translate(ITeamCommunicatorDataContact) builds that list before using it. The list drives three
 * jobs: merging a caller's attribute names with it, turning a contact-server attribute into a team
 * communicator contact, and rebuilding contacts from Lucene fields named
 * "ContactAttribute_{name}". One Translate overload joins a contact's values with ";" and the
 * other splits field text on ";" with empty pieces removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Modules.Windows;

using LNDoc = Lucene.Net.Documents;

namespace Torravan.Desktop.Modules.TeamCommunicator.CrossData
{
    /// <summary>
    /// Holds a contact name and its attribute values; the list is created in the constructor and
    /// has no setter, so code that fills a contact adds to it rather than replacing it.
    /// </summary>
    class TeamComDataContact : ITeamCommunicatorDataContact
    {
        public TeamComDataContact()
        {
            attributeInfo = new List<ITeamCommunicatorContactAttributeInfo>();
        }

        public string Name
        {
            get;
            set;
        }


        IList<ITeamCommunicatorContactAttributeInfo> attributeInfo;
        public IList<ITeamCommunicatorContactAttributeInfo> AttributeInfo
        {
            get
            {
                return attributeInfo;
            }
        }
    }

    /// <summary>
    /// Holds one attribute value already converted to text.
    /// </summary>
    class TeamComContactAttributeInfo : ITeamCommunicatorContactAttributeInfo
    {
        public string Value
        {
            get;
            set;
        }
    }

    class TeamComContactObjectManager : ITeamComContactObjectManager
    {
        public TeamComContactObjectManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // The attribute list starts empty and is filled only by Initialize.
            this.log = log.CreateChildLogger("TeamComContactObjectManager");

            requestContactAttributes = new List<string>();
        }


        /// <summary>
        /// Returns a copy of the extension list when array is null, and returns array itself, not a
        /// copy, when no extension asked for attributes. Otherwise each caller name not yet present
        /// is inserted at the front, so caller names end up first in reverse order. Example:
        /// extension list ["A","B"] and input ["X","A","Y"]: "X" gives [X,A,B], "A" is skipped, "Y"
        /// gives [Y,X,A,B]. A name repeated in the input is added only once.
        /// </summary>
        public string[] GetRequestContactAttributes(string[] array)
        {
            Initialize();

            if (array == null)
            {
                return requestContactAttributes.ToArray();
            }

            if (requestContactAttributes.Count == 0)
            {
                return array;
            }

            IList<string> merge = new List<string>(requestContactAttributes);

            // => walk through IN param
            //
            foreach (string att in array)
            {
                if (!merge.Contains(att))
                {
                    merge.Insert(0, att);
                }
            }

            return merge.ToArray();
        }


        /// <summary>
        /// Returns null for a null contact, an empty name, a name that no extension requested, a
        /// null attribute list, or when no value can be turned into text. The result contact is
        /// created only when the first usable value is found.
        /// </summary>
        public ITeamCommunicatorDataContact GetContactTeamComDataContact(IDataContact dataContact)
        {
            Initialize();

            if (dataContact == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(dataContact.Name))
            {
                return null;
            }

            if (requestContactAttributes.Contains(dataContact.Name) &&
                dataContact.attributeInfo != null)
            {
                ITeamCommunicatorDataContact dataForTC = null;

                foreach (var item in dataContact.attributeInfo)
                {
                    // => translate StringBinary value to string
                    //
                    string attrVal = null;

                    // StringBinary values give their StringValue and plain strings are used as
                    // they are; values of any other type, and a StringBinary with a null
                    // StringValue, are skipped.
                    var valueStrBin = item.Value as StringBinary;
                    var valueString = item.Value as string;

                    if (valueStrBin != null)
                    {
                        if (valueStrBin.StringValue != null)
                        {
                            attrVal = valueStrBin.StringValue;
                        }
                    }
                    else if (valueString != null)
                    {
                        attrVal = valueString;
                    }

                    if (attrVal != null)
                    {
                        if (dataForTC == null)
                        {
                            // The concrete contact and attribute types come from the container
                            // registrations, not from the classes above directly.
                            dataForTC = container.Resolve<ITeamCommunicatorDataContact>();

                            dataForTC.Name = dataContact.Name;
                        }

                        var attrForTC = container.Resolve<ITeamCommunicatorContactAttributeInfo>();
                        attrForTC.Value = attrVal;

                        if (dataForTC.AttributeInfo != null)
                        {
                            dataForTC.AttributeInfo.Add(attrForTC);
                        }
                    }
                }

                return dataForTC;
            }

            return null;
        }


        /// <summary>
        /// Reads every registered extension once and appends its attribute names to the shared
        /// list. The flag is set before the extensions are read, so an exception while reading them
        /// leaves the list as built so far and later calls do not read them again.
        /// </summary>
        private void Initialize()
        {
            lock (lockInit)
            {
                if (!initialized)
                {
                    initialized = true;

                    var extensions = container.ResolveAll<ITeamCommunicatorContactObjectExtension>();

                    if (extensions != null)
                    {
                        foreach (var extension in extensions)
                        {
                            var atts = extension.AdditionalContactAttributes;

                            if (atts != null)
                            {
                                foreach (var att in atts)
                                {
                                    // A name asked for by several extensions is kept once, at the
                                    // position of its first appearance.
                                    if (!requestContactAttributes.Contains(att))
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat(@"RequestContactAttributes add '{0}' by '{1}'", att, extension.Name);
                                        }

                                        requestContactAttributes.Add(att);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns null for a null contact or a null list and "" for an empty list; otherwise the
        /// non-null values are joined with ";" and nulls leave no empty slot, so ["a", null, "b"]
        /// gives "a;b". It only reads the given contact, so it does not need Initialize.
        /// </summary>
        public string Translate(ITeamCommunicatorDataContact dataContact)
        {
            if (dataContact == null)
            {
                return null;
            }

            if (dataContact.AttributeInfo == null)
            {
                return null;
            }

            if (dataContact.AttributeInfo.Count == 0)
            {
                return "";
            }

            StringBuilder sBuilder = new StringBuilder();

            foreach (var info in dataContact.AttributeInfo)
            {
                if (info.Value != null)
                {
                    // => add separator
                    if (sBuilder.Length > 0)
                    {
                        sBuilder.Append(";");
                    }

                    sBuilder.Append(info.Value);
                }
            }

            return sBuilder.ToString();
        }


        /// <summary>
        /// Yields one contact per requested attribute whose field exists and holds at least one
        /// nonempty piece, each named after the attribute. When none qualify it returns null, not
        /// an empty list. Example: field "ContactAttribute_Phone" holding "123;;456" gives a
        /// contact named "Phone" with values "123" and "456".
        /// </summary>
        public IList<ITeamCommunicatorDataContact> Translate(LNDoc.Document doc)
        {
            Initialize();

            if (doc == null)
            {
                return null;
            }
            
            IList<ITeamCommunicatorDataContact> result = null;

            ITeamCommunicatorDataContact currCtcData = null;

            foreach (string att in requestContactAttributes)
            {
                var attName = string.Format(ContactAttributeFormat, att);

                // => search attribute
                //
                if (doc.GetField(attName) != null)
                {
                    // Reset for each attribute so that values from one field never go into the
                    // contact built for the previous one.
                    currCtcData = null;

                    // => get name, value
                    //
                    var value = doc.GetField(attName).StringValue();

                    if (value != null)
                    {
                        // => value holds all values of the contact attribute
                        //
                        var vals = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                        if (vals != null)
                        {
                            foreach (var oneVal in vals)
                            {
                                if (currCtcData == null)
                                {
                                    currCtcData = container.Resolve<ITeamCommunicatorDataContact>();
                                
                                    // => use name like key always
                                    //
                                    currCtcData.Name = att;
                                }

                                var ctcAttr = container.Resolve<ITeamCommunicatorContactAttributeInfo>();
                                ctcAttr.Value = oneVal;

                                currCtcData.AttributeInfo.Add(ctcAttr);
                            }
                        }

                        // Text made only of separators, such as ";;", produces no pieces, so no
                        // contact is added for that field.
                        if (currCtcData != null)
                        {
                            // => lazy result creation
                            //
                            if (result == null)
                            {
                                result = new List<ITeamCommunicatorDataContact>();
                            }
                            result.Add(currCtcData);
                        }
                    }
                }
            }

            return result;
        }




        Microsoft.Practices.Unity.IUnityContainer container;
        readonly Torravan.Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// Shared by all methods; filled once by Initialize and then read without the lock.
        /// </summary>
        IList<string> requestContactAttributes;

        bool initialized;    // initialized Contact Attribut



        const string contactAttributeFormat = "ContactAttribute_{0}";
        /// <summary>
        /// Pattern for the Lucene field names read by Translate(Document); "{0}" becomes the
        /// attribute name, so "Phone" gives "ContactAttribute_Phone".
        /// </summary>
        public string ContactAttributeFormat
        {
            get
            {
                return contactAttributeFormat;
            }
        }

        object lockInit = new object();
    }
}
