/*
 * A named dictionary of workbin items keyed by their ID.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    public class InteractionSubset
    {
        public string Name;
        public Dictionary<string, IItemWorkbins> content;

        public InteractionSubset(string Name)
        {
            this.Name = Name;
            content = new Dictionary<string, IItemWorkbins>();
        }

        public void Add(string ID, IItemWorkbins i)
        {
            // The indexer replaces an item that has the same ID instead of throwing.
            content[ID] = i;
        }

        public IItemWorkbins Get(string ID)
        {
            // An unknown ID throws KeyNotFoundException.
            return content[ID];
        }
    }
}
