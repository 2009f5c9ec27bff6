using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Services;
using System;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Every factory here builds a fresh Identity from name and controller and hands it to
    /// GetObjectRole; only the party type or role passed along differs. The service overloads for
    /// agent, supervisor and person all resolve the same IAgentService through GetActionsRole, so
    /// the role alone decides which actions the returned service carries.
    /// </summary>
    public static class IdentityService
    {
        #region Agent

        /// <summary>
        /// Get an agent role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The agent name.</param>
        /// <param name="controller">The controller value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetAgent(this IIdentityService service, string name, object controller)
        {
            IIdentity a = new Identity(name, controller);
            // The variable is reassigned with the result of GetObjectRole, so callers receive
            // whatever that call returns, not necessarily the Identity built on the line above.
            a = service.GetObjectRole(a, PartyType.Agent);

            return a;
        }

        /// <summary>
        /// Get an agent role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The agent name.</param>
        /// <param name="controller">The controller value.</param>
        /// <param name="role">The role value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetAgent(this IIdentityService service, string name, object controller, IRole role)
        {
            IIdentity a = new Identity(name, controller);
            // With an explicit role, PartyType.Agent is never applied; the caller's role alone
            // decides what the identity becomes.
            a = service.GetObjectRole(a, role);

            return a;
        }

        #endregion

        #region AgentService

        /// <summary>
        /// Creates a new instance of IAgentService for the given role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="role">An agent role.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetAgentService(this IIdentityService service, IRole role)
        {
            return service.GetActionsRole<IAgentService>(role);
        }

        /// <summary>
        /// Creates a new instance of IAgentService for the given agent.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="agent">An agent object.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetAgentService(this IIdentityService service, IAgent agent)
        {
            if (agent == null)
            {
                throw new ArgumentNullException("agent", "No agent defined");
            }

            // The cast to IRoleable is unchecked: an IAgent that does not also implement IRoleable
            // throws InvalidCastException here, after the null check has passed. A null Role is
            // passed on to GetActionsRole as it is.
            return service.GetActionsRole<IAgentService>(((IRoleable)agent).Role);
        }

        #endregion

        #region Supervisor

        /// <summary>
        /// Get an agent supervisor role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The agent supervisor name.</param>
        /// <param name="controller">The controller value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetSupervisor(this IIdentityService service, string name, object controller)
        {
            IIdentity a = new Identity(name, controller);
            // Supervisors are created with PartyType.GeneralAdmin, not a supervisor-specific party
            // type; changing this changes the rights every default supervisor receives.
            a = service.GetObjectRole(a, PartyType.GeneralAdmin);

            return a;
        }

        /// <summary>
        /// Get an agent supervisor role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The agent supervisor name.</param>
        /// <param name="controller">The controller value.</param>
        /// <param name="role">The role value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetSupervisor(this IIdentityService service, string name, object controller, IRole role)
        {
            IIdentity a = new Identity(name, controller);
            // As with agents, the given role replaces the default GeneralAdmin party type
            // entirely.
            a = service.GetObjectRole(a, role);

            return a;
        }

        #endregion

        #region SupervisorService

        /// <summary>
        /// Creates a new instance of IAgentService for the given supervisor role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="role">A supervisor role.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetSupervisorService(this IIdentityService service, IRole role)
        {
            // This resolves the same IAgentService type as GetAgentService; supervisor behaviour
            // comes only from the role passed in.
            return service.GetActionsRole<IAgentService>(role);
        }

        /// <summary>
        /// Creates a new instance of IAgentService for the given supervisor.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="supervisor">An agent object.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetSupervisorService(this IIdentityService service, IAgent supervisor)
        {
            if (supervisor == null)
            {
                throw new ArgumentNullException("supervisor", "No supervisor defined");
            }

            // The cast to IRoleable is unchecked: a supervisor object that does not implement
            // IRoleable throws InvalidCastException rather than ArgumentNullException.
            return service.GetActionsRole<IAgentService>(((IRoleable)supervisor).Role);
        }


        #endregion

        #region Person

        /// <summary>
        /// Get an person role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The person name.</param>
        /// <param name="controller">The controller value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetPerson(this IIdentityService service, string name, object controller)
        {
            IIdentity a = new Identity(name, controller);
            // Persons get PartyType.Person; the returned value is what GetObjectRole yields, not
            // the Identity created above.
            a = service.GetObjectRole(a, PartyType.Person);

            return a;
        }

        /// <summary>
        /// Get an person role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="name">The person name.</param>
        /// <param name="controller">The controller value.</param>
        /// <param name="role">The role value.</param>
        /// <returns>The role definition.</returns>
        public static IIdentity GetPerson(this IIdentityService service, string name, object controller, IRole role)
        {
            IIdentity a = new Identity(name, controller);
            a = service.GetObjectRole(a, role);

            return a;
        }

        #endregion

        #region PersonService

        /// <summary>
        /// Creates a new instance of IAgentService for the given role.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="role">An agent role.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetPersonService(this IIdentityService service, IRole role)
        {
            // Persons also receive an IAgentService, resolved by role exactly as for agents and
            // supervisors.
            return service.GetActionsRole<IAgentService>(role);
        }

        /// <summary>
        /// Creates a new instance of IAgentService for the given person.
        /// </summary>
        /// <param name="service">The service factory.</param>
        /// <param name="person">An agent object.</param>
        /// <returns>An instance of IAgentService.</returns>
        public static IAgentService GetPersonService(this IIdentityService service, IAgent person)
        {
            if (person == null)
            {
                throw new ArgumentNullException("person", "No person defined");
            }

            // The cast to IRoleable is unchecked: a person object that does not implement
            // IRoleable throws InvalidCastException rather than ArgumentNullException.
            return service.GetActionsRole<IAgentService>(((IRoleable)person).Role);
        }

        #endregion
    }
}
