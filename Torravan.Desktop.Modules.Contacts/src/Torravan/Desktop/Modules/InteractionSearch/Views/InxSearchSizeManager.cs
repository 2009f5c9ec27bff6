using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    /// <summary>
    /// Gestion de la taille min du composant suivant les composant affiché
    /// </summary>
    internal class InxSearchSizeManager : SizeManager, IInxSearchSizeManager
    {
        /// <summary>
        /// Unity container
        /// </summary>
        private readonly IUnityContainer container;

        #region properties

        /// <summary>
        /// Taille min de la fenêtre principale (recalc lors du changement de composant)
        /// </summary>
        private IMSize _MinSize;
        /// <summary>
        /// Refresh and mSize_PropertyChanged raise "MinSize" themselves, because RecalcMinSize
        /// changes Width and Height on the existing object and so never passes through this setter.
        /// </summary>
        public IMSize MinSize
        {
            get { return _MinSize; }
            private set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        #endregion

        #region constructor

        public InxSearchSizeManager(IUnityContainer container)
            : base(container)
        {
            this.container = container;
        }
        #endregion

        /// <summary>
        /// Must run before Refresh, AddMinSize or any watched size change, because RecalcMinSize
        /// reads MinSize without a null check. The defaults are kept in fields and later act as the
        /// floor of every recalculation.
        /// </summary>
        public void Init(double defaultMinWidth, double defaultMinHeight)
        {
            MinSize = container.Resolve<IMSize>();

            MinSizeHide = container.Resolve<IMSize>();

            MinSize.Width   = this.defaultMinWidth = defaultMinWidth;
            MinSize.Height  = this.defaultMinHeight = defaultMinHeight;

            // The border starts at zero, so it adds nothing until Width or Height is set
            // elsewhere.
            DeltaMainBorder = container.Resolve<IMSize>();
            DeltaMainBorder.Width   = 0;
            DeltaMainBorder.Height  = 0;
        }

        /// <summary>
        /// Mise a jour des tailles Min-Max des composants lors de l'apparision ou la disparition de composents
        /// </summary>
        public void Refresh(string nameContainer, bool visible)
        {
            // Recherche le composant concerné par ce changement
            foreach (DictionaryEntry itemCont in ListResizeContainer)
            {
                // Keys are compared as strings, so a key that is not a string never matches. For
                // an unknown name nothing changes, but the size is still recalculated and
                // signalled below.
                if (itemCont.Key as string != nameContainer)
                    continue;

                // Tailles correspondant au composant
                IGestPanelSize gestPanelCurrent = itemCont.Value as IGestPanelSize;
                // Names are dictionary keys and so unique; once the matching entry is found, no
                // later entry can match.
                if (gestPanelCurrent == null)
                    break;

                // Mise a jour de la visibilité
                gestPanelCurrent.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                break;
            }
            // Recalcul des tailles Min-Max globales de la fenêtre principale
            RecalcMinSize();

            // Signal de mise a jour avec les nouvelles
            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// Changement d'une tailles Min de composant
        /// </summary>
        private void mSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Recalcul des tailles Min-Max globales de la fenêtre principale
            RecalcMinSize();

            // Signal de mise a jour avec les nouvelles
            OnPropertyChanged("MinSize");
        }

        #region methods

        /// <summary>
        /// Ajoute une tailles min d'un composant
        /// </summary>
        public void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible)
        {
            // Creation d'un nouveau site si celui ci n'esiste pas
            if (!ListResizeContainer.ContainsKey(nameContainer))
            {
                // On crée un assemblage vide de composant (grouper par ligne un voire deux composants)
                IGestPanelSize gestPanelCurrent = container.Resolve<IGestPanelSize>();

                
                // Ajout de l'assemblage a la liste
                ListResizeContainer.Add(nameContainer, gestPanelCurrent);

                // On surveille les changements de min 
                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);
                
                // On ajoute les composant
                gestPanelCurrent.ListMinSize.Add(mSize);
                    
                // Visibilité
                gestPanelCurrent.IsVisible = isVisible;
            }
            else
            {
                // Later sizes for an existing name join the same group, and the visibility of the
                // last call applies to the whole group. Adding the same MSize twice subscribes its
                // handler twice. AddMinSize does not recalculate; that waits for Refresh or a size
                // change.
                IGestPanelSize gestPanelCurrent = ListResizeContainer[nameContainer] as IGestPanelSize;
                
                // On surveille les changements de  Min 
                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);
                gestPanelCurrent.ListMinSize.Add(mSize);

                // Visibilité
                gestPanelCurrent.IsVisible = isVisible;
            }
        }



        /// <summary>
        /// Recalcul des tailles Min du panneau principal pour être a la bonne dimension suivant si les panneaux
        /// secondaires sont visible et leurs tailles annexes sont visibles
        /// </summary>
        protected void RecalcMinSize()
        {
            // Width is the widest visible panel and height is the sum of visible panels, so panels
            // are stacked vertically. Example: visible panels of 300x100 and 250x80 give 300x180.
            double testWidth    = 0;
            double testHeigth   = 0;

            // Recalcul avec les dimensions des composants visible
            foreach (DictionaryEntry item in ListResizeContainer)
            {
                // Taille min du container
                IGestPanelSize gest = item.Value as IGestPanelSize;
                // Entries that are not IGestPanelSize do not count toward the size.
                if (gest == null)
                    continue;

                // Si composants pas affiché ... on ne tiens pas compte de leurs tailles min
                if (gest.IsVisible == Visibility.Collapsed)
                    continue;

                // Recube la taille min du panneau
                Double PanWidth = 0;
                Double PanHeight = 0;
                CalcPanel(gest, out PanWidth, out PanHeight);

                // Cumule dans la globale dans le sens horizontal si il y a une taille d'ecart
                testWidth = ToolSize.GetTheGreatestMinSize(
                    new List<double>
                        {
                            testWidth,
                            PanWidth
                        });
               
                // Cumul pour avoir la globale dans le sens vertical
                testHeigth += PanHeight;
            }
            
            // Ajout des bordures de taille éventuelle du container de la fenêtre principale
            if (DeltaMainBorder != null)
            {
                // The border is only added when both totals are non-zero. With no panel or all
                // panels collapsed, the result falls back to the defaults.
                if (testWidth != 0 && testHeigth != 0)
                {
                    testWidth += DeltaMainBorder.Width;
                    testHeigth += DeltaMainBorder.Height;                    
                }
            }

            // Surcharge avec la taille min par défaut SI elle est plus grande ...
            testWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, testWidth);
            // The default acts as a floor. Example: default width 400 and panels 300 wide plus a
            // 10 border give 400.
            testHeigth= ToolSize.GetTheGreatestMinLong(defaultMinHeight, testHeigth);

            // Mise a jour des min si changement
            if (MinSize.Width != testWidth)
            {
                MinSize.Width = testWidth;
            }
            if (MinSize.Height != testHeigth)
            {
                MinSize.Height= testHeigth;
            }
        }

        #endregion
    }
}
