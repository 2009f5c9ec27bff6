/*
 * Holds the content of one workbin. bin and binContext are keyed by string. Content can be read
 * whole, by parameter or one page at a time. It is updated whole, for one IWorkbin, from a
 * property collection, or for one interaction with a WorkbinContentOperation. Updated and
 * SelectedWorkbinUpdated notify listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.Config;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// Same signature as EventHandler, but delegate types do not convert to each other, so handlers
    /// must be created as this type.
    /// </summary>
    public delegate void WorkbinsEventHandler(object sender, EventArgs e);

    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }

    public interface IWorkbinObject : INotifyPropertyChanged
	{
		bool isReady
		{
			get; set;
		}
        
		SortOrder order
		{
			get; set;
		}

		IWorkbinInfo cfg
		{
			get; set;
		}

        /// <summary>
        /// SortedList keeps its keys ordered with the default string comparer, which is
        /// culture-sensitive, and its Add throws on a duplicate key.
        /// </summary>
        SortedList<string, IWorkbin> bin
		{
				get;set;
		}

        SortedList<string, ContextWB> binContext
        {
            get; set;
        }

        bool IsDBConnected
		{
			get; set;
		}

		string[] QuickSearchAttributes
		{
			get;set;
		}

		string[] AdvancedSearchAttributes
		{
			get; set;
		}

        DateTime LastUpdateTime
		{
			get; set;
		}

        bool IsPaginationUsed
        {
            get; set;
        }

        IItemWorkbins[] GetContent();

        IItemWorkbins[] GetContent(string param);

        void AddBin(string param, IWorkbin wbin);

        IItemWorkbins[] GetContent(int ItemsPerPage, int PageNumber, string Parameter);

        void CleanUpContent();

        void Update();

        void Update(IWorkbin iwb);

        void Update(string Parameter, KeyValueCollection props);

        void UpdateOne(string Parameter, InteractionProperties i, WorkbinContentOperation op);

        void CleanUpSubsetContent(string groupId);

        void RemoveInteraction(string Parameter, string Id);

        void AddInteraction(string Name, string Parameter, IItemWorkbins inter);

        string[] GetInteractionIdList();

        event WorkbinsEventHandler Updated;

        void NotifyUpdate(string striptName, bool lengthIsChanged, string param);

        IItemWorkbins GetInteraction(string InteractionId);

        /// <summary>
        /// Takes the same interaction id as GetInteraction but returns the enterprise interaction
        /// instead of the workbin item.
        /// </summary>
        IOpenMediaInteraction GetOMInteraction(string InteractionId);

        Dictionary<string, IOpenMediaInteraction> GetOMInteractionList();

        bool IsSelected { get; set; }

        string SelectedParam { get; set; }

        event EventHandler SelectedWorkbinUpdated;

    }
}
