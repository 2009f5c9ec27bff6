/*
 * Keeps named search queries in one per-user XML file under the InteractionSearchQueries root,
 * split into three containers: InteractionSearch, ContactMain and ContactMyHistory. The
 * constructor loads that file, or writes an empty template when it does not exist, and keeps the
 * document and the three container elements in fields. SaveCurrentQuery builds a Query element
 * from a filter table and grouped criteria, replaces any same-named query in the chosen container,
 * and rewrites the whole file. GetAvilableSearchQueries lists query names. QetQuery uses GetQuery
 * to find one query by name and turns it back into a SavedQuery. All reads work on the in-memory
 * document, so they see every save made since construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using System;
using System.Xml;
using Torravan.Desktop.Modules.Windows.Properties;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// The shape QetQuery returns. Filter maps each filter element name to an IFilterInteraction,
    /// and Criterias holds one entry per saved Attribute element.
    /// </summary>
    public class SavedQuery
    {
        #region Properties
        public ObservableCollection<SavedCriteria> Criterias { get; set; }
        public Hashtable Filter;
        #endregion
    }
    /// <summary>
    /// One saved criterion, read back from an Attribute element.
    /// </summary>
    public class SavedCriteria
    {
        #region fields
        public string GroupName;
        public string FieldName;
        public string FieldValue;
        public string ValueMemo;
        public string ObjectValue;
        public string OperatorValue;

        #endregion
    }
    class QueryStorage : IQueryStorage
    {
        #region "Fields"
        /// <summary>
        /// The whole file held in memory; every save writes this document back to location.
        /// </summary>
        private XmlDocument MyQueryStorage;
        /// <summary>
        /// Points into MyQueryStorage, so appending to it changes what the next Save writes. After
        /// a load it is null if the file lacks that container.
        /// </summary>
        private XmlElement InteractionSearch;
        private XmlElement ContactSearch;
        private XmlElement MyHistorytSearch;
        /// <summary>
        /// Full path of InteractionSearchQuery.Xml inside the versioned application-data folder.
        /// </summary>
        private string location;
        #endregion

        #region Ctor
        public QueryStorage()
        {
            MyQueryStorage = new XmlDocument();
            location = Path.Combine(GetApplicationDataFolder(), "InteractionSearchQuery.Xml");
            try
            {
                // A missing file raises FileNotFoundException, which leads to the template branch
                // below.
                MyQueryStorage.Load(location);
                // Retrieve the InteractionSearch query container
                XmlNode testss = MyQueryStorage.SelectSingleNode("/InteractionSearchQueries/InteractionSearch");
                // The as-cast leaves the field null when the loaded file has no node at this path.
                InteractionSearch = testss as XmlElement;

                 XmlNode testss2 = MyQueryStorage.SelectSingleNode("/InteractionSearchQueries/ContactMain");
                ContactSearch = testss2 as XmlElement;

                XmlNode testss3 = MyQueryStorage.SelectSingleNode("/InteractionSearchQueries/ContactMyHistory");
                MyHistorytSearch = testss3 as XmlElement;
            }
            catch (FileNotFoundException)
            {
                // File does not Exist create a template document
                MyQueryStorage = new XmlDocument();

                //Create Xml Declaration and append it
                XmlDeclaration declaration = MyQueryStorage.CreateXmlDeclaration("1.0", "UTF-8", null);

                //Create the container XmlElement and append root element
                XmlElement rootElement = MyQueryStorage.CreateElement("InteractionSearchQueries");
                // The root must be in the document before the declaration can be inserted in front
                // of it.
                MyQueryStorage.AppendChild(rootElement);

                // Insert the XmlDeclaration before the container element
                MyQueryStorage.InsertBefore(declaration, rootElement);

                //  Create the InteractionSearch container element and append it
                InteractionSearch = MyQueryStorage.CreateElement(string.Empty, "InteractionSearch", string.Empty);
                // The template containers start empty, in the order InteractionSearch,
                // ContactMyHistory, ContactMain.
                rootElement.AppendChild(InteractionSearch);

                MyHistorytSearch = MyQueryStorage.CreateElement(string.Empty, "ContactMyHistory", string.Empty);
                rootElement.AppendChild(MyHistorytSearch);

                ContactSearch = MyQueryStorage.CreateElement(string.Empty, "ContactMain", string.Empty);
                rootElement.AppendChild(ContactSearch);

                // The template is written at once, so the next construction loads it instead of
                // rebuilding it.
                MyQueryStorage.Save(location);
            }
        }
#endregion

        #region methods
        /// <summary>
        /// Return the list of saved queries
        /// </summary>
        public string[] GetAvilableSearchQueries(string ContactMode)
        {
            List<string> result = new List<string>();

            // ContactMode becomes the last XPath step; for example, "ContactMain" selects
            // /InteractionSearchQueries/ContactMain. An unknown name matches nothing, and an empty
            // array is returned.
            XmlNode testss = MyQueryStorage.SelectSingleNode("/InteractionSearchQueries/" + ContactMode);
            XmlElement searchContainer = testss as XmlElement;

            if (searchContainer != null)
            {
                XmlNodeList queryList = searchContainer.SelectNodes("./Query");
                if (queryList != null && queryList.Count > 0)
                {
                    foreach (XmlNode commentNode in queryList)
                    {
                        // Names come back in document order. A re-saved query is removed and
                        // appended again, so it moves to the end of the list.
                        result.Add(commentNode.Attributes["Name"].Value);
                    }
                }
                return result.ToArray();
            }

            return new string[] { };
        }

        /// <summary>
        /// Save the specified query (name) in the Xml file.
        /// </summary>
        public bool SaveCurrentQuery(string ContactMode, Hashtable filter, string searrchType, string name, ObservableCollection<IAdvancedSearchContactGroup> query)
        {
            // Create the Query container element and append it
            XmlElement Query = MyQueryStorage.CreateElement(string.Empty, "Query", string.Empty);

            // The Name attribute is the key used by the replace step below and by GetQuery.
            XmlAttribute NameAttr = MyQueryStorage.CreateAttribute("Name");
            NameAttr.Value = name;
            Query.Attributes.Append(NameAttr);

            // The Filter element is written only when the table has at least one entry; QetQuery
            // then returns an empty Filter.
            if (filter != null && filter.Count > 0)
            {
                // create the filter and append to the container
                XmlElement FilterElement = MyQueryStorage.CreateElement("Filter");
                foreach (string s in filter.Keys)
                {
                    // Each table key becomes an element name, so keys must be valid XML names.
                    // Each value must be an IFilterInteraction, or the casts below throw.
                    XmlElement IxnElement = MyQueryStorage.CreateElement(s);
                    XmlAttribute IxnAttributeName = MyQueryStorage.CreateAttribute("IxnAttribute");
                    IxnAttributeName.Value = ((IFilterInteraction)(filter[s])).InxAttribute;
                    IxnElement.Attributes.Append(IxnAttributeName);

                    XmlAttribute IxnActivated = MyQueryStorage.CreateAttribute("FilterActivated");
                    // Stored as the enum's name, which QetQuery turns back with Enum.Parse.
                    IxnActivated.Value = ((IFilterInteraction)(filter[s])).FilterActivated.ToString();
                    IxnElement.Attributes.Append(IxnActivated);

                    XmlAttribute IxnCondition = MyQueryStorage.CreateAttribute("FilterCondition");
                    IxnCondition.Value = ((IFilterInteraction)(filter[s])).FilterCondition;
                    IxnElement.Attributes.Append(IxnCondition);

                    XmlAttribute IxnExpression = MyQueryStorage.CreateAttribute("FilterExpression");
                    IxnExpression.Value = ((IFilterInteraction)(filter[s])).FilterExpression;
                    IxnElement.Attributes.Append(IxnExpression);

                    FilterElement.AppendChild(IxnElement);
                }
                Query.AppendChild(FilterElement);
            }

            // The search type is stored only when it is non-empty.
            if (!string.IsNullOrEmpty(searrchType))
            {
                //Searrch Type
                XmlAttribute TypeAttr = MyQueryStorage.CreateAttribute("SearrchType");
                TypeAttr.Value = searrchType;
                Query.Attributes.Append(TypeAttr);
            }

            //Save each category
            foreach (IAdvancedSearchContactGroup Ag in query)
            {
                // create the Category Container and append it
                XmlElement Group = MyQueryStorage.CreateElement(string.Empty, "Group", string.Empty);

                XmlAttribute GroupAttr = MyQueryStorage.CreateAttribute("Name");
                // A group is named after its Group selection's FieldName. Its criteria become
                // child Attribute elements in the order of GroupContent.
                GroupAttr.Value = Ag.Group.FieldName;
                Group.Attributes.Append(GroupAttr);

                // Save each attribute
                foreach (IAdvancedSearchContact attr in Ag.GroupContent)
                {
                    XmlElement Attribute = MyQueryStorage.CreateElement(string.Empty, "Attribute", string.Empty);

                    XmlAttribute AttrNAme = MyQueryStorage.CreateAttribute("Name");
                    AttrNAme.Value = attr.NameField.Selection.FieldName;
                    Attribute.Attributes.Append(AttrNAme);

                    XmlAttribute Comparr = MyQueryStorage.CreateAttribute("Comparator");
                    Comparr.Value = attr.Comparator.Selection.FieldName;
                    Attribute.Attributes.Append(Comparr);

                    XmlAttribute Value = MyQueryStorage.CreateAttribute("Value");
                    Value.Value = attr.ValueField;
                    Attribute.Attributes.Append(Value);

                    XmlAttribute ValueMemo = MyQueryStorage.CreateAttribute("ValueMemo");
                    ValueMemo.Value = attr.ValueFieldMemo;
                    Attribute.Attributes.Append(ValueMemo);

                    XmlAttribute OValue = MyQueryStorage.CreateAttribute("ObjectValue");
                    OValue.Value = attr.ObjectValueField;
                    Attribute.Attributes.Append(OValue);


                    XmlAttribute Only = MyQueryStorage.CreateAttribute("OnlyOnceFieldExisting");
                    // The True/False text written here does not survive, because the next
                    // attribute has the same name.
                    Only.Value = attr.OnlyOnceFieldExisting ? "True" : "False";
                    Attribute.Attributes.Append(Only);

                    // XmlAttributeCollection.Append replaces an existing attribute with the same
                    // name. The stored OnlyOnceFieldExisting value therefore ends up as the
                    // comparator's field name, and QetQuery reads it into OperatorValue.
                    XmlAttribute Only2 = MyQueryStorage.CreateAttribute("OnlyOnceFieldExisting");
                    Only2.Value = attr.Comparator.Selection.FieldName;
                    Attribute.Attributes.Append(Only2);

                    Group.AppendChild(Attribute);
                }

                Query.AppendChild(Group);
            }

            // Now see if the query with the specified name is already in the file
            switch (ContactMode)
            {
                case "InteractionSearch":
                    XmlNodeList queryList = InteractionSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                InteractionSearch.RemoveChild(commentNode);
                            }
                        }
                    }

                    InteractionSearch.AppendChild(Query);
                    break;
                case "ContactMain":
                     queryList = ContactSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                ContactSearch.RemoveChild(commentNode);
                            }
                        }
                    }

                    ContactSearch.AppendChild(Query);
                    break;
                case "ContactMyHistory":
                     queryList = MyHistorytSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                MyHistorytSearch.RemoveChild(commentNode);
                            }
                        }
                    }

                    MyHistorytSearch.AppendChild(Query);
                    break;
            }
            // The whole document is rewritten on every save, not only the changed container.
            MyQueryStorage.Save(location);
            // Returns true whenever no exception is thrown; a failed save or cast propagates to
            // the caller instead.
            return true;
        }

        /// <summary>
        /// Never returns null. An unknown mode or name gives a SavedQuery with an empty Filter and
        /// no criteria.
        /// </summary>
        public SavedQuery QetQuery(string ContactMode, string QueryName)
        {
            SavedQuery Query = new SavedQuery { Filter = new Hashtable(), Criterias = new ObservableCollection<SavedCriteria>() };

            XmlNode Q = GetQuery(ContactMode, QueryName);
            if (Q != null)
            {
                XmlNode f = Q.SelectSingleNode("./Filter");
                if (f != null)
                {
                    XmlNodeList list = f.ChildNodes;
                    foreach (XmlNode n in list)
                    {
                        string key = n.Name;
                        IFilterInteraction I = new FilterInteraction();
                        // Only the four known attributes are read; a missing one leaves
                        // FilterInteraction's default for that property.
                        foreach (XmlAttribute att in n.Attributes)
                        {
                            switch (att.Name)
                            {
                                case "IxnAttribute":
                                    I.InxAttribute = att.Value;
                                    break;
                                case "FilterActivated":
                                    // Enum.Parse throws if the stored text is not a typeFilter
                                    // name, for example after hand editing.
                                    I.FilterActivated = (typeFilter)System.Enum.Parse(typeof(typeFilter), att.Value);
                                    break;
                                case "FilterCondition":
                                    I.FilterCondition = att.Value;
                                    break;
                                case "FilterExpression":
                                    I.FilterExpression = att.Value;
                                    break;
                            }
                        }
                        // The filter was written from Hashtable keys, so element names are unique
                        // and Add does not meet a duplicate.
                        Query.Filter.Add(key, I);
                    }
                }

                {
                    XmlNodeList list;

                    // All groups are flattened into one list in document order; the group name is
                    // not carried into SavedCriteria.
                    list = Q.SelectNodes("./Group/Attribute");
                    if (list != null)
                    {
                        foreach (XmlNode n in list)
                        {
                            // Each of these five attributes must exist, as SaveCurrentQuery always
                            // writes them. The Comparator attribute is not read; the operator
                            // comes from OnlyOnceFieldExisting, which holds the same comparator
                            // name.
                            SavedCriteria Save = new SavedCriteria
                            {
                                FieldName = n.Attributes["Name"].Value,
                                FieldValue = n.Attributes["Value"].Value,
                                ValueMemo = n.Attributes["ValueMemo"].Value,
                                ObjectValue = n.Attributes["ObjectValue"].Value,
                                OperatorValue = n.Attributes["OnlyOnceFieldExisting"].Value
                            };
                            Query.Criterias.Add(Save);
                        }
                    }
                }
            }


            return Query;
        }

        /// <summary>
        /// Returns the first Query in the chosen container whose Name matches exactly. It returns
        /// null when nothing matches or the mode is not one of the three container names.
        /// </summary>
        private XmlNode GetQuery(string ContactMode, string name)
        {
            switch (ContactMode)
            {
                case "InteractionSearch":
                    XmlNodeList queryList = InteractionSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                return commentNode;
                            }
                        }
                    }
                    break;
                case "ContactMain":
                    queryList = ContactSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                return commentNode;
                            }
                        }
                    }
                    break;
                case "ContactMyHistory":
                    queryList = MyHistorytSearch.SelectNodes("Query");
                    if (queryList != null)
                    {
                        foreach (XmlNode commentNode in queryList)
                        {
                            if (commentNode.Attributes["Name"] != null && commentNode.Attributes["Name"].Value == name)
                            {
                                return commentNode;
                            }
                        }
                    }
                    break;
            }
            return null;
        }
    

        public string GetApplicationDataFolder()
        {
            string dataFolder = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Selrebex Telecommunication"), "InteractionWorkspace"), Assembly.GetEntryAssembly().GetName().Version.ToString());
            return dataFolder;
        }

        /// <summary>
        /// Get the Application data directory
        /// </summary>
        /// <returns></returns>
        public string GetRootApplicationDataFolder()
        {
            // Same path without the version folder, shared by all versions.
            string dataFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Selrebex Telecommunication"), "InteractionWorkspace");
            return dataFolder;
        }
        #endregion 

    }
}
