/*
 * Computes the minimum width and height of a contact window from named groups of minimum sizes.
 * Callers register MSize objects under a panel name with AddMinSize, and each name gets one
 * IGestPanelSize from the Unity container, kept in ListResizeContainer. A PropertyChanged from any
 * registered MSize, or a call to Refresh, recomputes MinSize. Visible panels are measured by
 * CalcPanel, their heights are summed, the border delta is added, and the result is combined
 * through ToolSize with the defaults given to Init. Init must run first, because MinSize and
 * DeltaMainBorder are only created there and the recalculations write into MinSize.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.Collections;
using System.Windows;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts.DimSizeWnd
{
    public class InteractionContactSizeManager : IInteractionContactSizeManager, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;

        /// <summary>
        /// Maps each panel name, a string, to its IGestPanelSize. Hashtable enumeration order is
        /// unspecified, which does not change the summed height.
        /// </summary>
        private Hashtable ListResizeContainer = new Hashtable();

        public InteractionContactSizeManager(IUnityContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// Resolves new IMSize instances for MinSize and DeltaMainBorder, so calling it again
        /// discards earlier values. DeltaMainBorder starts at 0 x 0, so no border is added until a
        /// caller sets it. The defaults stored here are what every recalculation passes to ToolSize
        /// together with the computed dimension.
        /// </summary>
        public  void Init(double defaultMinWidth, double defaultMinHeight)
        {
            MinSize =  container.Resolve<IMSize>();
            this.MinSize.Width = this.defaultMinWidth = defaultMinWidth; ;
            this.MinSize.Height = this.defaultMinHeight = defaultMinHeight;

            DeltaMainBorder = container.Resolve<IMSize>();
            this.DeltaMainBorder.Width = 0;
            this.DeltaMainBorder.Height = 0;
        }



        #region ---------------------------  MinSize             ----------------------------------

        private double defaultMinWidth;
        private double defaultMinHeight;

        private IMSize _MinSize;
        /// <summary>
        /// The setter is private. After Init the same instance is kept, and only its Width and
        /// Height change; a MinSize notification is raised by each recalculation that finds a
        /// non-collapsed panel.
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

        #region -------------------------  DeltaMainBorder       ------------------------------------
        /// <summary>
        /// Хранит разницу в размерах между размерами на которые претендует элемен
        /// и размерами которые есть у элемента
        /// Это необходимо для того что бы подогнать результирующуюю высоту на которую претендует главный элемент
        /// к  высоте которая есть
        /// </summary>
        private IMSize _DeltaMainBorder;
        public IMSize DeltaMainBorder
        {
            get { return _DeltaMainBorder; }
            set { _DeltaMainBorder = value; OnPropertyChanged("DeltaMainBorder"); }
        }
        #endregion



        #region-------------------------   INotifyPropertyChanged   ---------------------------

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
        #endregion


        #region-------------------------   Методы   -------------------------------------------------

        /// <summary>
        /// Registers mSize under the panel name and creates that panel's IGestPanelSize on first
        /// use. Every call subscribes to mSize.PropertyChanged and appends mSize, so adding the
        /// same MSize twice under one name lists it twice and subscribes twice. The given
        /// visibility overwrites the panel's previous value each time. No recalculation runs here;
        /// it waits for a change on a registered MSize or for a Refresh.
        /// </summary>
        public void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible)
        {
            IGestPanelSize tmpGestPanelSize;

            if (!ListResizeContainer.ContainsKey(nameContainer))
            {
                tmpGestPanelSize = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(nameContainer, tmpGestPanelSize);

                mSize.PropertyChanged += mSize_PropertyChanged;
                tmpGestPanelSize.ListMinSize.Add(mSize);
                tmpGestPanelSize.IsVisible = isVisible;
            }
            else
            {
                tmpGestPanelSize = ListResizeContainer[nameContainer] as IGestPanelSize;
                mSize.PropertyChanged += mSize_PropertyChanged;
                tmpGestPanelSize.ListMinSize.Add(mSize);
                tmpGestPanelSize.IsVisible = isVisible;
            } 
        }
        

        /// <summary>
        /// Drops the whole panel: its entire ListMinSize is cleared and the name is removed, not
        /// just mSize. Only the handler for mSize itself is unsubscribed, and that happens even
        /// when the name was not registered. MinSize is not recalculated here.
        /// </summary>
        public void RemoveMinSize(string nameContainer, MSize mSize)
        {
            // Если панель была добавлена
            if (ListResizeContainer.ContainsKey(nameContainer))
            {
                IGestPanelSize tmpGestPanelSize = ListResizeContainer[nameContainer] as IGestPanelSize;
                if (tmpGestPanelSize != null)
                {
                    // очищаем список 
                    tmpGestPanelSize.ListMinSize.Clear();
                }
                // удаляем саму панель из списка
                ListResizeContainer.Remove(nameContainer);
            }



            mSize.PropertyChanged -= mSize_PropertyChanged;
            
        }

        /// <summary>
        /// A change to any property of any registered MSize reruns both passes, because one size
        /// change can affect width and height alike.
        /// </summary>
        void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecalcHeightMinSize();
            RecalcWidthMinSize();
        }


        /// <summary>
        /// Sets the named panel's visibility, where true gives Visible and false gives Collapsed,
        /// without recalculating MinSize; an unknown name does nothing. Refresh does the same and
        /// then recalculates.
        /// </summary>
        public void UpdateOnlyListResizeContainer(string nameContainer, bool visible)
        {
            IGestPanelSize tmpGestPanelSize;

            foreach (DictionaryEntry d in ListResizeContainer)
            {
                string key = d.Key as string;

                if (key == nameContainer)
                {
                    tmpGestPanelSize = d.Value as IGestPanelSize;
                    if (tmpGestPanelSize == null)
                    {
                        break;
                    }
                    tmpGestPanelSize.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }

        }

        /// <summary>
        /// Use this instead of UpdateOnlyListResizeContainer when the window minimum must follow
        /// the visibility change at once.
        /// </summary>
        public void Refresh(string nameContainer, bool visible)
        {
            IGestPanelSize tmpGestPanelSize;

            foreach (DictionaryEntry d in ListResizeContainer)
            {
                string key = d.Key as string;

                if (key == nameContainer)
                {
                    tmpGestPanelSize = d.Value as IGestPanelSize;
                    if (tmpGestPanelSize == null)
                    {
                        break;
                    }
                    tmpGestPanelSize.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }

            RecalcHeightMinSize();
            RecalcWidthMinSize();
        }

        

        #endregion

        #region-------------------------   Вспомогательные методы   ------------------------------



        /// <summary>
        /// Sums the heights of all non-collapsed panels and writes only MinSize.Height. The width
        /// is computed along the way but then discarded, because RecalcWidthMinSize writes it. When
        /// every panel is collapsed or none is registered, eliminate stays false and MinSize is
        /// left as it was.
        /// </summary>
        protected void RecalcHeightMinSize()
        {
            double resWidth = 0;
            double resHeight = 0;

            bool eliminate = false;

            foreach (DictionaryEntry d in ListResizeContainer)
            {
                string key = d.Key as string;
                IGestPanelSize tmpGestPanelSize = d.Value as IGestPanelSize;


                // Only Collapsed panels are skipped. A Hidden panel still reaches CalcPanel, which
                // then counts only its EmptySize.
                if (tmpGestPanelSize.IsVisible == Visibility.Collapsed)
                {
                    continue;
                }

                eliminate = true;


                double width = 0;
                double height = 0;

                CalcPanel(tmpGestPanelSize, out width, out height);

                resWidth = ToolSize.GetTheGreatestMinSize(new List<double>() { resWidth, width });
                resHeight += height;
            }

            if (eliminate)
            {
                if (DeltaMainBorder != null)
                {
                    // Добавляем элементы рамки
                    if (resWidth != 0 && resHeight!=0)
                    {
                        // The border is added only when both totals are non-zero, so panels that
                        // measure 0 in either direction get no border. In this height pass the
                        // border width is added once.
                        resWidth += DeltaMainBorder.Width;
                        resHeight += DeltaMainBorder.Height;
                    }

                }

                resWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, resWidth);

                resHeight = ToolSize.GetTheGreatestMinLong(defaultMinHeight, resHeight);




                if (this.MinSize.Height != resHeight)
                {
                    this.MinSize.Height = resHeight;
                }



                // Raised on every pass that finds a non-collapsed panel, even when Height already
                // had the computed value.
                OnPropertyChanged("MinSize");
            }
        }

        /// <summary>
        /// Runs the same pass as RecalcHeightMinSize but writes only MinSize.Width, and its border
        /// term is larger. For example, panels measuring 105 wide with DeltaMainBorder.Width 3 give
        /// 105 + 3*2 + 5 = 116 before the default width is applied.
        /// </summary>
        protected void RecalcWidthMinSize()
        {

            double resWidth = 0;
            double resHeight = 0;

            bool eliminate = false;

            foreach (DictionaryEntry d in ListResizeContainer)
            {
                string key = d.Key as string;
                IGestPanelSize tmpGestPanelSize = d.Value as IGestPanelSize;


                if (tmpGestPanelSize.IsVisible == Visibility.Collapsed)
                {
                    continue;
                }

                eliminate = true;


                double width = 0;
                double height = 0;

                CalcPanel(tmpGestPanelSize, out width, out height);

                resWidth = ToolSize.GetTheGreatestMinSize(new List<double>() { resWidth, width });
                resHeight += height;
            }

            if (eliminate)
            {
                if (DeltaMainBorder != null)
                {
                    // Добавляем элементы рамки
                    // + 5 дополнительный отступ добавоенный разработчкиком
                    if (resWidth != 0 && resHeight!=0)
                    {
                        resWidth += (DeltaMainBorder.Width*2 + 5);
                        resHeight += DeltaMainBorder.Height;
                    }

                }

                resWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, resWidth);

                resHeight = ToolSize.GetTheGreatestMinLong(defaultMinHeight, resHeight);




                if (this.MinSize.Width != resWidth)
                {
                    this.MinSize.Width = resWidth;
                }



                OnPropertyChanged("MinSize");
            }
        }

        /// <summary>
        /// Measures one panel. For a Visible panel that has a list, width and height are the
        /// largest Width and the largest Height among its MSize entries, taken independently, plus
        /// OffsetSizeIsVisible; EmptySize is then always added. Example: entries 100x20 and 80x30,
        /// offset 4x2 and empty size 1x1 give 105 x 33. A null list or a Hidden panel yields only
        /// EmptySize.
        /// </summary>
        protected void CalcPanel(IGestPanelSize gestPanelSize, out double width, out double height)
        {
            width = 0;
            height = 0;

            if (gestPanelSize.ListMinSize != null)
            {
                if (gestPanelSize.IsVisible == Visibility.Visible)
                {
                    foreach (MSize size in gestPanelSize.ListMinSize)
                    {
                        if (width < size.Width)
                        {
                            width = size.Width;
                        }
                        if (height < size.Height)
                        {
                            height = size.Height;
                        }
                    }


                    width = width + gestPanelSize.OffsetSizeIsVisible.Width;
                    height = height + gestPanelSize.OffsetSizeIsVisible.Height;
                }
            }


            width = width + gestPanelSize.EmptySize.Width;
            height = height + gestPanelSize.EmptySize.Height;
        }
        #endregion
    }
}
