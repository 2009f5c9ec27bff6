/*
 * Holds the bindable layout state of a contact view: size descriptors for a left and a right
 * panel, the panel orientation, the right panel's visibility and a border delta. Replacing any of
 * these raises PropertyChanged. Separately, SizeToChanged lets a parent be asked to resize through
 * CallParentToResize. The constructor runs Init, so both panel descriptors exist before any
 * binding reads them.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Contacts.DimSizeWnd
{
    public class ContactSizeManager : INotifyPropertyChanged
    {

        public ContactSizeManager()
        {
            Init();
        }
        /// <summary>
        /// Replaces both panel descriptors with fresh GestPanelSize instances and raises a change
        /// for each. Calling it again therefore resets the panels but leaves DeltaMainBorder,
        /// orientation and visibility as they were.
        /// </summary>
        public void Init()
        {
            PanelContactLeft = new GestPanelSize();
            PanelContactRight = new GestPanelSize();
        }

        #region -------------------------  DeltaMainBorder       ------------------------------------
        /// <summary>
        /// Хранит разницу в размерах между размерами на которые претендует элемен
        /// и размерами которые есть у элемента
        /// Это необходимо для того что бы подогнать результирующуюю высоту на которую претендует главный элемент
        /// к  высоте которая есть
        /// </summary>
        private MSize _DeltaMainBorder = new MSize();
        /// <summary>
        /// Replacing the MSize instance notifies bindings. Changing Width or Height on the current
        /// instance raises nothing from this class.
        /// </summary>
        public MSize DeltaMainBorder
        {
            get { return _DeltaMainBorder; }
            set 
            {
                _DeltaMainBorder = value;
                OnPropertyChanged("DeltaMainBorder");
            }
        }
        #endregion


        #region-------------------------   INotifyPropertyChanged   ---------------------------
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means that a subscriber removed on another
            // thread, between the null check and the call, cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
        #endregion



        public delegate void ForcingResizeParent(object sender, ResizeEventArgs e);
        public event ForcingResizeParent SizeToChanged;

        /// <summary>
        /// Raises SizeToChanged with this manager as sender and passes the caller's arguments on
        /// unchanged; with no subscribers it does nothing. Because it is virtual, a subclass can
        /// intercept the request.
        /// </summary>
        public virtual void CallParentToResize(ResizeEventArgs e)
        {
            ForcingResizeParent h = SizeToChanged;
            if (h != null)
            {
                h(this, e);
            }
        }


        #region -------------------------  PanelContactLeft      ------------------------------------
        private GestPanelSize _PanelContactLeft;
        public GestPanelSize PanelContactLeft
        {
            get { return _PanelContactLeft; }
            set
            { 
                _PanelContactLeft = value; 
                OnPropertyChanged("PanelContactLeft");
            }
        }
        #endregion

        #region -------------------------  PanelContactRight     ------------------------------------
        private GestPanelSize _PanelContactRight;
        public GestPanelSize PanelContactRight
        {
            get { return _PanelContactRight; }
            set
            { 
                _PanelContactRight = value;
                OnPropertyChanged("PanelContactRight");
            }
            
        }
        #endregion

        #region -------------------------  OrientationPanelContact      ------------------------------------
        /// <summary>
        /// Until it is set, this holds Orientation's default value, Horizontal.
        /// </summary>
        private Orientation _OrientationPanelContact;
        public Orientation OrientationPanelContact
        {
            get { return _OrientationPanelContact; }
            set
            {
                _OrientationPanelContact = value;
                OnPropertyChanged("OrientationPanelContact");
            }           
        }
        #endregion


        #region -------------------------  PanelContactRightIsVisibile           ------------------------------------
        /// <summary>
        /// Until it is set, this holds Visibility's default value, Visible, so the right panel
        /// starts out shown.
        /// </summary>
        private Visibility _PanelContactRightIsVisibile;
        public Visibility PanelContactRightIsVisibile
        {
            get { return _PanelContactRightIsVisibile; }
            set
            {
                _PanelContactRightIsVisibile = value;
                OnPropertyChanged("PanelContactRightIsVisibile");
            }
        }
        #endregion
    }
}
