using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Xunit;

namespace Torravan.Platform.Commons.Collections.Tests
{
  public class BindingFactoryTests
  {
    class Person
    {
      public string Name;
      public string City;
    }

    class PersonResolver : IResolver
    {
      public UnmarshalContext Resolve(string key, KeyValueCollection kvlist)
      {
        var ctx = UnmarshalContext.CreateRootContext();
        ctx.CurrentObject = new Person();
        return ctx;
      }
    }

    class SetField : IAction
    {
      private readonly System.Action<Person, string> _set;
      public SetField(System.Action<Person, string> set) { _set = set; }
      public bool CheckConditions(string key, object val, UnmarshalContext context) { return val is string; }
      public UnmarshalContext PerformAction(string key, object val, UnmarshalContext context)
      {
        _set((Person)context.CurrentObject, (string)val);
        return context;
      }
    }

    class PersonFactory : AbstractBindingFactory
    {
      public PersonFactory() : base(new PersonResolver()) { }
      protected override void FillActions()
      {
        actions.Add("Name", new SetField((p, v) => p.Name = v));
        actions.Add("City", new SetField((p, v) => p.City = v));
      }
      public override KeyValueCollection Marshal(object obj) { return null; }
    }

    [Fact]
    public void UnmarshalBindsNestedListToObject()
    {
      var address = new KeyValueCollection();
      address.Add("City", new UtfValue("Oslo"));
      var kv = new KeyValueCollection();
      kv.Add("Name", "Ann");
      kv.Add("Address", address);

      using (var factory = new PersonFactory())
      {
        var person = (Person)factory.Unmarshal(kv);
        Assert.Equal("Ann", person.Name);
        Assert.Equal("Oslo", person.City);
      }
    }

    [Fact]
    public void UnmarshalGivesNullWhenNoKeyIsHandled()
    {
      var kv = new KeyValueCollection();
      kv.Add("Unknown", 1);
      using (var factory = new PersonFactory())
      {
        Assert.Null(factory.Unmarshal(kv));
      }
    }
  }
}
