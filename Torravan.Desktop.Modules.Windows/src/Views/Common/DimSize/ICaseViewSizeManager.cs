using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    /// <summary>
    /// Keeps the minimum size of the case window from the minimum sizes of the views it contains.
    /// </summary>
    public interface ICaseViewSizeManager : ISizeManager
    {
        /// <summary>
        /// Sets the minimum size used when no view has added one.
        /// </summary>
        void Init(double defaultMinWidth, double defaultMinHeight);

        /// <summary>
        /// Ajoute ou met à jour la taille d'une vue en cours de gestion
        /// </summary>
        /// <param name="nameContainer"></param>
        /// <param name="mSize"></param>
        /// <returns> true si et seulement si la taille minimum est modifiée </returns>
        bool AddMinSize(string nameContainer, MSize mSize, System.Windows.Visibility isVisible);

        /// <summary>
        /// Recalcul si besoin la taille minimum
        /// </summary>
        /// <param name="nameContainer"></param>
        void Refresh(string nameContainer, bool visible);
        /// <summary>
        /// Recomputes from every registered view rather than a single container.
        /// </summary>
        void RefreshAll();
        void Release();

        /// <summary>
        /// Retourne ou défini la fenêtre gérée
        /// </summary>
        object OwnerView { get; set; }

        /// <summary>
        /// Separate minimums for the left and right parts of the case window.
        /// </summary>
        IMSize MinSizeLeft { get; }
        IMSize MinSizeRight { get; }

        double WidthSideButtonItemsControl{ get; set; }
    }
}
