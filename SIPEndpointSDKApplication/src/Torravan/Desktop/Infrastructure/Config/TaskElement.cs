/*
 * Describes one configured task: a required name and two optional strings. Each string holds a
 * list, separated by commas, spaces or tabs, of ClickOnce download groups or of modules to load.
 * ModuleManager merges these lists when the same task name recurs across files.
 */
using System.Configuration;

namespace Torravan.Desktop.Infrastructure.Config
{
    public class TaskElement : ConfigurationElement
    {
        public TaskElement()
        {
        }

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
