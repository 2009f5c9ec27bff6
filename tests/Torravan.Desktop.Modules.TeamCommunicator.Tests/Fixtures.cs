/*
 * Builds an Agent for the Team Communicator tests over the core tests' container, with the core's
 * formatted-agent display format registered and the media controller and presence service mocked.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Presence;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    static class Fixtures
    {
        /// <summary>
        /// An agent of the Team Communicator, over the core tests' container with the core's agent
        /// display format.
        /// </summary>
        public static Agent CreateAgent(string employeeId)
        {
            var container = Core.Tests.Fixtures.CreateContainer(new Dictionary<string, object>());
            Core.Tests.Fixtures.Register<IFormattedCfgAgent>(container, "DisplayFormat.FormattedCfgAgent");
            // Resolving these two interfaces from the container yields bare Moq mocks.
            container.RegisterInstance(new Mock<IMediaController>().Object);
            container.RegisterInstance(new Mock<IPresenceServiceEx>().Object);
            // Only the employee id varies; the tenant "Tenant" is the one the presence tests
            // subscribe under.
            return new Agent(container, "101", null, null, null, null, "Sally", "Brown", "sbrown", "7001", null, employeeId, null, "Tenant", "", new Mock<IAgent>().Object);
        }
    }
}
