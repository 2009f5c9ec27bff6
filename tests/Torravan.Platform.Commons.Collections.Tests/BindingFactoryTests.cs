/*
 * Exercises unmarshalling of key-value collections into objects through a binding factory.
 * PersonFactory's resolver supplies the root context holding a new Person, and FillActions maps
 * each key to an action. Name and City copy string values onto the current Person, and Friend
 * starts a child context holding a new Person. The tests expect the keys of a nested list that has
 * no action of its own, such as Address, to bind to the object of the enclosing context. They also
 * expect keys that follow such a list to stay with that object.
 */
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
      public Person Friend;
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
      /// <summary>
      /// Only string values qualify; the first test expects the UtfValue stored under City to reach
      /// the Person as the string "Oslo".
      /// </summary>
      public bool CheckConditions(string key, object val, UnmarshalContext context) { return val is string; }
      public UnmarshalContext PerformAction(string key, object val, UnmarshalContext context)
      {
        _set((Person)context.CurrentObject, (string)val);
        return context;
      }
    }

    // Binds the nested list to a new Person in a child context.
    class SetFriend : IAction
    {
      public bool CheckConditions(string key, object val, UnmarshalContext context) { return val is KeyValueCollection; }
      public UnmarshalContext PerformAction(string key, object val, UnmarshalContext context)
      {
        var child = context.CreateChildContext();
        // The new Person is stored on the parent before it becomes the child's current object, so
        // the keys of the Friend list fill it in and the parent already refers to it.
        child.CurrentObject = ((Person)context.CurrentObject).Friend = new Person();
        return child;
      }
    }

    class PersonFactory : AbstractBindingFactory
    {
      public PersonFactory() : base(new PersonResolver()) { }
      protected override void FillActions()
      {
        actions.Add("Name", new SetField((p, v) => p.Name = v));
        actions.Add("City", new SetField((p, v) => p.City = v));
        actions.Add("Friend", new SetFriend());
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
    public void KeysAfterANestedListStayWithTheirOwnObject()
    {
      var address = new KeyValueCollection();
      address.Add("City", "Bergen");
      var friend = new KeyValueCollection();
      friend.Add("Address", address);
      friend.Add("Name", "Bob");
      var kv = new KeyValueCollection();
      kv.Add("Name", "Ann");
      kv.Add("Friend", friend);

      using (var factory = new PersonFactory())
      {
        var person = (Person)factory.Unmarshal(kv);
        Assert.Equal("Ann", person.Name);
        Assert.Equal("Bob", person.Friend.Name);
        Assert.Equal("Bergen", person.Friend.City);
      }
    }

    [Fact]
    public void UnmarshalGivesNullWhenNoKeyIsHandled()
    {
      var kv = new KeyValueCollection();
      kv.Add("Unknown", 1);
      using (var factory = new PersonFactory())
      {
        // The only key has no action, so the result is expected to be null even though the
        // resolver always creates a Person.
        Assert.Null(factory.Unmarshal(kv));
      }
    }
  }
}
