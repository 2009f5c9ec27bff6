/*
 * Orders explorer groups and children by display text using an invariant-culture comparison, with
 * empty display names first.
 */
using System;
using System.Collections.Generic;
namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    public class GroupComparer : IComparer<IGroup>
    {
        public int Compare(IGroup x, IGroup y)
        {
            // An empty x sorts before any non-empty y and ties with another empty one; for
            // example, "" against "Bob" gives -1.
            if ("".Equals(x.Display))
            {
                return "".Equals(y.Display) ? 0 : -1;
            }

            return String.Compare(x.Display, y.Display, StringComparison.InvariantCulture);
        }
    }

    public class ChildComparer : IComparer<IChild>
    {
        public int Compare(IChild x, IChild y)
        {
            if ("".Equals(x.Display))
            {
                return "".Equals(y.Display) ? 0 : -1;
            }

            return String.Compare(x.Display, y.Display, StringComparison.InvariantCulture);
        }
    }
}
