/*
 * Builds the module catalog from configuration files in the current working directory. On first
 * use it reads the modules section of every *.config file, then of every *.module-config file, and
 * turns each module entry into a ModuleInfo with its dependency names. The list is built once and
 * cached, and every public query goes through EnsureModulesDiscovered first. Names are kept
 * first-come, so a module declared twice is taken from the earliest section read.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;

namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Module enumerator for file system based configuration (like standalone).
    /// </summary>
    public class ModuleEnumerator : IModuleEnumerator
    {
        /// <summary>
        /// Null until the first query; afterwards it holds the discovered modules and is never
        /// rebuilt, so files added later are not seen.
        /// </summary>
        private IList<ModuleInfo> _modules;

        #region Public methods

        /// <summary>
        /// Gets the application modules.
        /// </summary>
        public ModuleInfo[] GetModules()
        {
            EnsureModulesDiscovered();
            // ToArray returns a new array, so callers cannot alter the cached list through it.
            return _modules.ToArray();
        }

        /// <summary>
        /// Returns the modules that are marked to StartupLoaded.
        /// </summary>
        public ModuleInfo[] GetStartupLoadedModules()
        {
            EnsureModulesDiscovered();
            return _modules.Where(moduleInfo => moduleInfo.StartupLoaded).ToArray();
        }

        /// <summary>
        /// Gets a module by its name.
        /// </summary>
        public ModuleInfo GetModule(string moduleName)
        {
            EnsureModulesDiscovered();
            // Returns null when no module has that name; the == comparison is ordinal and
            // case-sensitive.
            return _modules.FirstOrDefault(moduleInfo => moduleInfo.ModuleName == moduleName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Populates the <see cref="_modules"/> collection.
        /// </summary>
        private void EnsureModulesDiscovered()
        {
            if (_modules == null)
            {
                _modules = new List<ModuleInfo>();

                HashSet<string> loadedModuleNames = new HashSet<string>();
                List<ModulesConfigurationSection> sections = new List<ModulesConfigurationSection>();

                // Relative path, so it resolves against the process's current directory, which can
                // differ from the executable's folder.
                string dir = ".";

                // *.config files are read before *.module-config files, so on a duplicate name the
                // .config entry wins; order within each group follows Directory.GetFiles, which
                // does not guarantee sorting.
                foreach (string fileName in Directory.GetFiles(dir, "*.config", SearchOption.TopDirectoryOnly))
                {
                    var fileMap = new ExeConfigurationFileMap() { ExeConfigFilename = Path.Combine(dir, fileName) };
                    var config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                    var section = (ModulesConfigurationSection)config.GetSection("modules");
                    // Files without a modules section are skipped.
                    if (section != null)
                    {
                        sections.Add(section);
                    }

                }

                foreach (string fileName in Directory.GetFiles(dir, "*.module-config", SearchOption.TopDirectoryOnly))
                {
                    var fileMap = new ExeConfigurationFileMap() { ExeConfigFilename = Path.Combine(dir, fileName) };
                    var config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                    var section = (ModulesConfigurationSection)config.GetSection("modules");
                    if (section != null)
                    {
                        sections.Add(section);
                    }
                }

                foreach (ModulesConfigurationSection module in sections)
                {
                    foreach (ModuleConfigurationElement moduleConfiguration in module.Modules)
                    {
                        List<string> dependencies = new List<string>();

                        if (moduleConfiguration.Dependencies.Count > 0)
                        {
                            foreach (
                                ModuleDependencyConfigurationElement moduleDependency in moduleConfiguration.Dependencies
                                )
                            {
                                dependencies.Add(moduleDependency.ModuleName);
                            }
                        }

                        // Built before the duplicate check, so a repeated entry is constructed and
                        // then discarded.
                        ModuleInfo moduleInfo = new ModuleInfo(moduleConfiguration.AssemblyFile, moduleConfiguration.ModuleType, moduleConfiguration.ModuleName, moduleConfiguration.StartupLoaded, dependencies.ToArray());

                        // Example: if app.config and extra.module-config both declare Core, only
                        // app.config's Core and its dependencies are kept.
                        if (!loadedModuleNames.Contains(moduleConfiguration.ModuleName))
                        {
                            loadedModuleNames.Add(moduleConfiguration.ModuleName);

                            _modules.Add(moduleInfo);
                        }
                    }
                }

            }
        }
        #endregion
    }
}
