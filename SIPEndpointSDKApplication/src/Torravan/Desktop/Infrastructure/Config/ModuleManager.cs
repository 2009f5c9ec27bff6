/*
 * Builds, on first request, one merged catalogue of modules, tasks and themes from the
 * configuration files in the current working directory, and hands out array copies of it. Every
 * public instance getter calls EnsureModulesDiscovered, which fills the three lists once. Standard
 * *exe.config files are read first, and the first task or theme with a given name wins there. Then
 * *.module-config files are read: each either adds new entries or merges into a task or theme of
 * the same name. Modules from all files are gathered last, keeping the first one seen for each
 * name. The static Themes method repeats only the theme scan and uses no instance state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;

using Torravan.Platform.Commons.Logging;


namespace Torravan.Desktop.Infrastructure.Config
{
    /// <summary>
    /// Implements both module interfaces over one lazily built cache; instances share nothing, so
    /// each one scans the directory again on its first call.
    /// </summary>
    public class ModuleManager : IModuleEnumerator, IModuleManager
    {
        /// <summary>
        /// Null until the first discovery pass; being non-null is the only sign that discovery has
        /// already run.
        /// </summary>
        private IList<ModuleInfo> _modules;

        /// <summary>
        /// Deduplicated by Name in first-seen order; filled only by EnsureModulesDiscovered.
        /// </summary>
        private IList<TaskElement> tasks = new List<TaskElement>();

        private IList<ThemeElement> themes = new List<ThemeElement>();



        /// <summary>
        /// Returns a new array on each call, but the TaskElement objects in it are the ones held
        /// here, so changing one changes later results too.
        /// </summary>
        public TaskElement[] GetTasks()
        {
            EnsureModulesDiscovered();

            return tasks.ToArray();
        }

        public ThemeElement[] GetThemes()
        {
            EnsureModulesDiscovered();

            return themes.ToArray();

        }


        #region IModuleEnumerator Members

        public ModuleInfo[] GetModules()
        {
            EnsureModulesDiscovered();

            return _modules.ToArray();
        }

        /// <summary>
        /// Filters on each call; order follows the discovery order of _modules, which puts exe
        /// config definitions first.
        /// </summary>
        public ModuleInfo[] GetStartupLoadedModules()
        {
            EnsureModulesDiscovered();

            return _modules.Where(moduleInfo => moduleInfo.StartupLoaded).ToArray();
        }

        /// <summary>
        /// Exact, case-sensitive string match; returns null when no module has that name, and names
        /// are unique after discovery.
        /// </summary>
        public ModuleInfo GetModule(string moduleName)
        {
            EnsureModulesDiscovered();

            return _modules.FirstOrDefault(moduleInfo => moduleInfo.ModuleName == moduleName);
        }

        #endregion

        private void EnsureModulesDiscovered()
        {
            // _modules is assigned before any file is read, so if a later step throws, later calls
            // see it as non-null and do not rescan; they keep whatever was gathered so far.
            if (_modules == null)
            {
                _modules = new List<ModuleInfo>();
                // Names already claimed in each category; the first file to define a name owns it,
                // and later files are deduplicated or merged against it.
                HashSet<string> addedModules = new HashSet<string>();
                HashSet<string> addedTaskNames = new HashSet<string>();
                HashSet<string> addedThemes = new HashSet<string>();

                // Load all config files to make up the list of modules
                List<ModulesConfigurationSection> sectionsOfModules = new List<ModulesConfigurationSection>();
                // A relative path, so files are found in the process's current working directory,
                // which need not be the executable's folder; the "*exe.config" pattern also
                // matches *.vshost.exe.config files.
                string sub = ".";

                // enumerate the config files
                foreach (string config in Directory.GetFiles(sub, "*exe.config", SearchOption.TopDirectoryOnly))
                {
                    // Incase user is debugging via the Visual Studio Hosting Process - exclude the Hosting Process config files.
                    // Since Visual Studio Hosting generate 2 debug config file - one for hosting process and one for actual exe process. Only want to enumerate those from the actual exe process
                    if (sectionsOfModules.Count > 0 && config.EndsWith(".vshost.exe.config", StringComparison.InvariantCultureIgnoreCase)) continue;

                    // A failure in one exe config file is logged and the next file is tried. The
                    // .vshost skip above needs a modules section already collected, so a hosting
                    // file listed before any other is still read.
                    try
                    {
                        ExeConfigurationFileMap map = new ExeConfigurationFileMap
                        {
                            ExeConfigFilename = Path.Combine(sub, config)
                        };

                        // ConfigurationUserLevel.None opens just the mapped file, with no per-user
                        // configuration layered on it.
                        var exeConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

                        // A direct cast: a "modules" section of another type throws
                        // InvalidCastException, which lands in the catch below. The tasks and
                        // themes sections use "as" and are just skipped when their type differs.
                        var moduleSection = (ModulesConfigurationSection)exeConfig.GetSection("modules");
                        if (moduleSection != null) sectionsOfModules.Add(moduleSection);

                        var tasksSection = exeConfig.GetSection("tasks") as TasksSection;
                        if (tasksSection != null)
                        {
                            // Across exe config files, a later task with an existing name is
                            // dropped without merging, unlike in the module-config pass below.
                            foreach (TaskElement taskEl in tasksSection.Tasks)
                            {
                                if (!addedTaskNames.Contains(taskEl.Name))
                                {
                                    addedTaskNames.Add(taskEl.Name);
                                    tasks.Add(taskEl);
                                }
                            }
                        }

                        var themesSection = exeConfig.GetSection("themes") as ThemesSection;
                        if (themesSection!=null)
                        {
                            // Themes follow the same rule: the first name wins and later copies
                            // are ignored.
                            foreach (ThemeElement themeEl in themesSection.Themes)
                            {
                                if (!addedThemes.Contains(themeEl.Name))
                                {
                                    addedThemes.Add(themeEl.Name);
                                    themes.Add(themeEl);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Resolves the logger through the static container on each failure, so
                        // ContainerAccessPoint.Container must already be set, or the catch block
                        // itself fails.
                        ILogger generalLogger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ModuleManager");
                        generalLogger.Debug("Exception while EnsureModulesDiscovered. Exception is " + ex.ToString());
                    }
                }

                // enumerate the module-config files
                foreach (string module in Directory.GetFiles(sub, "*.module-config", SearchOption.TopDirectoryOnly))
                {
                    // This loop has no try/catch, so any error opening or reading a module-config
                    // file propagates out of the getter that started discovery.
                    ExeConfigurationFileMap map = new ExeConfigurationFileMap
                    {
                        ExeConfigFilename = Path.Combine(sub, module)
                    };

                    var exeConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

                    var moduleSection = (ModulesConfigurationSection)exeConfig.GetSection("modules");
                    if (moduleSection != null) sectionsOfModules.Add(moduleSection);

                    var tasksSection = exeConfig.GetSection("tasks") as TasksSection;
                    if (tasksSection != null)
                    {
                        foreach (TaskElement te in tasksSection.Tasks)
                        {
                            // A new task name is added as is; a repeated name is merged into the
                            // element already held.
                            if (!addedTaskNames.Contains(te.Name))
                            {
                                addedTaskNames.Add(te.Name);
                                tasks.Add(te);
                            }
                            else
                            {
                                // addedTaskNames and tasks are always filled together, so the
                                // first element with this name is found here.
                                TaskElement tel = tasks.FirstOrDefault(taskEl => taskEl.Name == te.Name);
                                if (tel != null)
                                {
                                    // Both values are split on commas, spaces and tabs with empty
                                    // pieces dropped, and new groups are appended in order without
                                    // repeats, then rejoined with commas. For example, "core,
                                    // audio" plus "audio video" becomes "core,audio,video".
                                    List<string> originalGroups = new List<string>(tel.ClickOnceGroupsToDownload.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    List<string> appendGroups = new List<string>(te.ClickOnceGroupsToDownload.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    foreach (string group in appendGroups)
                                    {
                                        if (!originalGroups.Contains(group))
                                        {
                                            originalGroups.Add(group);
                                        }
                                    }
                                    // Overwrites the value on the element already held in tasks,
                                    // so the merged string is what GetTasks returns.
                                    tel.ClickOnceGroupsToDownload = String.Join(",", originalGroups.ToArray());
                                    // ModulesToLoad is merged the same way as the download groups:
                                    // split, append unseen names, rejoin with commas.
                                    List<string> originalModules = new List<string>(tel.ModulesToLoad.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    List<string> appendModules = new List<string>(te.ModulesToLoad.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                                    foreach (string module2 in appendModules)
                                    {
                                        if (!originalModules.Contains(module2))
                                        {
                                            originalModules.Add(module2);
                                        }
                                    }
                                    tel.ModulesToLoad = String.Join(",", originalModules.ToArray());
                                }
                            }
                        }
                    }
                    var themesSection = exeConfig.GetSection("themes") as ThemesSection;
                    if (themesSection != null)
                    {
                        foreach (ThemeElement the in themesSection.Themes)
                        {
                            if (!addedThemes.Contains(the.Name))
                            {
                                addedThemes.Add(the.Name);
                                themes.Add(the);
                            }
                            else
                            {
                                // A non-empty DisplayNameKey or MainResourceDictionary from the
                                // later file replaces the held value; null or empty leaves it
                                // unchanged.
                                ThemeElement themel = themes.FirstOrDefault(themeEl => themeEl.Name == the.Name);
                                if (themel != null)
                                {
                                    if (the.DisplayNameKey != null && the.DisplayNameKey != "")
                                    {
                                        themel.DisplayNameKey = the.DisplayNameKey;
                                    }
                                    if (the.MainResourceDictionary != null && the.MainResourceDictionary != "")
                                    {
                                        themel.MainResourceDictionary = the.MainResourceDictionary;
                                    }
                                    // Entries are appended without a check for repeats, so a
                                    // dictionary listed in two files appears twice.
                                    if (the.XmlDictionaries != null)
                                    {
                                        for (int i = 0; i < the.XmlDictionaries.Count; i++)
                                        {
                                            themel.XmlDictionaries.Add(the.XmlDictionaries[i]);
                                        }
                                    }
                                    // Extension resource dictionaries are appended the same way,
                                    // also without removing repeats.
                                    if (the.ExtensionResourceDictionaries != null)
                                    {
                                        for (int i2 = 0; i2 < the.ExtensionResourceDictionaries.Count; i2++)
                                        {
                                            themel.ExtensionResourceDictionaries.Add(the.ExtensionResourceDictionaries[i2]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // iterate through the config files
                foreach (var section in sectionsOfModules)
                {
                    // Sections are walked in the order collected, with exe config files before
                    // module-config files, so an exe config's module definition takes precedence.
                    foreach (ModuleConfigurationElement moduleConfiguration in section.Modules)
                    {
                        var moduleDependencies = new List<string>();
                        if (moduleConfiguration.Dependencies.Count > 0)
                        {
                            foreach (ModuleDependencyConfigurationElement moduleDependency in (moduleConfiguration.Dependencies))
                            {
                                moduleDependencies.Add(moduleDependency.ModuleName);
                            }
                        }
                        // Built for every element but kept only when its name is new; a later
                        // duplicate is discarded whole, dependencies included, not merged.
                        ModuleInfo module = new ModuleInfo(moduleConfiguration.AssemblyFile,
                                                           moduleConfiguration.ModuleType,
                                                           moduleConfiguration.ModuleName,
                                                           moduleConfiguration.StartupLoaded,
                                                           moduleDependencies.ToArray());

                        if (!addedModules.Contains(moduleConfiguration.ModuleName))
                        {
                            addedModules.Add(moduleConfiguration.ModuleName);
                            _modules.Add(module);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the theme list from scratch on every call, without touching instance fields. A
        /// repeated name merges DisplayNameKey, MainResourceDictionary and XmlDictionaries, but,
        /// unlike EnsureModulesDiscovered, it does not merge ExtensionResourceDictionaries.
        /// </summary>
        public static ThemeElement[] Themes()
        {
            HashSet<string> addedThemes = new HashSet<string>();
            IList<ThemeElement> themesLoc = new List<ThemeElement>();
            // Load all config files to make up the list of modules
            List<ModulesConfigurationSection> sectionsOfModules = new List<ModulesConfigurationSection>();
            string sub = ".";

            foreach (string config in Directory.GetFiles(sub, "*exe.config", SearchOption.TopDirectoryOnly))
            {
                // Incase user is debugging via the Visual Studio Hosting Process - exclude the Hosting Process config files.
                // Since Visual Studio Hosting generate 2 debug config file - one for hosting process and one for actual exe process. Only want to enumerate those from the actual exe process
                if (sectionsOfModules.Count > 0 && config.EndsWith(".vshost.exe.config", StringComparison.InvariantCultureIgnoreCase)) continue;

                // Exe config errors are written to the console and skipped; errors in the
                // module-config loop below propagate to the caller.
                try
                {
                    ExeConfigurationFileMap map = new ExeConfigurationFileMap
                    {
                        ExeConfigFilename = Path.Combine(sub, config)
                    };

                    var exeConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

                    var themesSection = exeConfig.GetSection("themes") as ThemesSection;
                    if (themesSection != null)
                    {
                        foreach (ThemeElement themeEl in themesSection.Themes)
                        {
                            if (!addedThemes.Contains(themeEl.Name))
                            {
                                addedThemes.Add(themeEl.Name);
                                themesLoc.Add(themeEl);
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    System.Console.WriteLine("Exception Themes {0}", exception);
                }
            }
            // enumerate the module-config files
            foreach (string module in Directory.GetFiles(sub, "*.module-config", SearchOption.TopDirectoryOnly))
            {
                ExeConfigurationFileMap map = new ExeConfigurationFileMap
                {
                    ExeConfigFilename = Path.Combine(sub, module)
                };

                var exeConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

                var themesSection = exeConfig.GetSection("themes") as ThemesSection;
                if (themesSection != null)
                {
                    foreach (ThemeElement the in themesSection.Themes)
                    {
                        if (!addedThemes.Contains(the.Name))
                        {
                            addedThemes.Add(the.Name);
                            themesLoc.Add(the);
                        }
                        else
                        {
                            // The held element is found because addedThemes and themesLoc are
                            // always filled together.
                            ThemeElement themel = themesLoc.FirstOrDefault(themeEl => themeEl.Name == the.Name);
                            if (themel != null)
                            {
                                if (the.DisplayNameKey != null && the.DisplayNameKey != "")
                                {
                                    themel.DisplayNameKey = the.DisplayNameKey;
                                }
                                if (the.MainResourceDictionary != null && the.MainResourceDictionary != "")
                                {
                                    themel.MainResourceDictionary = the.MainResourceDictionary;
                                }
                                if (the.XmlDictionaries != null)
                                {
                                    for (int i = 0; i < the.XmlDictionaries.Count; i++)
                                    {
                                        themel.XmlDictionaries.Add(the.XmlDictionaries[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The array holds the configuration elements themselves, including any changes made to
            // them by merging.
            return themesLoc.ToArray();
        }
    }
}
