/*
 * Pins down how KeyValueCollection stores, copies, compares and prints entries, and which value
 * types and nulls it rejects. It also covers how KeyValuePrinter filters values, and how key
 * lookups behave in NotOrderedKeyValueCollection, its synchronized wrapper and OrderedHashmapImpl.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Collections.Processor;
using Xunit;

namespace Torravan.Platform.Commons.Collections.Tests
{
  public class KeyValueCollectionTests
  {
    [Fact]
    public void BuiltNestedCopiedAndPrinted()
    {
      var address = new KeyValueCollection();
      address.Add("City", "Oslo");
      var kv = new KeyValueCollection();
      kv.Add("Name", "Ann");
      kv.Add("Age", 42);
      kv.Add("Phone", "111");
      // A second Add under an existing key appends, so Phone holds 111 then 222 and AllKeys lists
      // Phone twice in insertion order.
      kv.Add("Phone", "222");
      kv.Add("Address", address);

      Assert.Equal(new object[] { "111", "222" }, kv.GetValues("Phone"));
      Assert.Equal(new[] { "Name", "Age", "Phone", "Phone", "Address" }, kv.AllKeys);
      Assert.Equal("Oslo", kv.GetAsKeyValueCollection("Address").GetAsString("City"));

      var copy = new KeyValueCollection(kv);
      Assert.True(kv.Equals(copy));
      // Changing the nested collection of the copy leaves the original address unchanged, so the
      // copy is deep. Equals compares contents, since the two collections are expected to differ
      // afterwards.
      copy.GetAsKeyValueCollection("Address").Set("City", "Bergen");
      Assert.Equal("Oslo", address.GetAsString("City"));
      Assert.False(kv.Equals(copy));

      // Setting through the indexer replaces both Phone values with a single one.
      kv["Phone"] = "333";
      Assert.Equal(new object[] { "333" }, kv.GetValues("Phone"));

      var text = kv.ToString();
      Assert.StartsWith("KVList:", text);
      Assert.Contains("'Name' [str] = \"Ann\"", text);
      Assert.Contains("'Age' [int] = 42", text);
      Assert.Contains("'City' [str] = \"Oslo\"", text);
    }

    [Fact]
    public void UnsupportedOrNullValuesAreRejected()
    {
      var kv = new KeyValueCollection();
      Assert.Throws<ArgumentException>(() => kv.Add("When", (object)DateTime.Now));
      Assert.Throws<ArgumentNullException>(() => kv.Add("Name", (string)null));
      // No entry remains, so neither rejected Add stored anything.
      Assert.False(kv.HasKeys());
    }

    [Fact]
    public void FiltersHideAndMaskValuesWhenPrinted()
    {
      var options = new KeyValueCollection();
      // With copy as the default filter, keys without a rule, such as Name, print unchanged; per
      // the expected output, hide-first with 4 turns 12345678 into ****5678.
      options.Add("default-filter-type", "copy");
      var data = new KeyValueCollection();
      data.Add("Password", "hide");
      data.Add("Card", "hide-first,4");
      using (var printer = new KeyValuePrinter(options, data))
      {
        var kv = new KeyValueCollection();
        kv.Add("Password", "secret");
        kv.Add("Card", "12345678");
        kv.Add("Name", "Ann");

        var text = printer.ToString(kv);
        Assert.DoesNotContain("secret", text);
        Assert.Contains("'Password' [output suppressed]", text);
        Assert.Contains("'Card' [str] = \"****5678\"", text);
        Assert.Contains("'Name' [str] = \"Ann\"", text);
      }
    }

    [Fact]
    public void EntryAddedUnderANonStringKeyIsFoundByThatKey()
    {
      IDictionary kv = new KeyValueCollection();
      kv.Add(5, "five");

      Assert.Equal("five", kv[5]);
    }

    [Fact]
    public void KeyDifferingOnlyInCaseHasNoValuesInANotOrderedCollection()
    {
      var kv = new NotOrderedKeyValueCollection();
      kv.Add("Name", "Ann");

      // Lookups here are case-sensitive, and a missing key yields an empty result rather than
      // null.
      Assert.Empty(kv.GetValues("NAME"));
      Assert.Equal(new object[] { "Ann" }, kv.GetValues("Name"));
    }

    [Fact]
    public void SynchronizedNotOrderedCollectionCountsTheValuesOfAKey()
    {
      var kv = new NotOrderedKeyValueCollection();
      kv.Add("Phone", "111");
      kv.Add("Phone", "222");
      var synchronizedKv = NotOrderedKeyValueCollection.Synchronized(kv);

      Assert.Equal(2, synchronizedKv.GetValuesCount("Phone"));
    }

    [Fact]
    public void RemovingAKeyThatDoesNotMatchTheStoredOneKeepsTheEntry()
    {
      var map = new OrderedHashmapImpl();
      map.KeyComparer = StringComparer.Ordinal;
      map.Add("name", "Ann");

      // With the Ordinal comparer NAME does not match name, so nothing is removed and Count stays
      // 1.
      map.Remove("NAME");

      Assert.Equal(1, map.Count);
      Assert.Equal("Ann", map["name"]);
    }
  }
}
