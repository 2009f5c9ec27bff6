/*
 * Declares contracts for workbin settings, meaning one configured workbin and a collection of
 * them, plus the media kinds a workbin can hold. The configured workbin is IWorkbinInfo; it
 * reports its media, type, validity and user properties, and Validate receives the live workbin.
 * The collection is IWorkbinCfgCollection; it stores workbins by name and can also find one by
 * script name.
 */
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.OpenMedia.Config
{
	public interface IWorkbinInfo
	{
        bool isValid { get; }

        string GetName();
        string ConfigurationOption { get; set; }
        string GetDisplayName();
        string IsDisplayIdInDico();
        void Invalidate();
        void Validate(Torravan.Enterprise.Model.Interaction.IWorkbin online);
        string GetDefaultAgentGroup();
        void SetDefaultAgentGroup(string group);
        int getBinPastDueTimeout();
        string getScriptName();
        string getCfgName();

        Dictionary<string, eMedia> getMedias();
        bool checkMedia(string type);
        bool checkMedia(eMedia type);
        void setMedia(string media);
        void removeMedia(string media);

        WorkbinType getType();

        bool IsIxnServerObject { get; set; }
        string GetDisplayedMedia();

        KeyValueCollection GetUserProperties();
	}

    public interface IWorkbinCfgCollection
    {
        List<CfgPerson> MonitoredAgents { get; set; }
        List<CfgAgentGroup> AgentGroups { get; set; }
        List<CfgPlaceGroup> PlaceGroups { get; set; }

        /// <summary>
        /// The keys are the names given to Add, and SortedList keeps them in ordinal or culture
        /// string order depending on its comparer.
        /// </summary>
        SortedList<string, IWorkbinInfo> GetBins();
        IWorkbinInfo Get(string Name);
        bool tryToGetByScriptName(string ScriptName, out IWorkbinInfo iw);
        void Add(string Name, IWorkbinInfo info);
    }
	/// <summary>
	/// None is the first member and so has the value 0, which is what a default or unset eMedia
	/// holds.
	/// </summary>
	public enum eMedia
	{
		None,
		PhoneCall,
		Email,
		Chat,
		Fax,
		IM,
		Video,
		Workitem

	}
}
