/*
 * Computes the minimum size of the main window and of the toolbar worksheet area from size entries
 * grouped by container, and tells listeners when the main minimum changes. Callers run Init first,
 * then register entries with AddMinSize, extra height elements with AddConstraintHeight and the
 * tab host with SetMainContentControl. A change to a registered entry, a Refresh of a container's
 * visibility, or a Culture or Dictionary change from LanguageContext leads to RecalcMinSize.
 * RecalcMinSize writes MinSize and MinSizeWorkplace silently, publishes only the axes that
 * changed, and raises SizeToChanged when the main minimum moved. Container entries live in the
 * inherited ListResizeContainer, keyed by container name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Controls;

using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Common.DimSize;


namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    /// <summary>
    /// Informations liés aux composants nécessaires pour que le contenu de la toolbar "blue bar" soit affiché idéalement.
    /// Partagé par plusieurs régions, donc par plusieurs composants visuels, donc géré par une classe dédié
    /// </summary>
    public class MainSizeManager : SizeManager, IMainSizeManager
    {
        #region events

        /// <summary>
        /// Signature of SizeToChanged; the args carry the new main minimum and the name and class
        /// of the last worksheet container found.
        /// </summary>
        public delegate void ForcingResizeParent(object sender, ResizeEventArgs e);
        public event ForcingResizeParent SizeToChanged;

        /// <summary>
        /// RecalcMinSize calls this only when the main minimum width or height changed; being
        /// virtual, a subclass can intercept the resize request.
        /// </summary>
        public virtual void CallParentToResize(ResizeEventArgs e)
        {
            if (this.SizeToChanged != null)
                this.SizeToChanged(this, e);
        }
        #endregion

        #region Propriétés

        /// <summary>
        /// Minimum size of the visible containers whose NameObject is "ToolbarWorksheetRegion",
        /// rebuilt by each RecalcMinSize; Init starts it at 0 x 0.
        /// </summary>
        IMSize _MinSizeWorkplace;
        public IMSize MinSizeWorkplace
        {
            get
            {
                return _MinSizeWorkplace;
            }
            protected set
            {
                _MinSizeWorkplace = value;
                OnPropertyChanged("MinSizeWorkplace");
            }
        }

        #endregion


        /// <summary>
        /// Tag that prefixes each trace line written by this class.
        /// </summary>
        private const string Name = "MainSizeManager";

        /// <summary>
        /// Unity container used to resolve every IMSize and IGestPanelSize instance this class
        /// creates.
        /// </summary>
        private readonly IUnityContainer container;

        // Composant qui fixent des min size height ( en + de ceux déclarés par les modules ou par le MainWindow )
        private IList<FrameworkElement> heightElements;

        // élément contenant le tabcontrol principale
        private FrameworkElement mainContentControl;

        #region constructrur / destructeur
        /// <summary>
        /// Stores the container and starts an empty height-element list; the size objects are
        /// resolved later by Init.
        /// </summary>
        public MainSizeManager(IUnityContainer container)
            : base(container)
        {
            this.container = container;

            this.heightElements = new List<FrameworkElement>();
        }
        /// <summary>
        /// Detaches the culture handler that Init attached.
        /// </summary>
        ~MainSizeManager()
        {
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
        }
        #endregion


        /// <summary>
        /// To Use with DeltaTarget.MainWindow ou pour tout élément composite d'au moins DeltaTarget.HeightElement
        /// </summary>
        public void Init(
            double defaultMinWidth,
            double defaultMinHeight)
        {
            // Fresh instances from the container, so a second Init replaces any earlier MinSize
            // and MinSizeHide.
            MinSize = container.Resolve<IMSize>();
            MinSizeHide = container.Resolve<IMSize>();

            // The defaults are kept as floors: RecalcMinSize passes them, with each computed
            // total, to ToolSize.GetTheGreatestMinLong.
            MinSize.Width = this.defaultMinWidth = defaultMinWidth;
            MinSize.Height = this.defaultMinHeight = defaultMinHeight;

            // Mini du workspace, à 0 car il peut être détruit par dysfonctionnement idiot
            MinSizeWorkplace = container.Resolve<IMSize>();

            // Overwritten by the first RecalcMinSize with the worksheet totals.
            MinSizeWorkplace.Width = 0;
            MinSizeWorkplace.Height = 0;

            DeltaMainBorder = container.Resolve<IMSize>();

            // RecalcMinSize adds DeltaMainBorder.Width, here 4, to the total width when both
            // totals are non-zero.
            DeltaMainBorder.Width = 4;
            DeltaMainBorder.Height = 58;

            // From here on a Culture or Dictionary change in LanguageContext runs
            // AskRecalcMinSize; calling Init twice subscribes the handler twice.
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        /// <summary>
        /// While the stored element is visible, its margins are added to both totals on each
        /// RecalcMinSize; passing null stops that.
        /// </summary>
        public void SetMainContentControl(FrameworkElement element)
        {
            mainContentControl = element;
        }

        /// <summary>
        /// Registers an element whose ActualHeight plus top and bottom margins is added to the
        /// height total while it is visible; null and already registered elements are ignored, so
        /// each element counts once.
        /// </summary>
        public void AddConstraintHeight(FrameworkElement element)
        {
            if (element != null && !heightElements.Contains(element))
            {
                heightElements.Add(element);    
            }
        }

        /// <summary>
        /// Sets the visibility of the container stored under nameContainer, then recalculates. A
        /// name not found, or a stored value that is not an IGestPanelSize, changes no visibility,
        /// but the recalculation and both notifications still run.
        /// </summary>
        public void Refresh(string nameContainer, bool visible)
        {
            foreach (DictionaryEntry item in ListResizeContainer)
            {
                if (item.Key as string != nameContainer)
                {
                    continue;
                }
                IGestPanelSize gPanel = item.Value as IGestPanelSize;
                if (gPanel == null)
                {
                    break;
                }
                // Collapsed makes RecalcMinSize skip this container entirely; Visible brings it
                // back into the totals.
                gPanel.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                break;
            }

            RecalcMinSize();

            // Both properties are raised even when RecalcMinSize changed nothing, so bindings
            // re-read them.
            OnPropertyChanged("MinSizeWorkplace");
            OnPropertyChanged("MinSize");

            TraceHelperSize.DebugFormat("[{0}] Refresh -> MinSize:{1}", Name, MinSize);
        }

        /// <summary>
        /// Attached by AddMinSize to each registered MSize: a Width or Height setter call on an
        /// entry recalculates both minima, while SetMinSizeSilent on an entry does not reach this
        /// handler.
        /// </summary>
        private void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecalcMinSize();

            OnPropertyChanged("MinSizeWorkplace");
            OnPropertyChanged("MinSize");

            TraceHelperSize.DebugFormat("[{0}] mSize_PropertyChanged -> MinSize:{1}", Name, MinSize);
        }

        /// <summary>
        /// Takes the current MinSize as the new floor, so the floor passed to
        /// ToolSize.GetTheGreatestMinLong is the minimum in force now instead of the Init defaults.
        /// </summary>
        public void AskRecalcMinSize()
        {
            defaultMinWidth = MinSize.Width;
            defaultMinHeight = MinSize.Height;

            RecalcMinSize();

            OnPropertyChanged("MinSizeWorkplace");
            OnPropertyChanged("MinSize");

            TraceHelperSize.DebugFormat("[{0}] AskRecalcMinSize -> MinSize:{1}", Name, MinSize);
        }

        /// <summary>
        /// Adds mSize to the container named nameContainer, creating that container on first use.
        /// Later calls for the same name append to its list and overwrite its IsVisible and
        /// NameObject, so the last caller decides whether the whole container counts and whether it
        /// is a worksheet. No recalculation runs here; it happens when an entry changes, on Refresh
        /// or on AskRecalcMinSize.
        /// </summary>
        public void AddMinSize(string nameContent, string nameContainer, MSize mSize, Visibility isVisible)
        {
            if (!ListResizeContainer.ContainsKey(nameContainer))
            {
                // cas d'une container de control qui n'exist pas, on le crée et on met la valeur dans la liste
                IGestPanelSize panelSize = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(nameContainer, panelSize);

                // Adding the same MSize twice attaches this handler twice, so each change then
                // recalculates twice.
                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);

                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
                panelSize.NameObject = nameContent;
            }
            else
            {
                IGestPanelSize panelSize = ListResizeContainer[nameContainer] as IGestPanelSize;

                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);

                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
                panelSize.NameObject = nameContent;
            }
        }

        /// <summary>
        /// Same as the overload above, keyed by userControl.Name, and it also records the control's
        /// type name in NameClass, which RecalcMinSize forwards in ResizeEventArgs. Two controls
        /// with the same Name share one container.
        /// </summary>
        public void AddMinSize(string nameContent, System.Windows.Controls.UserControl userControl, MSize mSize, Visibility isVisible)
        {
            if (!ListResizeContainer.ContainsKey(userControl.Name))
            {
                // cas d'une container de control qui n'exist pas, on le crée et on met la valeur dans la liste
                IGestPanelSize panelSize = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(userControl.Name, panelSize);

                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);

                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
                panelSize.NameObject = nameContent;
                panelSize.NameClass = userControl.GetType().Name;
            }
            else
            {
                IGestPanelSize panelSize = ListResizeContainer[userControl.Name] as IGestPanelSize;

                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);

                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
                panelSize.NameObject = nameContent;
                panelSize.NameClass = userControl.GetType().Name;
            }
        }

        /// <summary>
        /// Builds both minima in this order: per-container totals, main content margins, border
        /// width, extra height elements, floors, screen clamp, then silent writes followed by
        /// notification of the changed axes only. Example: two visible containers with local
        /// heights 30 and 200 and one 25-high element with margins 2 and 3 give 30 + 200 + 30 = 260
        /// before the floor and clamp.
        /// </summary>
        protected void RecalcMinSize()
        {
            // Name and class of the worksheet container; when several match, the last one in
            // enumeration order wins, and both stay null if none is visible.
            string valString = null;
            string valClassString = null;

            double valPanelWidth = 0.0;
            double valPanelHeight = 0.0;

            // Totals for the worksheet containers only, written later to MinSizeWorkplace.
            double valWideWidth = 0.0;
            double valWideHeight = 0.0;

            foreach (DictionaryEntry item in ListResizeContainer)
            {
                string nameContainer = item.Key as string;

                IGestPanelSize panelSize = item.Value as IGestPanelSize;

                // Si le panel n'est pas collapsed on ajoute sa valeur
                if (panelSize.IsVisible == Visibility.Collapsed)
                {
                    // Collapsed containers add nothing to either the main or the worksheet totals.
                    continue;
                }

                // 1 La plus petite valeur de chaque panel liés aux Liste de toute les valeur de "SizeBase"
                double valLocalPanelWidth = 0.0;
                double valLocalPanelHeight = 0.0;  // représente le "WorkSheet" de la "ToolbarWorksheet"

                // CalcPanel from the base class yields this container's own width and height.
                CalcPanel(panelSize, out valLocalPanelWidth, out valLocalPanelHeight);

                // 2 Valeur total des (10,3) , l'aditive de la plus grande diag
                valPanelWidth = ToolSize.GetTheGreatestMinSize(new List<double>() { valPanelWidth, valLocalPanelWidth });
                // Heights of visible containers are summed, so 30 and 200 give 230, whereas widths
                // go through ToolSize.GetTheGreatestMinSize with the running value.
                valPanelHeight += valLocalPanelHeight;

                // 3
                string nameContentString = panelSize.NameObject as string;
                // Only a NameObject equal to "ToolbarWorksheetRegion" feeds the workplace totals
                // and the container name sent with SizeToChanged.
                if (nameContentString=="ToolbarWorksheetRegion")
                {
                    valString = nameContainer;
                    valClassString = panelSize.NameClass;

                    valWideWidth = ToolSize.GetTheGreatestMinSize(new List<double>() { valWideWidth, valLocalPanelWidth });
                    valWideHeight += valLocalPanelHeight;
                }
            }

            // Add MainWindow <TabControl> composition
            if (mainContentControl != null && mainContentControl.IsVisible==true )
            {
                // Margins are added only while the main content control is shown; 5 on each side
                // adds 10 to width and 10 to height.
                valPanelWidth += mainContentControl.Margin.Left + mainContentControl.Margin.Right;
                valPanelHeight += mainContentControl.Margin.Top + mainContentControl.Margin.Bottom;
            }

            // 2 Replace Mianwindow margin content
            if (DeltaMainBorder != null && valPanelWidth != 0 && valPanelHeight != 0)
            {
                // The border width is skipped when either total is zero.
                valPanelWidth += DeltaMainBorder.Width;
            }

            // Each visible extra element adds its ActualHeight plus top and bottom margin, e.g. 25
            // + 2 + 3 = 30; hidden ones add nothing.
            foreach (FrameworkElement item in heightElements)
            {
                if (item.IsVisible)
                {
                    valPanelHeight += item.ActualHeight;

                    valPanelHeight += item.Margin.Top;
                    valPanelHeight += item.Margin.Bottom;
                }
            }

            // 3
            valPanelWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, valPanelWidth);
            // The Init defaults, or the values stored by AskRecalcMinSize, act as floors through
            // ToolSize.GetTheGreatestMinLong.
            valPanelHeight = ToolSize.GetTheGreatestMinLong(defaultMinHeight, valPanelHeight);

            // Without a current WPF application there is no main window to locate, so the screen
            // clamp is skipped.
            if (System.Windows.Application.Current != null)
            {
                Window app = System.Windows.Application.Current.MainWindow;
                Screen screen = WindowHelper.GetScreen(app);

                // Dans ce cas ou l'écran n'a pas la taille nécessaire il faut adjust la valeur en plaie page
                if (screen.WorkingArea.Height < valPanelHeight)
                {
                    // A minimum taller than the working area of the main window's screen is cut to
                    // that height, so 1200 becomes 1040 on a 1040-high working area; width is not
                    // clamped.
                    TraceHelperSize.WarnFormat("[{0}] RecalcMinSize Force MinHeigt to {1} instead of {2}", Name, screen.WorkingArea.Height, valPanelHeight);
                    valPanelHeight = screen.WorkingArea.Height;
                }
            }

            // Logs MinSize before it is updated; the trace after the writes shows the new value.
            TraceHelperSize.DebugFormat("[{0}] RecalcMinSize -> MinSize:{1}", Name, MinSize);

            // Forcing resizing if necessary
            bool changedMainWidth = false;
            bool changedMainHeight = false;
            // When LockMinSize is false the values go straight into MinSize without notification;
            // otherwise the base class setters run, each only when its value differs. Either way
            // the change flags are collected for the notifications below.
            if (LockMinSize == false)
            {
                // Update MainWindow min
                MinSize.SetMinSizeSilent(valPanelWidth, valPanelHeight, out changedMainWidth, out changedMainHeight);
            }
            else
            {
                if (GetMinWidth() != valPanelWidth)
                {
                    changedMainWidth = true;
                    SetMinWidth(valPanelWidth);
                }
                if (GetMinHeight() != valPanelHeight)
                {
                    changedMainHeight = true;
                    SetMinHeight(valPanelHeight);
                }
            }

            // Update ToolbarWorksheetRegion min
            bool changedWorkspaceWidth = false;
            bool changedWorkspaceHeight = false;
            // The workplace minimum is written silently whatever LockMinSize holds.
            MinSizeWorkplace.SetMinSizeSilent(valWideWidth, valWideHeight, out changedWorkspaceWidth, out changedWorkspaceHeight);

            // Notifications are raised only after both objects hold their new values, so a
            // listener on either sees the finished pair.
            MinSize.AutoRefresh(changedMainWidth, changedMainHeight);
            MinSizeWorkplace.AutoRefresh(changedWorkspaceWidth, changedWorkspaceHeight);

            TraceHelperSize.DebugFormat("[{0}] RecalcMinSize -> MinSize:{1}", Name, MinSize);

            // Listeners are asked to resize only when the main minimum changed; the args carry
            // GetMinWidth and GetMinHeight rather than the local totals.
            if (changedMainWidth || changedMainHeight)
            {
                CallParentToResize(new ResizeEventArgs()
                {
                    Width = GetMinWidth(),
                    Height = GetMinHeight(),
                    Detail = valString,
                    NameClass=valClassString
                });
            }
        }
        
        /// <summary>
        /// Reacts only to Culture and Dictionary changes of the language context; other property
        /// names are ignored.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                AskRecalcMinSize();
            }
        }

    }

}
