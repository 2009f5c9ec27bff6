using System.Linq;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// This interface is used to communicate to eachmodule, which have Menu Item and have Resource inside.
    /// each module can use the IHamburgerOverlyBulletControler to set their resource into the overly
    /// </summary>
    public interface IHamburgerOverlyBulletController
    {

        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Initialize Source from each module.
        /// </summary>
        /// <param name="ModuleID">This variable ModuleID will indentify each module</param>

        void InitializeSourceProvider(string ModuleID, string ToolTipFormat);

        /// <summary>
        /// ClearSourceProvider base on its modle id, this will be clear value for eachmodule
        /// </summary>
        /// <param name="ModuleID"></param>
        void ClearSourceProvider(string ModuleID);

        /// <summary>
        /// This action will be triggered once there is changed on Resource.
        /// </summary>
        /// <param name="ModuleID">This will be triggered from modul using this ID</param>
        /// <param name="Source">This might call in the future for icon changed</param>
        /// <param name="Value">as a number of resource count and so on</param>
        void UpdateResource(string ModuleID, string Source, int Value, string ToolTipFormat);

        /// <summary>
        /// This TotalCounter will return total counter of resource in the overly icon
        /// </summary>
        int TotalCounter { get;}

        string GetTooltip();

        bool IsVisible{ get; }

        
    }
}
