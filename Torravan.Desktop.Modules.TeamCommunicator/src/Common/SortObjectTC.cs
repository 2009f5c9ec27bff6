/*
 * Comparer that orders ObjectTC items by their runtime type, using a fixed rank table filled once
 * in the constructor.
 */
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.TeamCommunicator.Common
{
    /// <summary>
    ///  Sort add for each object his index of tree view
    /// </summary>
    public class SortObjectTC : IComparer
    {
        private Hashtable hashOrder = new Hashtable();
        public SortObjectTC()
        {
            InitOrder();
        }
        /// <summary>
        /// Arguments that are not ObjectTC count as null, and nulls sort before everything else,
        /// with two nulls equal. Ranks are looked up by the short runtime type name, so both names
        /// must be keys added in InitOrder. For example, Agent (1) against Skill (3) gives -1, and
        /// two Skills give 0.
        /// </summary>
        public int Compare(object x, object y)
        {
            ObjectTC oX = x as ObjectTC;
            ObjectTC oY = y as ObjectTC;
            if (oX == null && oY == null)
                return 0;
            else if (oX == null && oY != null)
                return -1;
            else if (oX != null && oY == null)
                return 1;
            else
            {
                int valueX = (int)hashOrder[oX.GetType().Name.ToString()];
                int valueY = (int)hashOrder[oY.GetType().Name.ToString()];
                if (valueX == valueY)
                    return 0;
                else if (valueX < valueY)
                    return -1;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Lower numbers sort first, so a new ObjectTC type must have its exact class name added
        /// here to be sortable.
        /// </summary>
        private void InitOrder()
        {
            hashOrder.Add("Agent",1);
            hashOrder.Add("AgentGroup",2);
            hashOrder.Add("Skill", 3);
            hashOrder.Add("RoutingPoint", 4);
            hashOrder.Add("InteractionQueue",5);
            hashOrder.Add("ACDQueue", 6);
            hashOrder.Add("Contact", 7);
            hashOrder.Add("CustomContact", 8);
        }
    }
}
