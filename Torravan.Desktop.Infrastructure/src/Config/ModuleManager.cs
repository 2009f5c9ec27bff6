/*
 * Builds a merged view of the modules, tasks and themes declared in configuration files in the
 * current working directory, and hands out copies of it. Each public getter calls
 * EnsureModulesDiscovered. That method reads the "*exe.config" files first and the
 * "*.module-config" files second, then turns the collected modules sections into ModuleInfo
 * objects. The two passes treat repeats differently: in application configs the first task or
 * theme of a name wins, while in module configs a repeat is merged into the existing entry of that
 * name. Results are kept in instance fields, so each ModuleManager discovers only once. The static
 * Themes method repeats the theme scan without touching that state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Torravan.Desktop.Infrastructure.Theming;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using System.IO;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.DependencyInjection;

namespace Torravan.Desktop.Infrastructure.Config {
    /// <summary>
    /// Acts as both module enumerator and module manager, and both roles read the same discovered
    /// lists.
    /// </summary>
    public class ModuleManager : IModuleEnumerator, IModuleManager
    {
        /// <summary>
        /// Tasks in discovery order, unique by Name; an entry can be changed in place when a module
        /// config repeats that task.
        /// </summary>
        private readonly IList<TaskElement> tasks = new List<TaskElement>();
        /// <summary>
        /// Themes in discovery order, unique by Name; a later module config can overwrite or extend
        /// an entry.
        /// </summary>
        private readonly IList<ThemeElement> themes = new List<ThemeElement>();
        /// <summary>
        /// Null until discovery runs, and it is the only flag checked, so the tasks and themes
        /// lists are filled in the same run.
        /// </summary>
        private IList<ModuleInfo> _modules = null;

        public ModuleManager()
        {
        }

        public TaskElement[] GetTasks()
        {
            EnsureModulesDiscovered();

            // ToArray gives the caller a new array, but the TaskElement objects in it are the ones
            // held here.
            return tasks.ToArray();
        }

        public ThemeElement[] GetThemes() {
            EnsureModulesDiscovered();

            return themes.ToArray();
        }

        public ModuleInfo[] GetModules()
        {
            EnsureModulesDiscovered();

            return _modules.ToArray();
        }

        public ModuleInfo[] GetStartupLoadedModules() {
            EnsureModulesDiscovered();

            // StartupLoaded comes straight from each module element's configuration.
            return _modules
                .Where(moduleInfo => moduleInfo.StartupLoaded)
                .ToArray();
        }

        public ModuleInfo GetModule(string moduleName)
        {
            EnsureModulesDiscovered();

            // Matches by exact, case-sensitive name and returns null when no module has that name.
            return _modules
                .FirstOrDefault(moduleInfo => moduleInfo.ModuleName == moduleName);
        }

        private void EnsureModulesDiscovered()
        {
            // The list is assigned before any file is read. If an exception escapes the
            // module-config pass below, later calls skip discovery and see whatever was gathered
            // up to that point.
            if (_modules == null) {
                _modules = new List<ModuleInfo>();

                // These sets track names already taken, and the default string comparison is
                // ordinal, so "Main" and "main" are distinct names.
                HashSet<string> modulesToAdd = new HashSet<string>();
                HashSet<string> tasksToAdd = new HashSet<string>();
                HashSet<string> themesToAdd = new HashSet<string>();

                List<ModulesConfigurationSection> modulesSections = new List<ModulesConfigurationSection>();
                var directoryPath = ".";
                // The pattern matches any name ending in "exe.config", which includes
                // hosting-process files such as "App.vshost.exe.config".
                string[] modulesConfigs = Directory.GetFiles(directoryPath, "*exe.config", SearchOption.TopDirectoryOnly);
                foreach (var configFile in modulesConfigs) {
                    // A vshost config is skipped only after some modules section has been
                    // collected, so whether it is read depends on the order GetFiles returns the
                    // files in.
                    if ((modulesSections.Count > 0) && configFile.EndsWith(".vshost.exe.config", StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    // A failure while reading an application config is logged and that file is
                    // skipped, so the remaining files are still scanned.
                    try {
                        ExeConfigurationFileMap configMap = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(directoryPath, configFile) };
                        System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
                        // This is a direct cast, so a "modules" section of another type throws
                        // into the catch and loses the rest of that file; tasks and themes use as
                        // and are simply ignored when of another type.
                        ModulesConfigurationSection modulesSection = (ModulesConfigurationSection)configuration.GetSection("modules");
                        if (modulesSection != null) {
                            modulesSections.Add(modulesSection);
                        }
                        TasksSection tasksSection = (configuration.GetSection("tasks") as TasksSection);
                        if (tasksSection != null) {
                            // Within application configs the first task of a name wins, and later
                            // ones are dropped without merging.
                            foreach (TaskElement taskEl in tasksSection.Tasks) {
                                if (!tasksToAdd.Contains(taskEl.Name)) {
                                    tasksToAdd.Add(taskEl.Name);
                                    tasks.Add(taskEl);
                                }
                            }
                        }
                        var themesSection = (configuration.GetSection("themes") as ThemesSection);
                        if (themesSection != null) {
                            foreach (ThemeElement themeEl in themesSection.Themes) {
                                if (!themesToAdd.Contains(themeEl.Name)) {
                                    themesToAdd.Add(themeEl.Name);
                                    themes.Add(themeEl);
                                }
                            }
                        }

                    } catch (Exception ex) {
                        // Resolving the logger needs ContainerAccessPoint.Container to be set and
                        // to have an ILogger registered.
                        var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ModuleManager");
                        logger.Debug("Exception while EnsureModulesDiscovered. Exception is " + ex.ToString());
                    }
                }

                // Module configs are read outside any try block, so a malformed file throws out of
                // the calling getter.
                foreach (string configFile in Directory.GetFiles(directoryPath, "*.module-config", SearchOption.TopDirectoryOnly)) {
                    ExeConfigurationFileMap configMap = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(directoryPath, configFile) };
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
                    ModulesConfigurationSection modulesSection = (ModulesConfigurationSection)configuration.GetSection("modules");
                    if (modulesSection != null) {
                        modulesSections.Add(modulesSection);
                    }

                    TasksSection tasksSection = (configuration.GetSection("tasks") as TasksSection);
                    if (tasksSection != null) {
                        foreach (TaskElement taskEl in tasksSection.Tasks) {
                            // A new name is added as is; a repeated name is merged into the task
                            // already held, whichever kind of file that task came from.
                            if (!tasksToAdd.Contains(taskEl.Name)) {
                                tasksToAdd.Add(taskEl.Name);
                                tasks.Add(taskEl);
                            } else {
                                TaskElement t = tasks
                                    .FirstOrDefault(existing => existing.Name == taskEl.Name);
                                if (t != null) {
                                    // Group lists are split on commas, spaces and tabs, with empty
                                    // entries dropped, and then unioned in the existing order: "a,
                                    // b" merged with "b c" becomes "a,b,c".
                                    List<string> groups = new List<string>(t.ClickOnceGroupsToDownload
                                        .Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    List<string> newGroups = new List<string>(taskEl.ClickOnceGroupsToDownload
                                        .Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    foreach (string ownGroup in newGroups) {
                                        if (!groups.Contains(ownGroup)) {
                                            groups.Add(ownGroup);
                                        }
                                    }
                                    // The merged value is written back onto the shared
                                    // TaskElement, so tasks returned by GetTasks show the union.
                                    t.ClickOnceGroupsToDownload = String.Join(",", groups.ToArray());

                                    // Modules to load are merged the same way, giving a
                                    // comma-separated union with no repeats.
                                    List<string> modules = new List<string>(t.ModulesToLoad.
                                        Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    List<string> newModules = new List<string>(taskEl.ModulesToLoad.
                                        Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    foreach (string ownMod in newModules) {
                                        if (!modules.Contains(ownMod)) {
                                            modules.Add(ownMod);
                                        }
                                    }
                                    t.ModulesToLoad = String.Join(",", modules.ToArray());
                                }
                            }
                        }
                    }

                    var themesSection = (configuration.GetSection("themes") as ThemesSection);
                    if (themesSection != null) {
                        foreach (ThemeElement the in themesSection.Themes) {
                            // As with tasks, a new theme name is added and a repeated one is
                            // merged into the existing element.
                            if (!themesToAdd.Contains(the.Name)) {
                                themesToAdd.Add(the.Name);
                                themes.Add(the);
                            } else {
                                var oldTheme = themes
                                    .FirstOrDefault(themeEl => themeEl.Name == the.Name);
                                if (oldTheme != null) {
                                    // A later file's scalar settings replace earlier ones only
                                    // when non-empty, so a module config can override a display
                                    // key or a main dictionary without restating the rest.
                                    if (!string.IsNullOrEmpty(the.DisplayNameKey)) {
                                        oldTheme.DisplayNameKey = the.DisplayNameKey;
                                    }
                                    if (!string.IsNullOrEmpty(the.MainResourceDictionary)) {
                                        oldTheme.MainResourceDictionary = the.MainResourceDictionary;
                                    }
                                    // Dictionary lists are appended without removing duplicates,
                                    // so an entry named in two files appears twice.
                                    if (the.XmlDictionaries != null) {
                                        for (int i = 0; i < the.XmlDictionaries.Count; i++) {
                                            oldTheme.XmlDictionaries.Add(the.XmlDictionaries[i]);
                                        }
                                    }
                                    if (the.ExtensionResourceDictionaries != null) {
                                        for (int i = 0; i < the.ExtensionResourceDictionaries.Count; i++) {
                                            oldTheme.ExtensionResourceDictionaries.Add(the.ExtensionResourceDictionaries[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Sections become modules in the order they were collected, application configs
                // first, so a module declared there takes precedence over one of the same name in
                // a module config.
                foreach (ModulesConfigurationSection modulesSection in modulesSections) {
                    foreach (ModuleConfigurationElement moduleElement in modulesSection.Modules) {
                        // Only dependency module names are copied, and no dependencies yields an
                        // empty array, not null.
                        IList<string> dependencies = new List<string>();
                        if (moduleElement.Dependencies.Count > 0) {
                            foreach (ModuleDependencyConfigurationElement dependency in moduleElement.Dependencies)
                            {
                                dependencies.Add(dependency.ModuleName);
                            }
                        }

                        ModuleInfo moduleInfo = new ModuleInfo(
                            moduleElement.AssemblyFile,
                            moduleElement.ModuleType,
                            moduleElement.ModuleName,
                            moduleElement.StartupLoaded,
                            dependencies.ToArray());

                        // The first declaration of a module name wins; later ones are dropped
                        // entirely, including their dependencies.
                        if (!modulesToAdd.Contains(moduleElement.ModuleName)) {
                            modulesToAdd.Add(moduleElement.ModuleName);
                            _modules.Add(moduleInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static and independent of any instance: it repeats the theme part of discovery with its
        /// own name set and rescans the directory on every call.
        /// </summary>
        public static ThemeElement[] Themes()
        {
            HashSet<string> themesToAdd = new HashSet<string>();
            IList<ThemeElement> themes = new List<ThemeElement>();

            List<ModulesConfigurationSection> modulesSections = new List<ModulesConfigurationSection>();
            var directoryPath = ".";
            string[] modulesConfigs = Directory.GetFiles(directoryPath, "*exe.config", SearchOption.TopDirectoryOnly);
            foreach (var configFile in modulesConfigs) {
                if ((modulesSections.Count > 0) && configFile.EndsWith(".vshost.exe.config", StringComparison.InvariantCultureIgnoreCase))
                    continue;

                try {
                    ExeConfigurationFileMap configMap = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(directoryPath, configFile) };
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
                    var themesSection = (configuration.GetSection("themes") as ThemesSection);
                    if (themesSection != null) {
                        foreach (ThemeElement themeEl in themesSection.Themes) {
                            if (!themesToAdd.Contains(themeEl.Name)) {
                                themesToAdd.Add(themeEl.Name);
                                themes.Add(themeEl);
                            }
                        }
                    }

                } catch (Exception ex) {
                    // Errors here go to the console, so this path does not need the container.
                    Console.WriteLine("Exception Themes", ex);
                }
            }

            foreach (string configFile in Directory.GetFiles(directoryPath, "*.module-config", SearchOption.TopDirectoryOnly)) {
                ExeConfigurationFileMap configMap = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(directoryPath, configFile) };
                System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
                var themesSection = (configuration.GetSection("themes") as ThemesSection);
                if (themesSection != null) {
                    foreach (ThemeElement the in themesSection.Themes) {
                        if (!themesToAdd.Contains(the.Name)) {
                            themesToAdd.Add(the.Name);
                            themes.Add(the);
                        } else {
                            // A repeated theme is merged into the first one by the same rules as
                            // the instance scan, covering the display key, the main dictionary and
                            // the XML dictionaries.
                            var oldTheme = themes
                                .FirstOrDefault(themeEl => themeEl.Name == the.Name);
                            if (oldTheme != null) {
                                if (!string.IsNullOrEmpty(the.DisplayNameKey)) {
                                    oldTheme.DisplayNameKey = the.DisplayNameKey;
                                }
                                if (!string.IsNullOrEmpty(the.MainResourceDictionary)) {
                                    oldTheme.MainResourceDictionary = the.MainResourceDictionary;
                                }
                                if (the.XmlDictionaries != null) {
                                    for (int i = 0; i < the.XmlDictionaries.Count; i++) {
                                        oldTheme.XmlDictionaries.Add(the.XmlDictionaries[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return themes.ToArray();
        }
    }
}
