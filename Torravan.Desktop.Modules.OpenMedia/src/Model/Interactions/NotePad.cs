/*
 * Looks up the "NotePadRollBackAction" entry in the given parameters and invokes it when the
 * lookup yields an Action; any other value, or no value, does nothing.
 */
#region + Using Directives +

using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    internal static class NotePad
    {
        public static void NotePadRollBack(IDictionary<string, object> parameters )
        {
            Action rollBackAction = parameters.TryGetValue("NotePadRollBackAction") as Action;
            {
                if( rollBackAction != null )
                {
                    rollBackAction();
                }
            }
        }
    }
}
