/*
 * Base contract extended by the agent, group, queue, routing point, skill, contact and external
 * entry contracts. It covers display and identity, recent-history fields, category and favorite
 * state, default media, a type and the related agent. It also defines lifecycle calls to refresh
 * media, synchronise the primary media and destroy the entry.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IObjectTC : INotifyPropertyChanged
    {
        string DisplayName { get; set; }

        string Id { get; set; }

        string RecentDateTime { get; set; }

        string RecentMediaStartDate { get; set; }

        string RecentMediaType { get; set; }

        string RecentMediaState { get; set; }

        string RecentMediaDirection { get; set; }

        string RecentMediaStatus { get; set; }

        bool ShowRecentData { get; set; }

        string LevelType { get; set; }

        string LevelDbid { get; set; }
        
        SelectorListString Category { get; set; }

        ListCategory Categories { get; set; }

        eFavoritePerson Favorite { get; set; }

        MediaInfo DefaultMedia { get; set; }

        TypeTC TypeTC { get; }
        
        bool IsMediaTypeAllowed(eMedia mediaType);

        /// <summary>
        /// Can be null: ExternalTC always returns null here.
        /// </summary>
        IAgent Agent { get; }

        void RefreshMediaList();

        IFormattedObject DisplayObject { get; set; }

        string DisplayCategory { get; set; }

        /// <summary>
        /// In ExternalTC this empties the entry's data and releases its display object, so the
        /// entry holds no content afterwards.
        /// </summary>
        void Destroy();

        void SynchronizedPrimaryMedia(MediaInfo mediaInfo);

		string GetPrimaryMedia(eMedia mediaType);

        void SetCategorySelection(string selection, bool isCorporate);
        void MergeCategories(string personalCategory, ListCategory corporateCategories);
    }
}
