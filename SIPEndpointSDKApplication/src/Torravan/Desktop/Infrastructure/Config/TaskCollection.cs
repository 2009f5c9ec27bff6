/*
 * Holds the task elements of a tasks section as a configuration collection keyed by each task's
 * Name. The configuration system calls CreateNewElement for each element it parses and
 * GetElementKey to index it. Because ThrowOnDuplicate is true, a second task with the same name
 * throws instead of replacing the first. This holds within one section, in the array constructor
 * and in Add. Lookups by key, by index and by predicate all read the same store.
 */
using System;
using System.Configuration;

namespace Torravan.Desktop.Infrastructure.Config
{
    using System.Collections.Generic;

    public class TaskCollection : ConfigurationElementCollection
    {
        public TaskCollection()
        {
        }

        public TaskCollection(TaskElement[] modules)
        {
            foreach (TaskElement module in modules)
            {
                this.BaseAdd(module);
            }
        }

        protected override bool ThrowOnDuplicate
        {
            get { return true; }
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "task"; }
        }

        public TaskElement this[int index]
        {
            get { return (TaskElement)this.BaseGet(index); }
        }

        public void Add(TaskElement task)
        {
            this.BaseAdd(task);
        }

        /// <summary>
        /// Looks up by the key that GetElementKey returns, so the argument is matched against task
        /// names.
        /// </summary>
        public bool Contains(string moduleName)
        {
            return this.BaseGet(moduleName) != null;
        }

        /// <summary>
        /// Walks the collection in order and returns a new list, which is empty when nothing
        /// matches.
        /// </summary>
        public IList<TaskElement> FindAll(Predicate<TaskElement> match)
        {
            IList<TaskElement> results = new List<TaskElement>();

            foreach (TaskElement module in this)
            {
                if (match(module))
                {
                    results.Add(module);
                }
            }
            return results;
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
}
