/*
 * Checks that the LRM support module's login elements put a signature into log-on requests when
 * "license.lrm-enabled" is true, and leave the parameters alone when it is false. Each test builds
 * a container with that option and lets the options singleton read it. It then registers the
 * signature, resolves one element by its type name and runs Execute on a fresh parameter
 * dictionary. The assertions look at the entries the element added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.LRMSupport.Signature;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.LRMSupport.Tests
{
  public class LRMSupportTests
  {
    /// <summary>
    /// Namespace prefix of the login elements; Element appends the type name and the assembly name
    /// to it to get an assembly-qualified name.
    /// </summary>
    const string Login = "Torravan.Desktop.Modules.LRMSupport.Model.Login.";

    // The container as LRMSupportModule leaves it: options read from the configuration, the
    // signature a singleton; the login chains build their elements from it.
    static IUnityContainer CreateContainer(bool lrmEnabled)
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "license.lrm-enabled", lrmEnabled ? "true" : "false" } });
      // Must run before any element is resolved, because the options read the flag from the
      // configuration at this point; the fixture stores the flag as the string "true" or "false".
      LRMSupportOptions.CreateInstance(container.Resolve<IConfigManager>(), container.Resolve<ILogger>());
      container.RegisterType<IIWSignature, IWSignature>(new ContainerControlledLifetimeManager());
      return container;
    }

    static IElementOfCommand Element(IUnityContainer container, string name)
    {
      // With true as the second argument, Type.GetType throws when the name does not resolve, so a
      // missing element fails the test here instead of handing null to Resolve.
      return (IElementOfCommand)container.Resolve(Type.GetType(Login + name + ", Torravan.Desktop.Modules.LRMSupport", true));
    }

    [Fact]
    public void VoiceLogOnRequestCarriesTheSignatureInReasons()
    {
      var container = CreateContainer(true);
      var parameters = new Dictionary<string, object>();

      // The test expects Execute to return false even after it has added the signature.
      Assert.False(Element(container, "TLibUpdateSignature").Execute(parameters, null));

      var reasons = (KeyValueCollection)parameters["Reasons"];
      Assert.True(reasons.ContainsKey("INTERACTION_WORKSPACE"));
    }

    [Fact]
    public void OpenMediaLogOnWithAReasonAlsoGetsTheSignatureInExtensions()
    {
      var container = CreateContainer(true);
      var reason = new KeyValueCollection();
      var parameters = new Dictionary<string, object> { { "Reason", reason } };

      Element(container, "InxUpdateSignature").Execute(parameters, null);

      // The caller's "Reason" collection must stay the same instance, while the signature goes
      // under "Extensions" in a separate "Reasons" collection.
      Assert.Same(reason, parameters["Reason"]);
      var reasons = ((KeyValueCollection)parameters["Extensions"]).GetAsKeyValueCollection("Reasons");
      Assert.True(reasons.ContainsKey("INTERACTION_WORKSPACE"));
    }

    [Fact]
    public void DisabledLrmLeavesTheRequestUnsigned()
    {
      var container = CreateContainer(false);
      var parameters = new Dictionary<string, object>();

      Assert.False(Element(container, "TLibUpdateSignature").Execute(parameters, null));

      // With LRM off, not even an empty "Reasons" entry may be added.
      Assert.Empty(parameters);
    }
  }
}
