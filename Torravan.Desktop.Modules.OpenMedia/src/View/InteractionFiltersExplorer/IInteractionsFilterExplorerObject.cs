/*
 * Declares one node of the interaction filters tree. A node knows both its Parent and its
 * Children, so the tree can be walked in both directions, and three predicates tell whether it is
 * a category, a subcategory or a filter. HasDummyChild is read-only and separate from Children.
 * Each node also keeps its own view state (expansion, selection, last basic search and current
 * sort), along with a snapshot of its interactions and their count.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    public interface IInteractionsFilterExplorerObject
    {
        SortableObservableCollection<IInteractionsFilterExplorerObject> Children { get; set; }

        bool HasDummyChild { get; }

        IInteractionsFilterExplorerObject Parent { get; set; }

        string ParentCategoryName { get; set; }

        bool IsInteractionsFilterCategory();

        bool IsInteractionsFilterSubcategory();

        bool IsInteractionsFilter();

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }

        bool IsSelectable { get; set; }

        string LastBasicSearch { get; set; }

        string LastOrderBy { get;}

        System.ComponentModel.SortDescription CurrentSort { get; set; }

        IInteractionFilterConfigurationObject ConfigurationObject { get; }

        string Name { get; }

        string DisplayName { get; }

        int NbInteractions { get; }

        IInteractionQueueSnapshot InteractionsSnapshot { get; }
    }
}
