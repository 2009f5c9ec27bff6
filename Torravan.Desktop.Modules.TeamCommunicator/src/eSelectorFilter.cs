/*
 * Holds the string names of the filters in the Team Communicator show filter, plus ShowAll.
 * DefaultSelectorFilters lists every constant except ShowAll, in the order the combobox displays
 * them.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public static class eSelectorFilter
    {  
        public const string ShowAll = "ShowAll";
        public const string Agent = "Agent";
        public const string AgentGroup = "AgentGroup";
        public const string Skill = "Skill";
        public const string RoutingPoint = "RoutingPoint";
        /// <summary>
        /// ObjectTC.TypeTC renames a type called Queue to "ACDQueue", so this constant differs from
        /// that TypeTC name.
        /// </summary>
        public const string Queue = "Queue";
        public const string InteractionQueue = "InteractionQueue";
        public const string Contact = "Contact";
        public const string CustomContact = "CustomContact";

        /// <summary>
        /// List of string to display in the combobox ShowFilter
        /// </summary>
        public static readonly string[] DefaultSelectorFilters = new string[] 
        {       
            Agent, 
            AgentGroup, 
            Skill, 
            RoutingPoint, 
            Queue, 
            InteractionQueue, 
            Contact, 
            CustomContact
        };        
    }
}
