using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    /// <summary>
    /// Minimum size tracking for the main workplace window.
    /// </summary>
    public interface IWorkplaceSizeManager : ISizeManager
    {
        void Init(double defaultMinWidth, double defaultMinHeight);

        /// <summary>
        /// Ajoute ou met à jour la taille d'une vue en cours de gestion
        /// </summary>
        /// <param name="nameContainer"></param>
        /// <param name="mSize"></param>
        void AddMinSize(string nameContainer, MSize mSize, System.Windows.Visibility isVisible);

        /// <summary>
        /// Retire la taille d'une vue en cours de gestion
        /// </summary>
        /// <param name="nameContainer"></param>
        /// <param name="mSize"></param>
        void RemoveMinSize(string nameContainer, MSize mSize);

        /// <summary>
        /// Recalcul si besoin la taille minimum
        /// </summary>
        /// <param name="nameContainer"></param>
        void Refresh(string nameContainer, bool visible);

        /// <summary>
        /// Asks for the minimum size to be worked out again.
        /// </summary>
        void AskRecalcMinSize();
    }
}
