namespace Torravan.Desktop.Infrastructure.Config
{
    using Microsoft.Practices.Composite.Modularity;

    /// <summary>
    /// Handle the registered modules.
    /// </summary>
    public interface IModuleManager
    {
        /// <summary>
        /// Get a Module object by its name.
        /// </summary>
        /// <param name="moduleName">The name of the Module as it is defined in the Config file.</param>
        /// <returns>The instance of ModuleInfo that corresponds to moduleName.</returns>
        ModuleInfo GetModule(string moduleName);

        /// <summary>
        /// Get the array with all modules.
        /// </summary>
        /// <returns>An array with the instances of ModuleInfo.</returns>
        ModuleInfo[] GetModules();

        /// <summary>
        /// Get the array of all modules which have been loaded at startup.
        /// That is, all Startup and OnDemand modules.
        /// </summary>
        /// <returns>An array with the instances of ModuleInfo.</returns>
        ModuleInfo[] GetStartupLoadedModules();

        /// <summary>
        /// Get the array with all Task definitions.
        /// </summary>
        /// <returns>An array with the instances of TaskElement.</returns>
        TaskElement[] GetTasks();

        /// <summary>
        /// Get the array with all Theme definitions.
        /// </summary>
        /// <returns>An array with the instances of Theme.</returns>
        Theming.ThemeElement[] GetThemes();
    }
}
