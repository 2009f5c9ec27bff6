using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Event arguments for DictionaryChanged
    /// </summary>
    public class MultipleElementDynamicCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor of MultipleElementDynamicCollectionEventArgs
        /// </summary>
        /// <param name="list"></param>
        public MultipleElementDynamicCollectionEventArgs(IList<ConfigElement> list)
        {
            // The list is kept by reference, not copied, so a later change by the caller shows in
            // the event.
            List = list;
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <value>The list.</value>
        public IList<ConfigElement> List { get; protected set; }
    }
}
