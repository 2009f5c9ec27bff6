// Stub of the old Microsoft.Practices.Unity.Configuration section as the SIP application reads it:
//   <unity>
//     <typeAliases><typeAlias alias="singleton" type="Microsoft.Practices.Unity.ContainerControlledLifetimeManager, Microsoft.Practices.Unity" /></typeAliases>
//     <containers><container name="">
//       <types><type type="IFoo, Asm" mapTo="Foo, Asm" name=""><lifetime type="singleton" /></type></types>
//     </container></containers>
//   </unity>
// Configure applies each type mapping to the container (through RegisterType).
using System;
using System.Configuration;
using System.Linq;

namespace Microsoft.Practices.Unity.Configuration
{
  public class UnityConfigurationSection : ConfigurationSection
  {
    [ConfigurationProperty("typeAliases")]
    [ConfigurationCollection(typeof(UnityTypeAlias), AddItemName = "typeAlias")]
    public ElementCollection<UnityTypeAlias> TypeAliases { get { return (ElementCollection<UnityTypeAlias>)this["typeAliases"]; } }

    [ConfigurationProperty("containers")]
    [ConfigurationCollection(typeof(UnityContainerElement), AddItemName = "container")]
    public UnityContainerElementCollection Containers
    {
      get
      {
        var containers = (UnityContainerElementCollection)this["containers"];
        foreach (var c in containers) c.Section = this;
        return containers;
      }
    }

    internal Type GetType(string name)
    {
      if (string.IsNullOrEmpty(name)) return null;
      var alias = TypeAliases.FirstOrDefault(a => a.Alias == name);
      return Type.GetType(alias == null ? name : alias.TypeName, true);
    }
  }

  public class ElementCollection<T> : ConfigurationElementCollection, System.Collections.Generic.IEnumerable<T> where T : ConfigurationElement, new()
  {
    protected override ConfigurationElement CreateNewElement() { return new T(); }
    protected override object GetElementKey(ConfigurationElement element) { return element; }
    public new System.Collections.Generic.IEnumerator<T> GetEnumerator() { return this.OfType<T>().GetEnumerator(); }
  }

  public class UnityContainerElementCollection : ElementCollection<UnityContainerElement>
  {
    /// <summary>The container without a name.</summary>
    public UnityContainerElement Default { get { return this.FirstOrDefault(c => string.IsNullOrEmpty(c.Name)); } }
  }

  public class UnityTypeAlias : ConfigurationElement
  {
    [ConfigurationProperty("alias", IsRequired = true)]
    public string Alias { get { return (string)this["alias"]; } }

    [ConfigurationProperty("type", IsRequired = true)]
    public string TypeName { get { return (string)this["type"]; } }
  }

  /// <summary>
  /// This stub declares only a name and types on a container element, and only type, mapTo, name
  /// and lifetime on a type element. The library's section also reads elements such as instances
  /// and extensions there. With this stub, such elements are unrecognized and fail to load with a
  /// configuration error instead of being applied.
  /// </summary>
  public class UnityContainerElement : ConfigurationElement
  {
    internal UnityConfigurationSection Section;

    [ConfigurationProperty("name")]
    public string Name { get { return (string)this["name"]; } }

    [ConfigurationProperty("types")]
    [ConfigurationCollection(typeof(UnityTypeElement), AddItemName = "type")]
    public ElementCollection<UnityTypeElement> Types { get { return (ElementCollection<UnityTypeElement>)this["types"]; } }

    public void Configure(IUnityContainer container)
    {
      var section = Section;
      foreach (var t in Types)
      {
        var lifetimeType = section.GetType(t.Lifetime.TypeName);
        container.RegisterType(section.GetType(t.TypeName), section.GetType(t.MapTo), string.IsNullOrEmpty(t.Name) ? null : t.Name,
          lifetimeType == null ? null : (LifetimeManager)Activator.CreateInstance(lifetimeType));
      }
    }
  }

  public class UnityTypeElement : ConfigurationElement
  {
    [ConfigurationProperty("type", IsRequired = true)]
    public string TypeName { get { return (string)this["type"]; } }

    [ConfigurationProperty("mapTo")]
    public string MapTo { get { return (string)this["mapTo"]; } }

    [ConfigurationProperty("name")]
    public string Name { get { return (string)this["name"]; } }

    [ConfigurationProperty("lifetime")]
    public UnityLifetimeElement Lifetime { get { return (UnityLifetimeElement)this["lifetime"]; } }
  }

  public class UnityLifetimeElement : ConfigurationElement
  {
    [ConfigurationProperty("type")]
    public string TypeName { get { return (string)this["type"]; } }
  }
}
