using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    /// <summary>
    /// Minimum size tracking for an interaction window, built up from the views inside it.
    /// </summary>
    public interface IInteractionSizeManager : ISizeManager
    {
        /// <summary>
        /// While true, the minimum size is held as it is.
        /// </summary>
        bool LockMinSize { get; set; }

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
        /// Meant to be called when the window closes so the tracked sizes are dropped.
        /// </summary>
        void Release();
    }
}
