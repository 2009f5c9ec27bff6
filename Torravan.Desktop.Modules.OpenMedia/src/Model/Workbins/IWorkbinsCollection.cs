/*
 * Collection of workbins, found by name, script name or display name. Content is requested or
 * fetched either by name or by a script name and a parameter, and subscribers get the Synchronized
 * event.
 */
using System;
using Torravan.Desktop.Modules.OpenMedia.Config;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    public delegate void WorkbinsCollectionEventHandler(object sender, EventArgs e);

    public interface IWorkbinsCollection
	{
        event WorkbinsCollectionEventHandler Synchronized;

        string[] GetValidWorkbinsNames();

        IWorkbinObject GetIWWorkbin(string Name);

        IWorkbinObject GetIWWorkbinByScriptName(string ScriptName);
        
        IWorkbinObject GetIWWorkbinByDisplayName(string displayName);

        void RequestWorkbinContent(string Name);

        void RequestWorkbinContent(string scriptName, string workbinParam);

        void FetchWorkbins(string name);

        /// <summary>
        /// The argument order here is parameter, then script name, which is the reverse of the
        /// two-argument RequestWorkbinContent. Both are strings, so a swapped call still compiles.
        /// </summary>
        void FetchWorkbins(string workbinParam, string scriptName);

        void Initialize();

        void Reset();

        void LoadBin(WorkbinObject wo, string parameter, int tout);
	}
}
