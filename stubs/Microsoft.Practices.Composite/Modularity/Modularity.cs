// Stub of the composite framework's modularity (Microsoft.Practices.Composite.Modularity): module
// descriptions, enumerators (static and from the "modules" configuration section) and the loader
// that loads each module's assembly, resolves the module from the container and initializes it
// after the modules it depends on.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.Modularity
{
  public interface IModule
  {
    void Initialize();
  }

  public class ModuleInfo
  {
    public ModuleInfo(string assemblyFile, string moduleType, string moduleName, params string[] dependsOn)
      : this(assemblyFile, moduleType, moduleName, true, dependsOn)
    {
    }

    public ModuleInfo(string assemblyFile, string moduleType, string moduleName, bool startupLoaded, params string[] dependsOn)
    {
      AssemblyFile = assemblyFile;
      ModuleType = moduleType;
      ModuleName = moduleName;
      StartupLoaded = startupLoaded;
      DependsOn = new List<string>(dependsOn ?? new string[0]);
    }

    public string AssemblyFile { get; private set; }
    public string ModuleType { get; private set; }
    public string ModuleName { get; private set; }
    public bool StartupLoaded { get; private set; }
    public IList<string> DependsOn { get; private set; }
  }

  public interface IModuleEnumerator
  {
    ModuleInfo[] GetModules();
    ModuleInfo[] GetStartupLoadedModules();
    ModuleInfo GetModule(string moduleName);
  }

  public interface IModuleLoader
  {
    void Initialize(ModuleInfo[] moduleInfos);
  }

  /// <summary>Modules given in code, named after their type.</summary>
  public class StaticModuleEnumerator : IModuleEnumerator
  {
    readonly List<ModuleInfo> modules = new List<ModuleInfo>();

    public StaticModuleEnumerator AddModule(Type moduleType, params string[] dependsOn)
    {
      modules.Add(new ModuleInfo(moduleType.Assembly.Location, moduleType.AssemblyQualifiedName, moduleType.Name, dependsOn));
      return this;
    }

    public ModuleInfo[] GetModules() { return modules.ToArray(); }
    public ModuleInfo[] GetStartupLoadedModules() { return modules.Where(m => m.StartupLoaded).ToArray(); }
    public ModuleInfo GetModule(string moduleName) { return modules.FirstOrDefault(m => m.ModuleName == moduleName); }
  }

  /// <summary>Initializes each module once; a module's dependencies must be among the given
  /// modules or already initialized.</summary>
  public class ModuleLoader : IModuleLoader
  {
    readonly IUnityContainer container;
    readonly HashSet<string> initialized = new HashSet<string>();

    public ModuleLoader(IUnityContainer container)
    {
      this.container = container;
    }

    public virtual void Initialize(ModuleInfo[] moduleInfos)
    {
      var pending = moduleInfos.Where(m => !initialized.Contains(m.ModuleName)).ToList();
      while (pending.Count > 0)
      {
        var ready = pending.FirstOrDefault(m => m.DependsOn.All(initialized.Contains));
        if (ready == null)
          throw new InvalidOperationException("Module dependencies cannot be met: " + string.Join(", ", pending.Select(m => m.ModuleName)));
        pending.Remove(ready);
        var module = (IModule)container.Resolve(GetModuleType(ready));
        // An exception from a module's Initialize passes out of this stub as it is, and nothing is
        // logged; the library's loader logs the failure and wraps it in a ModuleLoadException.
        module.Initialize();
        initialized.Add(ready.ModuleName);
      }
    }

    protected virtual Type GetModuleType(ModuleInfo moduleInfo)
    {
      var type = Type.GetType(moduleInfo.ModuleType);
      if (type == null && !string.IsNullOrEmpty(moduleInfo.AssemblyFile))
        type = Assembly.LoadFrom(Path.GetFullPath(moduleInfo.AssemblyFile)).GetType(moduleInfo.ModuleType);
      if (type == null) throw new InvalidOperationException("Module type not found: " + moduleInfo.ModuleType);
      return type;
    }
  }

  /// <summary>The "modules" configuration section:
  /// &lt;modules&gt;&lt;module assemblyFile="" moduleType="" moduleName="" startupLoaded="true"&gt;
  /// &lt;dependencies&gt;&lt;dependency moduleName=""/&gt;&lt;/dependencies&gt;&lt;/module&gt;&lt;/modules&gt;</summary>
  public class ModulesConfigurationSection : ConfigurationSection
  {
    [ConfigurationProperty("", IsDefaultCollection = true)]
    public ModuleConfigurationElementCollection Modules { get { return (ModuleConfigurationElementCollection)base[""]; } }
  }

  [ConfigurationCollection(typeof(ModuleConfigurationElement), AddItemName = "module", CollectionType = ConfigurationElementCollectionType.BasicMap)]
  public class ModuleConfigurationElementCollection : ConfigurationElementCollection
  {
    public override ConfigurationElementCollectionType CollectionType { get { return ConfigurationElementCollectionType.BasicMap; } }
    protected override string ElementName { get { return "module"; } }
    protected override ConfigurationElement CreateNewElement() { return new ModuleConfigurationElement(); }
    protected override object GetElementKey(ConfigurationElement element) { return ((ModuleConfigurationElement)element).ModuleName; }
  }

  public class ModuleConfigurationElement : ConfigurationElement
  {
    [ConfigurationProperty("assemblyFile", IsRequired = true)]
    public string AssemblyFile { get { return (string)base["assemblyFile"]; } }

    [ConfigurationProperty("moduleType", IsRequired = true)]
    public string ModuleType { get { return (string)base["moduleType"]; } }

    [ConfigurationProperty("moduleName", IsRequired = true, IsKey = true)]
    public string ModuleName { get { return (string)base["moduleName"]; } }

    [ConfigurationProperty("startupLoaded", DefaultValue = true)]
    public bool StartupLoaded { get { return (bool)base["startupLoaded"]; } }

    [ConfigurationProperty("dependencies")]
    public ModuleDependencyCollection Dependencies { get { return (ModuleDependencyCollection)base["dependencies"]; } }
  }

  [ConfigurationCollection(typeof(ModuleDependencyConfigurationElement), AddItemName = "dependency", CollectionType = ConfigurationElementCollectionType.BasicMap)]
  public class ModuleDependencyCollection : ConfigurationElementCollection
  {
    public override ConfigurationElementCollectionType CollectionType { get { return ConfigurationElementCollectionType.BasicMap; } }
    protected override string ElementName { get { return "dependency"; } }
    protected override ConfigurationElement CreateNewElement() { return new ModuleDependencyConfigurationElement(); }
    protected override object GetElementKey(ConfigurationElement element) { return ((ModuleDependencyConfigurationElement)element).ModuleName; }
  }

  public class ModuleDependencyConfigurationElement : ConfigurationElement
  {
    [ConfigurationProperty("moduleName", IsRequired = true, IsKey = true)]
    public string ModuleName { get { return (string)base["moduleName"]; } }
  }
}
