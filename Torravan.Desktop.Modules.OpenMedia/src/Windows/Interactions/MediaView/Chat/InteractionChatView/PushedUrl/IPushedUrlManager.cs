/*
 * Declares the store of URLs pushed in chat, built on ILuceneUser. It loads and saves the list and
 * maps a URL to its title. Search returns nothing and instead fills the caller-supplied
 * autocomplete list with matches for a word.
 */
using Torravan.Desktop.Modules.Core.Utils.Lucene;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.PushedUrl
{
    /// <summary>
    /// Manage the PushedUrlList
    /// </summary>
    public interface IPushedUrlManager : ILuceneUser
    {
        void LoadPushedUrls();

        void SavePushedUrls();

        void Search(string word, IList<object> autoCompleteList);

        string GetTitle(string url);

        void AddPushedUrl(string url, string title);

        void Release();
    }
}
