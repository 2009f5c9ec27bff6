/*
 * Collects the string constants used as type names for index entries: configuration object kinds
 * such as persons, queues, routing points, skills and agent groups, plus contact kinds.
 */
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    internal class LuceneObjectTypes
    {
        public const string const_type_agent = "cfgPerson";
        public const string const_type_interactionqueue = "cfgInteractionQueue";
        public const string const_type_queue = "cfgQueue";
        public const string const_type_routingpoint = "cfgRoutingPoint";
        public const string const_type_skill = "cfgSkill";
        public const string const_type_agentgroup = "cfgAgentGroup";
        public const string const_type_customcontact = "customcontact";
        /// <summary>
        /// Differs from const_type_customcontact only by the capital C; an ordinal string
        /// comparison treats the two as distinct values.
        /// </summary>
        public const string const_type_customcontactOld = "customContact";
        public const string const_type_contact = "contact";
    }
}
