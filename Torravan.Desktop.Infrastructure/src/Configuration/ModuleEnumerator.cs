using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;


namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Discovers modules defined in the application's configuration file
    /// </summary>
    public class ModuleEnumerator : IModuleEnumerator
    {
        private IList<ModuleInfo> _modules;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleEnumerator"/> class.
        /// </summary>
        public ModuleEnumerator() { } //Necessary to create a constructor with the same visibility modifier. Otherwise the compiler introduces a default constructor.

        /// <summary>
        /// Gets the modules defined in the configuration file.
        /// </summary>
        /// <returns>An array of <see cref="ModuleInfo"/> containing the module's definitions.</returns>
        public ModuleInfo[] GetModules()
        {
            EnsureModulesDiscovered();
            return _modules.ToArray();
        }

        /// <summary>
        /// Ensures the modules discovered.
        /// </summary>
        private void EnsureModulesDiscovered()
        {
            if (_modules == null)
            {
                _modules = new List<ModuleInfo>();
                HashSet<string> moduleNames = new HashSet<string>();

                ModulesConfigurationSection modulesConfigurationSection;

                List<ModulesConfigurationSection> modulesConfigurationSections = new List<ModulesConfigurationSection>();

                // "." is the process working directory, which need not be the application folder.
                string currentDirectory = ".";
                // Every top-level ".config" file is opened, and files without a "modules" section
                // are skipped; these are read before the ".module-config" files.
                foreach (string modulesConfigurationFile in Directory.GetFiles(currentDirectory, "*.config", SearchOption.TopDirectoryOnly))
                {
                    ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                    fileMap.ExeConfigFilename = Path.Combine(currentDirectory, modulesConfigurationFile);
                    System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                    modulesConfigurationSection = (ModulesConfigurationSection)config.GetSection("modules");

                    if (modulesConfigurationSection != null)
                    {
                        modulesConfigurationSections.Add(modulesConfigurationSection);
                    }
                }

                foreach (string modulesConfigurationFile in Directory.GetFiles(currentDirectory, "*.module-config", SearchOption.TopDirectoryOnly))
                {
                    ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                    fileMap.ExeConfigFilename = Path.Combine(currentDirectory, modulesConfigurationFile);
                    System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                    modulesConfigurationSection = (ModulesConfigurationSection)config.GetSection("modules");

                    if (modulesConfigurationSection != null)
                    {
                        modulesConfigurationSections.Add(modulesConfigurationSection);
                    }
                }

                // Within each group, the order of sections follows the order Directory.GetFiles
                // returns the files.
                foreach (ModulesConfigurationSection modulesSection in modulesConfigurationSections)
                {
                    foreach (ModuleConfigurationElement moduleConfigurationElement in modulesSection.Modules)
                    {
                        List<string> dependencies = new List<string>();

                        if (moduleConfigurationElement.Dependencies.Count > 0)
                        {
                            foreach (ModuleDependencyConfigurationElement dependencyConfigurationElement in moduleConfigurationElement.Dependencies)
                            {
                                dependencies.Add(dependencyConfigurationElement.ModuleName);
                            }
                        }

                        var moduleInfo = new ModuleInfo(moduleConfigurationElement.AssemblyFile, moduleConfigurationElement.ModuleType,
                                           moduleConfigurationElement.ModuleName, moduleConfigurationElement.StartupLoaded, dependencies.ToArray());

                        // When a module name repeats, the first definition wins and later ones are
                        // dropped without notice.
                        if (!moduleNames.Contains(moduleConfigurationElement.ModuleName))
                        {
                            moduleNames.Add(moduleConfigurationElement.ModuleName);
                            _modules.Add(moduleInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets startup loaded modules.
        /// </summary>
        /// <returns>An array of startup loaded <see cref="ModuleInfo" /> defined on the configuration file.</returns>
        public ModuleInfo[] GetStartupLoadedModules()
        {
            EnsureModulesDiscovered();
            return _modules.Where(moduleInfo => moduleInfo.StartupLoaded).ToArray();
        }

        /// <summary>
        /// Method to retrieve single module defined in the configuration file.
        /// </summary>
        /// <param name="moduleName">Name of the module to retrieve.</param>
        /// <returns>Returns single module from configuration object or null if one is not found.</returns>
        public ModuleInfo GetModule(string moduleName)
        {
            EnsureModulesDiscovered();
            // Name matching is exact and case-sensitive; null is returned when no module matches.
            return _modules.FirstOrDefault(moduleInfo => moduleInfo.ModuleName == moduleName);
        }
    }
}
