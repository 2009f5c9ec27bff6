/*
 * String constants for the configuration object type names Agent, InteractionQueue, Queue,
 * RoutingPoint, Skill, AgentGroup, CustomContact and Contact. Because they are const, their values
 * are compiled into the code that uses them, so changing one requires that code to be rebuilt.
 */
using System.Collections.Generic;
using System.Windows;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    class ConfigObjectTypes
    {
        public const string const_type_agent = @"Agent";
        public const string const_type_interactionqueue = @"InteractionQueue";
        public const string const_type_queue = @"Queue";
        public const string const_type_routingpoint = @"RoutingPoint";
        public const string const_type_skill = @"Skill";
        public const string const_type_agentgroup = @"AgentGroup";
        public const string const_type_customcontact = @"CustomContact";
        public const string const_type_contact = @"Contact";
    }
}
