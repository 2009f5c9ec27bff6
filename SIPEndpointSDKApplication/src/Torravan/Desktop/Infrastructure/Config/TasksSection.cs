/*
 * Declares the tasks section; its task elements sit directly inside it as the default, unnamed
 * collection, with no wrapper element.
 */
namespace Torravan.Desktop.Infrastructure.Config
{
    using System.Configuration;

    public class TasksSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public TaskCollection Tasks
        {
            get { return (TaskCollection)this[""]; }
            set { this[""] = value; }
        }
    }
}
