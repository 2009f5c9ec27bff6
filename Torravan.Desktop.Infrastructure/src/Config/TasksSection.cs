/*
 * Maps a configuration section of repeated "task" elements onto typed objects, each keyed by its
 * required name attribute. TasksSection exposes the section's unnamed default collection as Tasks.
 * While the configuration system reads the file, TaskCollection creates a TaskElement for each
 * element, keys it by Name and rejects a repeated name. Each TaskElement carries the name plus two
 * optional string attributes, which this code stores as plain text and does not parse.
 */
using System.Configuration;
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Config
{
    public class TasksSection : ConfigurationSection
    {
        /// <summary>
        /// The empty property name together with IsDefaultCollection lets task elements sit
        /// directly inside the section element, with no wrapper element around them.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public TaskCollection Tasks
        {
            get{ return (TaskCollection)this[""];}
            set{this[""] = value;}
        }
    }

    public class TaskCollection : ConfigurationElementCollection
    {
        public TaskCollection() { }

        public TaskCollection(TaskElement[] modules)
        {
            foreach (TaskElement module in modules)
                BaseAdd(module);
        }

        /// <summary>
        /// Returning true makes adding a second element with the same Name key throw, instead of
        /// replacing the first one.
        /// </summary>
        protected override bool ThrowOnDuplicate
        {
            get { return true; }
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        /// <summary>
        /// With the BasicMap collection type, this is the XML element name read for each item, so
        /// every entry must be written as a task element.
        /// </summary>
        protected override string ElementName
        {
            get { return "task"; }
        }

        public TaskElement this[int index]
        {
            get { return (TaskElement)BaseGet(index); }
        }

        public void Add(TaskElement task)
        {
            BaseAdd(task);
        }

        /// <summary>
        /// Looks the entry up by the Name key that GetElementKey returns; BaseGet gives null for an
        /// unknown key, so the result is then false.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Finds all task elements that match the given criteria
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns></returns>
        public IList<TaskElement> FindAll(System.Predicate<TaskElement> match)
        {
            IList<TaskElement> found = new List<TaskElement>();

            // Enumerates in collection order, so the returned list keeps that order; when nothing
            // matches, an empty list is returned rather than null.
            foreach (TaskElement et in this)
            {
                if (match(et))
                {
                    found.Add(et);
                }
            }

            return found;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new TaskElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((TaskElement)element).Name;
        }
    }

    public class TaskElement : ConfigurationElement
    {
        public TaskElement() { }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("clickOnceGroupsToDownload", IsRequired = false)]
        public string ClickOnceGroupsToDownload
        {
            get { return (string)this["clickOnceGroupsToDownload"]; }
            set { this["clickOnceGroupsToDownload"] = value; }
        }

        [ConfigurationProperty("modulesToLoad", IsRequired = false)]
        public string ModulesToLoad
        {
            get { return (string)this["modulesToLoad"]; }
            set { this["modulesToLoad"] = value; }
        }
    }
}
