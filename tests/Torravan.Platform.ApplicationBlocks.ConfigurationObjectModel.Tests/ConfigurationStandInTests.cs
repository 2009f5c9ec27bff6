using System;
using System.Linq;
using System.Net;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Xunit;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Tests
{
  /// <summary>
  /// The configuration service over the configuration stand-in of stubs/ServerStandIn (on a free
  /// port of 127.0.0.1), which serves the persons of its App.config.
  /// </summary>
  public class ConfigurationStandInTests
  {
    [Fact]
    public void ConfServiceReadsThePersonTheConfigurationStandInHolds()
    {
      var server = new ServerStandIn.ConfigurationStandIn(-1);
      server.Open();
      var protocol = new ConfServerProtocol(new Endpoint("desktop", "127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { UserName = "asmith", UserPassword = "" };
      try
      {
        protocol.Open(TimeSpan.FromSeconds(10));

        var person = ConfServiceFactory.CreateConfService(protocol).RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "asmith" });

        Assert.Equal("Ann", person.FirstName);
        Assert.Equal("Smith", person.LastName);
      }
      finally
      {
        try { protocol.Close(TimeSpan.FromSeconds(10)); }
        finally { server.Close(); }
      }
    }

    /// <summary>
    /// As the login's place step reads it: the person's default place from its agent info, then
    /// the place by that DBID and its DNs.
    /// </summary>
    [Fact]
    public void ThePersonsAgentInfoGivesItsPlaceAndThePlaceItsDNs()
    {
      var server = new ServerStandIn.ConfigurationStandIn(-1);
      server.Open();
      var protocol = new ConfServerProtocol(new Endpoint("desktop", "127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { UserName = "jdoe", UserPassword = "" };
      try
      {
        protocol.Open(TimeSpan.FromSeconds(10));
        var service = ConfServiceFactory.CreateConfService(protocol);

        var person = service.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
        var place = service.RetrieveObject<CfgPlace>(new CfgPlaceQuery { Dbid = person.AgentInfo.GetPlaceDBID().Value });

        Assert.Equal("Place_5001", place.Name);
        Assert.Equal("5001", place.DNs.Single().Number);
        Assert.Equal("5001", person.AgentInfo.AgentLogins.Single().AgentLogin.LoginCode);
      }
      finally
      {
        try { protocol.Close(TimeSpan.FromSeconds(10)); }
        finally { server.Close(); }
      }
    }

    /// <summary>
    /// As the desktop's tasks are read at login: the server's version from its schema
    /// information, then the roles of the person, each granting tasks in the section of the
    /// application namespace.
    /// </summary>
    [Fact]
    public void TheServerVersionAndTheRolesOfThePersonGrantItsTasksInTheApplicationNamespace()
    {
      var server = new ServerStandIn.ConfigurationStandIn(-1);
      server.Open();
      var protocol = new ConfServerProtocol(new Endpoint("desktop", "127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { UserName = "asmith", UserPassword = "" };
      try
      {
        protocol.Open(TimeSpan.FromSeconds(10));

        string version = protocol.Context.ServerVersion;
        var query = new CfgFilterBasedQuery(CfgObjectType.CFGRole);
        query["rbac_app_ns"] = "CfgInteractionWorkspace";
        var roles = ConfServiceFactory.CreateConfService(protocol).RetrieveMultipleObjects<CfgRole>(query);

        Assert.False(string.IsNullOrEmpty(version));
        var tasks = (KeyValueCollection)roles.Single().UserProperties["CfgInteractionWorkspace"];
        Assert.Equal("true", ((KeyValueCollection)tasks["InteractionWorkspace.Voice.canUse"])["value"]);
      }
      finally
      {
        try { protocol.Close(TimeSpan.FromSeconds(10)); }
        finally { server.Close(); }
      }
    }
  }
}
