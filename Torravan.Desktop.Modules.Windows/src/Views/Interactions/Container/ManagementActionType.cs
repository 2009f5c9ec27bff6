/*
 * Names the management actions; Unknow comes first and so has value 0.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public enum ManagementActionType
    {
        Unknow,
        HideAllCaseView,
        SelectCaseView,
        ReduceTeamCom

    }
}
