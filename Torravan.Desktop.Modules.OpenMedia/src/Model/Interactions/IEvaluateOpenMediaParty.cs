/*
 * Looks up a configuration person record from either a person id string or a database id string.
 */
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    public interface IEvaluateOpenMediaParty
    {
        CfgPerson EvaluteParty(string personId);

        CfgPerson EvalutePartyFromDbid(string dbid);
    }
}
