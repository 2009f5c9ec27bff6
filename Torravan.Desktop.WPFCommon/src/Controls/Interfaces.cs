using System.Collections.Generic;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Supplies the proposals of an AutoCompleteTextBox.
    /// </summary>
    public interface IAutoCompleteProvider
    {
        /// <summary>
        /// Fills autoCompleteList with the proposals for wordToAutoComplete; isAutoCompleted false
        /// keeps the list closed.
        /// </summary>
        void RequestCompletion(string wordToAutoComplete, IList<object> autoCompleteList, out bool isAutoCompleted);

        /// <summary>
        /// Told the text once a proposal has been taken.
        /// </summary>
        void AutoCompleted(string autoCompletedWord);

        /// <summary>
        /// What the provider's owner hands it to complete against.
        /// </summary>
        object Tag { get; set; }
    }

    /// <summary>
    /// How the content of a SectionItem is sized in its SectionPanel.
    /// </summary>
    public interface ISectionItemProfile
    {
        bool IsFixedSize { get; }
        bool UseExpander { get; }
        bool ResizeInPriority { get; }
    }

    /// <summary>
    /// Item ordered by SortIndex in a sortable region.
    /// </summary>
    public interface ISortableItem
    {
        int SortIndex { get; }
    }

    public interface ISetSortableIndex
    {
        void SetSortIndex(int sortIndex);
    }
}
