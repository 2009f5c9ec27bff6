using System.Collections.Generic;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// Moves interactions into and out of workbins, by script name. Every call returns a bool
    /// result.
    /// </summary>
    public interface IWorkbinOperation
	{
        /// <summary>
        /// Take a interaction from workbin
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="InteractionID"></param>
        /// <returns></returns>
		bool TakeInteractionFromWorkbin(string WorkbinScriptName, string InteractionID);

        /// <summary>
        /// Take a interaction from workbin with correlationData that could be used
        /// to search interactions in the reporting equipment
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="InteractionID"></param>
        /// <param name="correlatorData"></param>
        /// <returns></returns>
        bool TakeInteractionFromWorkbin(string WorkbinScriptName, string InteractionID, string correlatorData);

        /// <summary>
        /// Take a interaction from workbin
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="InteractionID"></param>
        /// <param name="correlatorData"></param>
        /// <param name="actor"></param>
        /// <returns></returns>
        bool TakeInteractionFromWorkbin(string WorkbinScriptName, string InteractionID
            , string correlatorData, out IWorkbin actor);

        /// <summary>
        /// Take a interaction from any workbin
        /// </summary>
        /// <param name="workbinScriptName"></param>
        /// <param name="workbinParameter"></param>
        /// <param name="interaction"></param>
        /// <param name="reason"></param>
        /// <param name="extensions"></param>
        /// <param name="correlatorData"></param>
        /// <returns></returns>
        bool PlaceInteractionToWorkbin(string workbinScriptName, string workbinParameter, IOpenMediaInteraction interaction
            , KeyValueCollection reason, KeyValueCollection extensions, string correlatorData);

        /// <summary>
        /// Place the interaction to workbin
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="Interaction"></param>
        /// <param name="correlatorData"></param>
        /// <returns></returns>
        bool PlaceInteractionToWorkbin(string WorkbinScriptName, IOpenMediaInteraction Interaction, string correlatorData);

        /// <summary>
        /// Place the interaction to workbin
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="Interaction"></param>
        /// <param name="in_reason"></param>
        /// <param name="correlatorData"></param>
        /// <returns></returns>
        bool PlaceInteractionToWorkbin(string WorkbinScriptName, IOpenMediaInteraction Interaction, string in_reason, string correlatorData);

        /// <summary>
        /// Place the interaction in a group workbin
        /// </summary>
        /// <param name="WorkbinScriptName"></param>
        /// <param name="groupID"></param>
        /// <param name="Interaction"></param>
        /// <param name="in_reason"></param>
        /// <param name="correlatorData"></param>
        /// <returns></returns>
        bool PlaceInteractionToGroupWorkbin(string WorkbinScriptName, string groupID, IOpenMediaInteraction Interaction
            , string in_reason, string correlatorData);

        /// <summary>
        /// Lists group ids for a workbin; use them as groupID in PlaceInteractionToGroupWorkbin.
        /// </summary>
        List<string> GetGroupIds(string WorkbinName);
	}
}
