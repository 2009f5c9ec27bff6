/*
 * Hosts the main toolbar window: it builds its view regions, shows and hides a worksheet panel
 * below the toolbar, and keeps the window's height and sizing mode in step with that panel.
 * Commands arrive as GenericViewEvent actions handled by ActionEventHandler, which activates or
 * deactivates views in ToolbarWorksheetRegion and calls ManagementShowHidePanelRight to size the
 * window. Opened-panel heights are kept per view in a table, and the last opened height and the
 * window location are written back through WindowsOptions when the window closes. When the CanDock
 * option is set, the window registers as a shell application bar through SHAppBarMessage, and a
 * WndProc hook drives docking to the top edge, floating and auto-hide sliding from the appBarState
 * record. Create must run after construction to fill the regions and size tracking, Destroy undoes
 * its subscriptions, and OnSourceInitialized loads the saved position before it registers the
 * appbar.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Screen = System.Windows.Forms.Screen;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
	public partial class ToolbarWindow : CustomWindow, IToolbarWindow, IView, IDim, IToolbarWorksheet, INotifyPropertyChanged
	{
	   
		#region ABM
		/// <summary>
		/// Shell application bar message codes, passed as the first argument to SHAppBarMessage
		/// through the AppBarMessage helpers and through RegisterBar and UnregisterBar.
		/// </summary>
		private const int ABM_NEW = 0x00000000;
		private const int ABM_REMOVE = 0x00000001;
		private const int ABM_QUERYPOS = 0x00000002;
		private const int ABM_SETPOS = 0x00000003;
		private const int ABM_GETSTATE = 0x00000004;
		private const int ABM_GETTASKBARPOS = 0x00000005;
		private const int ABM_ACTIVATE = 0x00000006;
		private const int ABM_GETAUTOHIDEBAR = 0x00000007;
		private const int ABM_SETAUTOHIDEBAR = 0x00000008;
		private const int ABM_WINDOWPOSCHANGED = 0x00000009;
		private const int ABM_SETSTATE = 0x0000000A;

		//
		// ABN_STATECHANGE 
		//    wParam - specifies ABS_AUTOHIDE or ABS_ALWAYSONTOP
		//    lParam - 0
		//
		private const int ABN_STATECHANGE = 0x00000000;

		//
		// ABN_POSCHANGED   lParam is a pointer to a RECT containing the bounding
		//                  box of the specified edge.
		//
		private const int ABN_POSCHANGED = 0x00000001;

		//
		// ABN_FULLSCREENAPP
		//    wParam - TRUE if entering full screen mode, FALSE if leaving
		//    lParam - 0
		//
		private const int ABN_FULLSCREENAPP = 0x00000002;

		//
		// ABN_WINDOWARRANGE
		//    wParam - TRUE if hiding
		//    lParam - 0
		//
		private const int ABN_WINDOWARRANGE = 0x00000003;


		// constants
		const int ABE_TOP = 1;
		/// <summary>
		/// Edge values kept in appBarState.state and sent as uEdge; GetAutohideEdge probes exactly
		/// these two values, 1 and 2, when looking for an existing auto-hide bar.
		/// </summary>
		const int ABE_BOTTOM = 2;

		/// <summary>
		/// These two are not docked edges: ABE_FLOAT marks the floating state, and ABE_UNKNOWN in
		/// proposedState means no drag is in progress, so GetState falls back to state.
		/// </summary>
		private const int ABE_UNKNOWN = 4;
		private const int ABE_FLOAT = 5;

		//
		// ABF_ flags
		//
		private const int ABF_ALLOWTOP = 0x00000002;
		/// <summary>
		/// Dock permission bits tested against appBarState.dockFlags by CalcProposedState and
		/// GetEdgeFromPoint; the constructor allows top and float only.
		/// </summary>
		private const int ABF_ALLOWBOTTOM = 0x00000008;
		private const int ABF_ALLOWFLOAT = 0x00000010;
		/// <summary>
		/// Combination of ABF_ALLOWTOP and ABF_ALLOWBOTTOM (0x2 | 0x8 = 0xA); GetEdgeFromPoint
		/// treats flags with neither bit as float-only.
		/// </summary>
		private const int ABF_ALLOWTOPBOTTOM = 0x0000000A;

		/// <summary>
		/// Sequential layout so the struct can be marshalled by reference to SHAppBarMessage; every
		/// sender fills cbSize with Marshal.SizeOf before the call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct APPBARDATA
		{
			public int cbSize;
			public IntPtr hWnd;
			public int uCallbackMessage;
			/// <summary>
			/// uEdge receives one of the edge values; rc is both input and output for position
			/// queries and ABM_SETPOS, which is why the rectangle overload of AppBarMessage copies
			/// it back.
			/// </summary>
			public int uEdge;
			public RECT rc;
			public int lParam;
		}

		/// <summary>
		/// Screen rectangle in Win32 edge layout, used for appbar positions, the saved float
		/// rectangle and the WM_MOVING buffer copied by RtlMoveMemory.
		/// </summary>
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			/// <summary>
			/// Arguments are edges in left, top, right, bottom order, not position and size;
			/// callers pass left + width and top + height for the far edges.
			/// </summary>
			public RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.right = right;
				this.top = top;
				this.bottom = bottom;
			}

			/// <summary>
			/// Width and Height are derived from the edges, so RECT(100, 20, 900, 80) gives Width
			/// 800 and Height 60.
			/// </summary>
			public int Width { get { return right - left; } }
			public int Height { get { return bottom - top; } }

			/// <summary>
			/// Both operators compare all four edges; SlideWindow uses != to skip the animation
			/// when the window already sits on the target rectangle.
			/// </summary>
			public static bool operator !=(RECT o1, RECT o2)
			{
				if (o1.left != o2.left)
					return true;

				if (o1.right != o2.right)
					return true;

				if (o1.top != o2.top)
					return true;

				if (o1.bottom != o2.bottom)
					return true;

				return false;
			}

			public static bool operator ==(RECT o1, RECT o2)
			{
				if (o1.left != o2.left)
					return false;

				if (o1.right != o2.right)
					return false;

				if (o1.top != o2.top)
					return false;

				if (o1.bottom != o2.bottom)
					return false;

				return true;
			}

			/// <summary>
			/// The unboxing cast throws for null or for any non-RECT argument, and the catch turns
			/// that into false.
			/// </summary>
			public override bool Equals(object o)
			{
				try
				{
					RECT r = (RECT)o;
					return (this == r);
				}
				catch
				{
					return false;
				}
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		/// <summary>
		/// Mutable docking record shared by the appbar methods: state is the committed position,
		/// proposedState the edge under the pointer during a drag, floatRect the rectangle to
		/// return to when leaving the dock, dockSizeVertical the docked height before DPI scaling,
		/// and autoHideIsVisible whether an auto-hidden bar is currently slid out.
		/// </summary>
		public class APPBARSTATE
		{
			public int state;
			public int dockSizeVertical;
			public RECT floatRect;
			public int dockFlags;
			public int proposedState;
			public bool autoHideIsVisible;
		}
		#endregion

		#region SHAppBarMessage platform invoke
        /// <summary>
        /// Sends one appbar message to the shell; the struct goes by reference so the shell can
        /// write an adjusted rc back.
        /// </summary>
        [DllImport("SHELL32", CallingConvention = CallingConvention.StdCall)]
		private static extern uint SHAppBarMessage(int dwMessage, ref APPBARDATA pData);
		#endregion

        #region RegisterWindowMessage platform invoke
        /// <summary>
        /// Returns a message id tied to the given string; RegisterBar stores it in uCallBack so
        /// WndProc can recognise the shell's notifications.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern int RegisterWindowMessage(string msg);
        #endregion

        #region Extern for autohide purposes

        /// <summary>
        /// Synchronous key state; the high bit 0x8000 is set while the key is down, which
        /// CalcProposedState uses to detect Ctrl during a drag.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetKeyState(short nVirtKey);

        
        const int VK_RBUTTON = 0x02;
        const int VK_LBUTTON = 0x01;
        const int VK_CONTROL = 0x11;

        const int SPI_GETWORKAREA = 48;
        const int SM_CXVSCROLL = 2;
        const int SM_CYHSCROLL = 3;
        const int SM_CXSCREEN = 0;
        const int SM_CYSCREEN = 1;

        const int SM_CXBORDER = 5;
        const int SM_CYBORDER = 6;
        const int SM_SWAPBUTTON = 23;
        const int SM_CXDOUBLECLK = 36;
        const int SM_CYDOUBLECLK = 37;
 

        //System parameters info.(UINT uiAction, UINT uiParam, PVOID pvParam, UINT fWinIni)
        [DllImport("user32.dll", SetLastError=true)]
        private static extern int SystemParametersInfoA(int uAction, int uParam, ref bool lpvParam, int fuWinIni);
        /// <summary>
        /// Overload used with SPI_GETWORKAREA to read the primary work area into a RECT; the bool
        /// overload above reads the full-window-drag setting for SlideWindow.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
		private static extern int SystemParametersInfoA(int uAction, int uParam, ref RECT lpvParam, int fuWinIni);
		const int SPI_GETDRAGFULLWINDOWS = 38;


        //Point/Rectangle manipulation
        [DllImport("user32.dll", SetLastError = true)]
        static extern int InflateRect(ref RECT rect, int x, int y);
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Copies the RECT that WM_MOVING's lParam points to into a local; the overload below
        /// writes a changed RECT back so Windows uses it for the move.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
		private static extern void RtlMoveMemory(ref RECT Destination, IntPtr Source, int Length);
        [DllImport("Kernel32.dll", SetLastError = true)]
		private static extern void RtlMoveMemory(IntPtr Destination, ref RECT Source, int Length);

        /// <summary>
        /// Returns the cursor position of the last retrieved message, x in the low 16 bits and y in
        /// the high 16 bits.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetMessagePos();

        /// <summary>
        /// Lets OnNcHitTest obtain the default hit-test code before adjusting it.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);


	    /// <summary>
	    /// SetState combines NOSIZE, NOMOVE and NOACTIVATE to change only the z-order, and
	    /// OnWindowPosChanged adds NOZORDER and FRAMECHANGED to move only the position.
	    /// </summary>
	    private const int SWP_NOSIZE     = 0x0001;
	    private const int SWP_NOMOVE     = 0x0002;
	    private const int SWP_NOZORDER   = 0x0004;
	    private const int SWP_NOREDRAW   = 0x0008;
	    private const int SWP_NOACTIVATE = 0x0010;
	    private const int SWP_FRAMECHANGED = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
	    private const int SWP_DRAWFRAME    = 0x0020;


		/// <summary>
		/// Managed mirror of the WINDOWPOS structure that WM_WINDOWPOSCHANGED points to; its field
		/// order must match for Marshal.PtrToStructure in OnWindowPosChanged.
		/// </summary>
		private struct WindowPosition
		{
			public IntPtr Handle;
            public IntPtr HandleInsertAfter;
			public int Left;
			public int Top;
			public int Width;
			public int Height;
			public uint Flags;
		}

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int Width, int Height, int flags);
        /// <summary>
        /// Millisecond tick count that times the slide animation in SlideWindow.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int GetTickCount();

        // Timer platform invoke
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetTimer(IntPtr hWnd, int nIDEvent, int uElapse, int lpTimerFunc);
        /// <summary>
        /// Stops the auto-hide timer that ShowHiddenAppBar starts under the same id.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true)]
        private static extern int KillTimer(IntPtr hwnd, int nIDEvent);

		/// <summary>
		/// Physical button state read in OnNcHitTest; the high bit means the button is down right
		/// now.
		/// </summary>
		[DllImport("user32.dll", SetLastError=true)]
		private static extern short GetAsyncKeyState(int vKey);

		/// <summary>
		/// Window messages dispatched in WndProc; WA_INACTIVE is the low word of WM_ACTIVATE's
		/// wParam when the window loses activation.
		/// </summary>
		private const int WM_ACTIVATE = 0x0006;
		private const int WA_INACTIVE = 0;
        private const int WM_WINDOWPOSCHANGED = 0x0047;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_TIMER = 0x0113;
		private const int WM_ENTERSIZEMOVE = 0x0231;
		private const int WM_EXITSIZEMOVE = 0x0232;
		private const int WM_SIZING = 0x0214;
		private const int WM_MOVING = 0x0216;

		private const int ABS_AUTOHIDE = 0x01; 
		private const int ABS_ALWAYSONTOP = 0x02; 

		/// <summary>
		/// Milliseconds used both as the auto-hide polling period for SetTimer and as the length of
		/// the slide in SlideWindow; the id pairs SetTimer with KillTimer.
		/// </summary>
		const int AUTOHIDETIMERINTERVAL = 400;
		const int AUTOHIDETIMERID = 1;

		/// <summary>
		/// Special z-order handles converted to IntPtr for SetWindowPos's insert-after argument;
		/// SetState picks TOPMOST or NOTOPMOST.
		/// </summary>
		private const int HWND_TOP = 0;
		private const int HWND_BOTTOM = 1;
		private const int HWND_TOPMOST = -1;
		private const int HWND_NOTOPMOST = -2;

		// hit-test return values
		private const int HTCLIENT  = 1;
		private const int HTCAPTION = 2;
		private const int HTRIGHT   = 11;
		private const int HTTOP     = 12;
		private const int HTBOTTOM  = 15;
		private const int HTBORDER  = 18;
		private const int HTBOTTOMRIGHT = 17;
		private const int HTLEFT    = 10;

		/// <summary>
		/// The range 10 to 17 spans the resize-border hit codes, which OnNcHitTest reports as
		/// HTBORDER while docked so the bar cannot be resized by its edges.
		/// </summary>
		const int HTSIZEFIRST = HTLEFT;
		const int HTSIZELAST = HTBOTTOMRIGHT;

		#endregion

		/// <summary>
		/// Created in the constructor as floating with top and float allowed, then read and written
		/// by SetState, the drag handlers and the auto-hide code.
		/// </summary>
		private APPBARSTATE appBarState;
		/// <summary>
		/// True between ABM_NEW and ABM_REMOVE; keeps RegisterBar and UnregisterBar from
		/// registering or removing twice.
		/// </summary>
		private bool fBarRegistered;
		/// <summary>
		/// Set on WM_ENTERSIZEMOVE and cleared on WM_EXITSIZEMOVE; UnregisterBar proceeds only
		/// while this is true or the window is hidden.
		/// </summary>
		private bool moving;
        /// <summary>
        /// Callback message id handed to the shell in ABM_NEW; WndProc compares incoming messages
        /// against it to catch appbar notifications.
        /// </summary>
        private int uCallBack;
        /// <summary>
        /// Set by a non-client left button press and cleared at the end of a move;
        /// Window_LocationChanged unregisters the appbar only while it is set.
        /// </summary>
        private bool nclbd;
        /// <summary>
        /// Becomes true at the end of LoadWindowState, so visibility changes before the saved state
        /// is known neither register nor remove the appbar.
        /// </summary>
        private bool loadStateDone = false;
        /// <summary>
        /// From ToolbarWindowForceAutoHide; when true, SetState skips the auto-hide registration
        /// request and its failure message.
        /// </summary>
        private bool forceAutoHide = false;

		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IViewManager viewManager;
		private readonly IEventAggregator eventAggregator;
        private readonly IKeyboardManager keyboardManager;
        private IFormattedDisplayWindow formattedDisplayWindow;
        private readonly ITraceHelperSize traceHelperSize;

        private double optimalWidth;
        private bool canSizeToContent = true;
        /// <summary>
        /// Shared fallback height of the opened worksheet panel, seeded from options, refreshed
        /// while the panel is visible and saved on close.
        /// </summary>
        private double heightWithWorksheetOpened = 500;
        /// <summary>
        /// Per-view opened heights keyed by view name with double values; only written while quick
        /// access is disabled.
        /// </summary>
        private System.Collections.Hashtable HeightWithWorksheetOpened = new System.Collections.Hashtable();
        /// <summary>
        /// Height to restore when leaving the interaction container view; applied only when
        /// heightAdjusted says it was captured.
        /// </summary>
        private double oldSize = 500;
        /// <summary>
        /// Name of the view last activated in ToolbarWorksheetRegion; cleared on any deactivation.
        /// </summary>
        private string visibleToolbarWorksheetContentViewName = "";
        /// <summary>
        /// Last regular worksheet, reopened when the interaction container view is closed.
        /// </summary>
        private string lastStaticContent = "";
        /// <summary>
        /// Set while ManagementShowHidePanelRight changes Height in two steps, so Shell_SizeChanged
        /// does not record those interim heights.
        /// </summary>
        private bool sizeToContentNoHeightChangeTrick = false;
        /// <summary>
        /// True while the panel is closed, when GetHeightWithWorksheetOpened looks up stored
        /// heights; false while open, when it returns ActualHeight and Shell_SizeChanged records
        /// per-view heights.
        /// </summary>
        private bool LoadHeightWithWorksheetOpened = true;
        /// <summary>
        /// False only between MaximizeWindow and the next OnStateChanged, so OnMinMaxSizeChanged
        /// does not repeat the adjustment MaximizeWindow already made.
        /// </summary>
        private bool externalMaximize = true;
        //_mouseDragPosition, _isWaitingMove are misnamed
        //in fact they tell us that toolbar is maximized and mouse button has been pressed
        //but mouse has not yet been moved -- _mouseDragPosition contains last position of the click
        //
        private bool _isWaitingMove;
        private System.Drawing.Point _mouseDragPosition;
        /// <summary>
        /// Set when a deactivation released SizeToContent while maximized; the next
        /// ActivedThisPanel restores oldSizeToContent and clears it, and ArrangeOverride stops
        /// forcing the full work area while it is set.
        /// </summary>
        private bool interactionDeactivated = false;
        private SizeToContent oldSizeToContent = SizeToContent.Manual;
        /// <summary>
        /// Records that oldSize holds a height captured before switching to SizeToContent.Height.
        /// </summary>
        private bool heightAdjusted = false;

        /// <summary>
        /// Maps view names to the view objects last activated in ToolbarWorksheetRegion;
        /// deactivation sets an entry to null instead of removing it.
        /// </summary>
        private IDictionary<string, object> toolbarWorksheetContentControlViews;

		#region INotifyPropertyChanged Implementation
		/// <summary>
		/// Raised when a property on this object has a new value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises this object's PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The property that has a new value.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		/// <summary>
		/// Loaded from task options in LoadWindowState; when false, most appbar handling in WndProc
		/// is skipped and maximize replaces docking.
		/// </summary>
		public bool CanDock { get; set; }

		public bool CanAutoHide { get; set; }

		#region height with worksheet opened

		/// <summary>
		/// Does nothing when quick access is enabled, so in that mode lookups always fall back to
		/// the shared default height; an existing name is overwritten, a new one added.
		/// </summary>
		private void SetHeightWithWorksheetOpened(string nameView, double valHeight)
		{
			if (!CoreOptions.Default.InteractionBarEnableQuickAccess)
			{
				if (HeightWithWorksheetOpened.ContainsKey(nameView))
				{
					HeightWithWorksheetOpened[nameView] = valHeight;
				}
				else
				{
					HeightWithWorksheetOpened.Add(nameView, valHeight);
				}
			}
		}

		/// <summary>
		/// While the panel is closed, returns the stored height for the view or the shared default;
		/// while it is open, returns the current ActualHeight.
		/// </summary>
		private double GetHeightWithWorksheetOpened(string nameView)
		{
			if (LoadHeightWithWorksheetOpened)
			{
				if (HeightWithWorksheetOpened.ContainsKey(nameView))
				{
					return (double)HeightWithWorksheetOpened[nameView];
				}
				else
				{
					// The shared default is clamped to the work area and the field itself is
					// lowered, so a saved 1200 on a 1040-high work area becomes 1040 from then on.
					Rect rcWorkArea = WindowHelper.GetRealWorkingArea(this);
				    if (heightWithWorksheetOpened > rcWorkArea.Height)
				        heightWithWorksheetOpened = rcWorkArea.Height;
					return heightWithWorksheetOpened;
				}
			}
			else
				return ActualHeight;
		}
		#endregion

		/// <summary>
		/// Dependencies are injected; InitializeComponent runs before the command bindings and
		/// before any named XAML element is touched.
		/// </summary>
		public ToolbarWindow(IUnityContainer container, ILogger log, IViewManager viewManager, IToolbarViewModel toolbarViewModel, IEventAggregator eventAggregator, IFormattedDisplayWindow formattedDisplayWindow, IKeyboardManager keyboardManager, ITraceHelperSize traceHelperSize)                       
		{
			this.container = container;
			this.viewManager = viewManager;
			this.log = log.CreateChildLogger("ToolbarWindow");
			this.log.Debug("ToolbarWindow()");

			// Model is the DataContext, so XAML bindings see the view model from this point on.
			Model = toolbarViewModel;

            this.formattedDisplayWindow = formattedDisplayWindow;
            this.eventAggregator = eventAggregator;
            this.keyboardManager = keyboardManager;
            this.traceHelperSize = traceHelperSize;
            toolbarWorksheetContentControlViews = new Dictionary<string, object>();

            AllowsTransparency = false;

            InitializeComponent();

            // Binds the configured shortcut to OpenHamburgerCommand on this window; the CanExecute
            // handler disables it when no shortcut is configured or the window is hidden.
            this.InputBindings.Add(new InputBinding(OpenHamburgerCommand, WindowsOptions.Default.ShortcutOpenHamburger));
            var openHamburgerCommand = new CommandBinding(OpenHamburgerCommand);
            openHamburgerCommand.Executed += ExecutedOpenHamburgerCommand;
            openHamburgerCommand.CanExecute += CanExecutedOpenHamburgerCommand;
            this.CommandBindings.Add(openHamburgerCommand);


            optimalWidth = this.Width;

            heightWithWorksheetOpened = WindowsOptions.Default.ToolbarHeightWithWorksheetOpened;

            // The negated comparison also replaces NaN, not only zero and negative values, with
            // the 500 default.
            if (!(heightWithWorksheetOpened > 0))
            {
                heightWithWorksheetOpened = 500;
            }


            // Disable snap in and snap out only when we set a MSO in the MainOption.cfg
            if (!WindowsOptions.Default.DockableToolbarWindow)
            {
				SnapMe.SetSnapDistance(this, new Thickness(-1));
            }

			// Starts floating with top and float docking allowed and no drag in progress;
			// LoadWindowState later sets the real state from the docked flag.
			appBarState = new APPBARSTATE();
			appBarState.state = ABE_FLOAT;
			appBarState.dockFlags = ABF_ALLOWTOP | ABF_ALLOWFLOAT;
			appBarState.proposedState = ABE_UNKNOWN;
			appBarState.autoHideIsVisible = true;

            // jira CC-2610 -- begin
            this.formattedDisplayWindow.TitleKey = "Windows.ToolbarWindow";
            this.formattedDisplayWindow.OptionId = WindowsOptions.Default.ToolbarWindowTitle;
            // The title is composed from the agent and application formatted objects; Create
            // subscribes to its changes and RefreshTitle copies the result into Title.
            this.formattedDisplayWindow.AddFormattedObject(Model.ApplicationCore.Agent.FormattedAgent);
            this.formattedDisplayWindow.AddFormattedObject(Model.ApplicationCore.Agent.FormattedApplication);
            // jira CC-2610 -- end

			SetHeightWithWorksheetOpened("DefaultWorkplaceView", 300);

            // Seeds default opened heights for two views, 300 for the default workplace view and
            // 476 here; both are dropped when quick access is enabled because
            // SetHeightWithWorksheetOpened ignores them.
            SetHeightWithWorksheetOpened("MyMainToolbarContainerView", 476);

            forceAutoHide = WindowsOptions.Default.ToolbarWindowForceAutoHide;

			// Gives automation clients a help text made of the translated title, a dash and the
			// user name.
			this.SetValue(AutomationProperties.HelpTextProperty, string.Format(LanguageDictionary.Current.Translate<string>("Windows.ToolbarWindow", "Title") + " - " + Model.ApplicationCore.Agent.UserName));

		}


		#region utilitaire
		/// <summary>
		/// Opens the hamburger button's context menu anchored to the button; it only opens, never
		/// closes, and does nothing when no button named HamburgerButton is in the visual tree.
		/// </summary>
		public void ExecutedOpenHamburgerCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Button button = FindChild<Button>(this, "HamburgerButton");
			if (button != null)
			{
				button.ContextMenu.PlacementTarget = button;
				if (button.ContextMenu.IsOpen == false)
				{
					button.ContextMenu.IsOpen = true;
				}
			}
		}

		public void CanExecutedOpenHamburgerCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.IsVisible && WindowsOptions.Default.ShortcutOpenHamburger != null;
		}


		/// <summary>
		/// Depth-first search of the visual tree for a T; with a name it returns the first T whose
		/// Name matches, without one the first T found, and null when nothing matches or parent is
		/// null.
		/// </summary>
		public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
		{
			// Confirm parent and childName are valid. 
			if (parent == null) return null;

			T foundChild = null;

			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);

				// If the child is not of the request child type child
				T childType = child as T;
				// A child of another type is never returned, but its subtree is still searched.
				if (childType == null)
				{
					// recursively drill down the tree
					foundChild = FindChild<T>(child, childName);

					// If the child is found, break so we do not overwrite the found child. 
					if (foundChild != null) break;
				}
				else if (!string.IsNullOrEmpty(childName))
				{
					// A T with the wrong name is searched below as well, so a matching descendant
					// of a mismatched T can still be found.
					var frameworkElement = child as FrameworkElement;
					// If the child's name is set for search
					if (frameworkElement != null && frameworkElement.Name == childName)
					{
						// if the child's name is of the request name
						foundChild = (T)child;
						break;
					}
					else
					{
						// recursively drill down the tree
						foundChild = FindChild<T>(child, childName);

						// If the child is found, break so we do not overwrite the found child. 
						if (foundChild != null) break;
					}
				}
				else
				{
					// child element found.
					foundChild = (T)child;
					break;
				}
			}

			return foundChild;
		}
		#endregion

        /// <summary>
        /// Hidden rather than Collapsed keeps the overlay's layout slot while it is not shown.
        /// </summary>
        public void Dim(bool enable)
        {
            if (enable)
                dimBorder.Visibility = Visibility.Visible;
            else
                dimBorder.Visibility = Visibility.Hidden;
        }
        public bool IsDimmed()
        {
            return dimBorder.Visibility == Visibility.Visible;
        }

        public bool IsVisibleContent()
        {
            return this.toolbarWorksheetContentControl.IsVisible;
        }

        public string VisibleViewName()
        {
            return this.visibleToolbarWorksheetContentViewName;
        }

        public string GetLastStaticContent()
        {
            return this.lastStaticContent;
        }

        /// <summary>
        /// True only when the interaction container view exists in ToolbarWorksheetRegion, is
        /// visible, and has at least one active view in its CasesRegion.
        /// </summary>
        public bool IsActiveInteractionContent()
        {
            var viewActiveCase = viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarInteractionContainerView") as System.Windows.FrameworkElement;
            if (viewActiveCase != null && viewActiveCase.IsVisible)
            {
                IViewsCollection activesViewsInCasesRegion = this.viewManager.GetActiveViewsInRegion(viewActiveCase, "CasesRegion");
                if (activesViewsInCasesRegion != null)
                {
                    if (activesViewsInCasesRegion.Count() > 0)
                        return true;
                }
            }
            return false;
        }
        protected bool IsVisibleMainToolbarInteractionContainerView()
        {
            var viewActiveCase = viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarInteractionContainerView") as System.Windows.FrameworkElement;
            return ((viewActiveCase != null) && (viewActiveCase.IsVisible == true));
        }
        

        /// <summary>
        /// A click on the dimming overlay restores the main toolbar area, but only while the
        /// worksheet panel is shown and dimmed.
        /// </summary>
        private void dimBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ( IsVisibleContent() && IsDimmed())
                container.Resolve<IManagerInteractionContainer>().RestoreMainToolBarArea();
        }

        #region Resize Height will Content
        /// <summary>
        /// Raises PropertyChanged only on a real change; the private setter is reached through
        /// SetSizeToContent.
        /// </summary>
        public bool CanSizeToContent
        {
            get { return this.canSizeToContent; }
            private set
            {
                if (this.canSizeToContent != value)
                {
                    this.canSizeToContent = value;
                    OnPropertyChanged("CanSizeToContent");
                }
            }
        }

        /// <summary>
        /// Keeps CanSizeToContent and the window's SizeToContent in step: true gives
        /// height-to-content, false gives manual sizing.
        /// </summary>
        private void SetSizeToContent(bool sizeToContent)
        {
            CanSizeToContent = sizeToContent;
            if (sizeToContent)
                this.SizeToContent = global::System.Windows.SizeToContent.Height;
            else
                this.SizeToContent = global::System.Windows.SizeToContent.Manual;
        }

        #endregion


        /// <summary>
        /// Changes from the title formatter can arrive off the UI thread; they are re-posted to the
        /// application dispatcher at Send priority before RefreshTitle touches Title.
        /// </summary>
        private void Title_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((System.Windows.Application.Current.Dispatcher != null) &&
		(System.Windows.Application.Current.Dispatcher.CheckAccess() == false))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(Title_PropertyChanged), sender, e);
                return;
            }
            RefreshTitle();
        }

        /// <summary>
        /// Tooltip text built from the translated logout message, with the logout shortcut rendered
        /// by ShortcutToStringConverter into its {0} placeholder.
        /// </summary>
        public string PropertiesNameStateLogout
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarView.ButtonLogoutToolTip", "Name", "Log out and exit the application {0}", typeof(string)), (new ShortcutToStringConverter()).Convert(WindowsOptions.Default.ShortcutStateLogout, null, null, null));
            }
        }

        #region Properties
        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Fills the window after construction: copies workspace menu entries into the hamburger
        /// menu, hooks model and size events, instantiates every toolbar region, then wires size
        /// tracking in LoadMainManager, which reads the views already placed in
        /// ToolbarWorksheetRegion.
        /// </summary>
        public void Create()
        {
            // Each workspace menu activator is added to the hamburger region with a running sort
            // index; three activators get 0, 1 and 2.
            var viewActivators = viewManager.ViewsByRegionName["WorkspaceMenuRegion"];
            int i = 0;
            if (viewActivators != null)
            {
                foreach (ViewActivator va in viewActivators)
                {
                    va.SortIndexOrder = i++;
                    viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(va);
                }
                // CC-7274 add a separator on workspace menu
                if (viewActivators.Count > 1)
                {
                    // Insert evaluates its index before the initializer, so with three activators
                    // the separator goes in at list position 3 with SortIndexOrder 4, leaving i at
                    // 5.
                    viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Insert(i++, new ViewActivator { ViewType = typeof(ISeparatorMenuItem), ViewName = "SeparatorWorkspaceMenuRegionMenuItem", ActivateView = true, SortIndexOrder = i++ });
                }
            }
            // end CC-7274

            (Model.ApplicationCore as INotifyPropertyChanged).PropertyChanged += ToolbarWindow_PropertyChanged;

            {
				// The size manager is resolved here and shared through ApplicationCore; Init
				// receives the configured minimum toolbar width and 50.
				int toolbarWindowMinWidth = Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ToolbarWindowMinWidth;

				Model.ApplicationCore.MainSizeManager = container.Resolve<IMainSizeManager>();
				Model.ApplicationCore.MainSizeManager.Init(toolbarWindowMinWidth, 50);
				((MainSizeManager)Model.ApplicationCore.MainSizeManager).SizeToChanged += new MainSizeManager.ForcingResizeParent(ToolbarWindow_MinSizeToChanged);

				container.Resolve<Infrastructure.Theming.IThemeManager>().Register(this);
				// Both subscriptions run on the UI thread and keep a strong reference to the
				// handler, so Destroy unsubscribes them explicitly.
				eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);

				eventAggregator.GetEvent<GenericResizingEvent>().Subscribe(ActionAskResizeMain, ThreadOption.UIThread, true);

				// ToolbarDialerRegion
				string nameRegion = "ToolbarDialerRegion";
				// Only the dialer region receives seed data, which names its own region.
				IDictionary<string, object> aggregatedSeeds = new Dictionary<string, object>{
					{ "region", "ToolbarDialerRegion" }
				};
				viewManager.InstantiateViewsInRegion(this, nameRegion, aggregatedSeeds);

                // ToolbarWorksheetRegion
                nameRegion = "ToolbarWorksheetRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // ToolbarWorksheetButtonRegion
                nameRegion = "ToolbarWorksheetButtonRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // ToolbarContainerHamburgerButtonRegion
                nameRegion = "ToolbarContainerHamburgerButtonRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // ToolbarInteractionBarRegion
                nameRegion = "ToolbarInteractionBarRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);


                // CustomToolBarRegion
                nameRegion = "CustomToolBarRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // MainSplitButtonRegion
                nameRegion = "MainSplitButtonRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // HelpSplitButtonRegion
                nameRegion = "HelpSplitButtonRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // MainActiveRecordingRegion
                nameRegion = "MainActiveRecordingRegion";
                viewManager.InstantiateViewsInRegion(this, nameRegion);

                // jira CC-2610 -- begin
                (this.formattedDisplayWindow as INotifyPropertyChanged).PropertyChanged += Title_PropertyChanged;
                // Called once directly so Title is set even if the formatter never raises a
                // change.
                RefreshTitle();
                // jira CC-2610 -- end

                toolbarWorksheetContentControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(toolbarWorksheetContentControl_IsVisibleChanged);

            }

            LoadMainManager();

        }

        /// <summary>
        /// Showing the worksheet panel turns off floating mode for the interaction container;
        /// hiding it leaves the flag alone, while toolbarWindow_Loaded and
        /// CollapseStaticContentButton_Click also write it.
        /// </summary>
        private void toolbarWorksheetContentControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                this.container.Resolve<IManagerInteractionContainer>().IsItPossibleToUseFloatingMode = false;
            }
        }

        /// <summary>
        /// When the size manager asks for more height than the window has and the window is sized
        /// manually, that height is stored under the view named in e.Detail for the next time that
        /// panel opens.
        /// </summary>
        void ToolbarWindow_MinSizeToChanged(object sender, ResizeEventArgs e)
        {
            if (this.Height < e.Height && this.SizeToContent == System.Windows.SizeToContent.Manual && e.Detail != null)
            {
                SetHeightWithWorksheetOpened(e.Detail.ToString(), e.Height);
            }
        }

        /// <summary>
        /// Registers every worksheet view that exposes a minimum size with the size manager, and
        /// refreshes the manager whenever such a view shows or hides or the header and border rows
        /// change size.
        /// </summary>
        private void LoadMainManager()
        {
            // Signe l'event des WorkSheet demandant a mettre a jour la taille de la fenetre.
            // On ecoute les changements en MinSize.
            Model.ApplicationCore.MainSizeManager.MinSize.PropertyChanged += new PropertyChangedEventHandler(MyMinSize_PropertyChanged);
            Model.ApplicationCore.MainSizeManager.MinSizeWorkplace.PropertyChanged += new PropertyChangedEventHandler(MinSizeWorkplace_PropertyChanged);
            object[] objs = viewManager.GetAllViewsInRegion(null, "ToolbarWorksheetRegion");
            foreach (object o in objs)
            {
                UserControl uc = o as UserControl;
                IMin min = o as IMin;
                if (uc != null && min != null)
                {
                    // Views start registered as collapsed; userControl_IsVisibleChanged later
                    // reports their real visibility by name.
                    Model.ApplicationCore.MainSizeManager.AddMinSize("ToolbarWorksheetRegion", uc, min.MinSize, System.Windows.Visibility.Collapsed);
                    uc.IsVisibleChanged += new DependencyPropertyChangedEventHandler(userControl_IsVisibleChanged);
                    min.MinSize.PropertyChanged += new PropertyChangedEventHandler(MinSize_PropertyChanged);
                }
            }

            // Est-ce un UserControl qui remplie le dock form ?
            Model.ApplicationCore.MainSizeManager.SetMainContentControl(toolbarWorksheetContentControl);
			// The content control, the header and the two border rows are handed to the size
			// manager as the elements whose heights constrain the window.
			Model.ApplicationCore.MainSizeManager.AddConstraintHeight(ToolbarWorksheetContentControlHeader);
			Model.ApplicationCore.MainSizeManager.AddConstraintHeight(BorderFirstLine);
            Model.ApplicationCore.MainSizeManager.AddConstraintHeight(BorderSecondLine);
            this.BorderSecondLine.SizeChanged += new SizeChangedEventHandler(BorderSecondLine_SizeChanged);
            this.ToolbarWorksheetContentControlHeader.SizeChanged += new SizeChangedEventHandler(ToolbarWorksheetContentControlHeader_SizeChanged);
            this.ToolbarWorksheetContentControlHeader.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ToolbarWorksheetContentControlHeader_IsVisibleChanged);
        }

        /// <summary>
        /// Header and border changes force a refresh under a fixed key, always passing true as the
        /// visibility argument.
        /// </summary>
        private void BorderSecondLine_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Model.ApplicationCore.MainSizeManager.Refresh("ForceRefreshBorderSecondLine", true);
        }

        void ToolbarWorksheetContentControlHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Model.ApplicationCore.MainSizeManager.Refresh("ForceRefreshToolbarWorksheetContentControlHeader", true);
        }

        void ToolbarWorksheetContentControlHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Model.ApplicationCore.MainSizeManager.Refresh("ForceRefreshToolbarWorksheetContentControlHeader", true);
        }

        private void MinSizeWorkplace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			this.traceHelperSize.DebugFormat("[ToolbarWindow] MinSizeWorkplace:{0}", sender);
        }

        void MyMinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			this.traceHelperSize.DebugFormat("[ToolbarWindow] MinSize:{0}", sender);
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// The control's Name is the key passed to the size manager, paired with its new
        /// visibility.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UserControl uc = sender as UserControl;
            if (uc != null && e.Property.Name.ToString() == "IsVisible")
            {
                Model.ApplicationCore.MainSizeManager.Refresh(uc.Name, (bool)e.NewValue);
            }
        }

        void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reverses Create: drops the model, size and event subscriptions, empties each region
        /// Create filled, detaches the title and panel visibility handlers and unregisters from the
        /// theme manager.
        /// </summary>
        public void Destroy()
        {
            (Model.ApplicationCore as INotifyPropertyChanged).PropertyChanged -= ToolbarWindow_PropertyChanged;
            ((MainSizeManager)Model.ApplicationCore.MainSizeManager).SizeToChanged -= new MainSizeManager.ForcingResizeParent(ToolbarWindow_MinSizeToChanged);
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            eventAggregator.GetEvent<GenericResizingEvent>().Unsubscribe(ActionAskResizeMain);

            viewManager.RemoveAllViewsInRegion(this, "ToolbarDialerRegion");

            viewManager.RemoveAllViewsInRegion(this, "ToolbarWorksheetRegion");
            viewManager.RemoveAllViewsInRegion(this, "ToolbarContainerHamburgerButtonRegion");
            viewManager.RemoveAllViewsInRegion(this, "ToolbarWorksheetButtonRegion");
            viewManager.RemoveAllViewsInRegion(this, "ToolbarInteractionBarRegion");
            viewManager.RemoveAllViewsInRegion(this, "CustomToolBarRegion");
            viewManager.RemoveAllViewsInRegion(this, "MainSplitButtonRegion");
            viewManager.RemoveAllViewsInRegion(this, "HelpSplitButtonRegion");
            viewManager.RemoveAllViewsInRegion(this, "MainActiveRecordingRegion");

            (this.formattedDisplayWindow as INotifyPropertyChanged).PropertyChanged -= Title_PropertyChanged;

            toolbarWorksheetContentControl.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(toolbarWorksheetContentControl_IsVisibleChanged);

            container.Resolve<Infrastructure.Theming.IThemeManager>().Unregister(this);
        }

        #endregion

        #region Properties
		/// <summary>
		/// Backed by DataContext, so a DataContext that is not an IToolbarViewModel makes Model
		/// null.
		/// </summary>
		public IToolbarViewModel Model
		{
			get { return DataContext as IToolbarViewModel; }
			set { this.DataContext = value; }
		}
		#endregion

		#region IView

		/// <summary>
		/// Handles only events with context ToolbarWorksheet and target ContainerView and runs
		/// their actions in order; a return inside DeactiveThisPanel ends the handler, so later
		/// actions in the same event are not run.
		/// </summary>
		public void ActionEventHandler(object eventObject)
		{
			GenericEvent eventFromView = eventObject as GenericEvent;
			if (eventFromView != null && eventFromView.Context == "ToolbarWorksheet" && eventFromView.Target == "ContainerView")
			{
				foreach (GenericAction action in eventFromView.Action)
				{
					string actionString = action.Action as string;
					object[] parameters = action.Parameters;

					switch (actionString)
					{
						// Both action names share one path: Parameters[0] is the Visibility and
						// Parameters[1] the panel name, converted with ToString.
						case "ShowHidePanelRight":
                        case "OrientationPanelRight":
							ManagementShowHidePanelRight((Visibility)action.Parameters[0], action.Parameters[1].ToString());
							break;

						case "ActivedThisPanel":
                            // jira CC-3165, was not be taken into account yet
                            if (interactionDeactivated)
                            {
                                // Restores the sizing mode saved when a deactivation released
                                // SizeToContent while maximized.
                                interactionDeactivated = false;
                                SizeToContent = oldSizeToContent;
                            }
                            // end CC-3165

                            toolbarWorksheetContentControl.Visibility = Visibility.Visible;// cc-4621: make sure the contentControl is visible before calling ActivateViewInRegion

                            string nameWorksheetActivated = action.Parameters[0] as string;

                            // A reopen request published by AdjustMaximizeWindow is ignored while
                            // the interaction container is the visible view, so maximizing does
                            // not replace an open case with the last worksheet.
                            if ("AdjustMaximizeWindow" == eventFromView.SourceId && this.visibleToolbarWorksheetContentViewName == "MainToolbarInteractionContainerView") // CC-7477
                            {
                                if (log.IsWarnEnabled)
                                    log.WarnFormat("ActivateThisPanel {0}(source=AdjustMaximizeWindow) is skipped ", nameWorksheetActivated);
                                break;
                            }

                            this.visibleToolbarWorksheetContentViewName = action.Parameters[0] as string;

                            // A regular worksheet becomes the one to restore later; with case-view
                            // sizing on, the window returns to manual sizing and, if a height was
                            // captured on the way into the interaction view, to that height.
                            if ("MainToolbarInteractionContainerView" != nameWorksheetActivated)
                            {
                                WindowsOptions.Default.ToolbarLastWorksheetView = nameWorksheetActivated;
                                this.lastStaticContent = nameWorksheetActivated;
                                if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                                {
                                    this.SizeToContent = SizeToContent.Manual;
                                    if (heightAdjusted)
                                        this.Height = oldSize;
                                }
                                this.ToolbarWorksheetContentControlHeader.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                // Opening the interaction container with case-view sizing on
                                // captures the current height first, except when maximized, then
                                // sizes the window to its content; the worksheet header is hidden
                                // either way.
                                if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                                {
                                    if (this.WindowState != System.Windows.WindowState.Maximized)
                                    {
                                        oldSize = this.ActualHeight;
                                        heightAdjusted = true;
                                    }
                                    this.SizeToContent = SizeToContent.Height;
                                }
                                this.ToolbarWorksheetContentControlHeader.Visibility = Visibility.Collapsed;
                            }

                            log.DebugFormat("ActivateThisPanel, ActivateViewInRegion {0}", nameWorksheetActivated);
                            // The result is cached by name so CollapseStaticContentButton_Click
                            // can find which names belong to the active view.
                            object activeView = viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", nameWorksheetActivated, true);
                            if (activeView != null)
                            {
                                log.DebugFormat("ActivateThisPanel,Set toolbarWorksheetContentControlViews {0}", nameWorksheetActivated);
                                toolbarWorksheetContentControlViews[nameWorksheetActivated] = activeView;
                            }
                            else
                            {
                                log.ErrorFormat("ActivateViewInRegion, No found view {0} in the region ToolbarWorksheetRegion", nameWorksheetActivated);
                            }
                            // Once the container is active, the case named under CasesRegion in
                            // ExtendedInformation is activated inside it.
                            if ("MainToolbarInteractionContainerView" == nameWorksheetActivated)
                            {
                                if (activeView != null)
                                {
                                    if (action.ExtendedInformation != null && action.ExtendedInformation.ContainsKey("CasesRegion"))
                                    {
                                        var caseActivated = action.ExtendedInformation["CasesRegion"] as string;
                                        if (!string.IsNullOrEmpty(caseActivated))
                                            viewManager.ActivateViewInRegion(activeView, "CasesRegion", caseActivated);
                                    }
                                }
                            }
                            // 10-2833 - If current selected it's user control, use focuse to it
                            System.Windows.IInputElement inputElementActivedView = activeView as System.Windows.IInputElement;
                            // Focus is set three ways: on the element itself, as the window's
                            // logical focus, and as keyboard focus.
                            if (inputElementActivedView != null)
                            {
                                inputElementActivedView.Focus();
                                FocusManager.SetFocusedElement(this, inputElementActivedView);
                                Keyboard.Focus(inputElementActivedView);
                            }
							break;
						case "DeactiveThisPanel":
							string nameWorksheetDeactivated = action.Parameters[0] as string;
                            bool needUpdateToolbarVisibilityHeader = false;

                            // #10649
                            if ("MainToolbarInteractionContainerView" != nameWorksheetDeactivated)
                            {
                                // Closing a regular worksheet records it as last view and clears
                                // lastStaticContent, so a later close of the interaction container
                                // does not reopen it; the header is collapsed after deactivation.
                                WindowsOptions.Default.ToolbarLastWorksheetView = nameWorksheetDeactivated;
                                this.lastStaticContent = "";
                                needUpdateToolbarVisibilityHeader = true;
                            }
                            else
                            {
                                // don't use UpdateWorkspaceToolbar ... , it will make a loop between the ApplicationCore.OpenCaseViewCommand and Toolbar
                                // reset the last static content if the case has no block 
                                if (action.ExtendedInformation != null && action.ExtendedInformation.ContainsKey("CasesRegion")
                                    && IsVisibleMainToolbarInteractionContainerView() == true)
                                {
                                    // Runs only when the event names a case and the interaction
                                    // container is visible, and decides whether the closing case
                                    // was the last active one.
                                    var viewActiveCase = viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarInteractionContainerView");
                                    if (viewActiveCase != null)
                                    {
                                        var caseDeactivated = action.ExtendedInformation["CasesRegion"] as string;

                                        object[] arrayView = viewManager.GetAllViewsInRegion(viewActiveCase, "CasesRegion");
                                        // On the last case has been deactivated
                                        if (arrayView != null)
                                        {
                                            // readMainContainer stays true when CasesRegion has no
                                            // active view; the last worksheet is then reopened or,
                                            // if there is none, the panel is collapsed.
                                            bool readMainContainer = true;
                                            var activesViewsInCasesRegion = viewManager.GetActiveViewsInRegion(viewActiveCase, "CasesRegion");
                                            var reason = "Empty";
                                            if (activesViewsInCasesRegion != null)
                                            {
                                                if (activesViewsInCasesRegion.Count() > 0)
                                                {
                                                    readMainContainer = false;
                                                    reason = "NoActiveView";
                                                }
                                            }
                                            // Proceeds when the region holds no views at all or
                                            // none of them is active.
                                            if (arrayView.Length == 0 || readMainContainer == true)
                                            {
                                                if (!string.IsNullOrEmpty(lastStaticContent))
                                                {
                                                    WindowsOptions.Default.ToolbarLastWorksheetView = lastStaticContent;
                                                    ToolbarWorksheetContentControlHeader.Visibility = Visibility.Visible;
                                                    log.DebugFormat("DeactiveThisPanel, ActivateViewInRegion {0} Reason:{1} OnClosed:{2}", lastStaticContent, reason, caseDeactivated);
                                                    Dim(false);
                                                    // Reopens the last worksheet directly and then
                                                    // returns, so the generic deactivation further down
                                                    // is not run for this action.
                                                    object last = viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", lastStaticContent, true);
                                                    if (viewActiveCase != null)
                                                    {
                                                        // Yeah it's little hard to explain why, but there is a difference about V81.
                                                        // For that we inverse call the method ManagementShowHidePanelRight and SizeToContent outside of the previous condition.
                                                        if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                                                        {
                                                            this.SizeToContent = SizeToContent.Manual;
                                                            if (heightAdjusted)
                                                                this.Height = oldSize;
                                                        }
                                                        log.DebugFormat("DeactiveThisPanel, Set toolbarWorksheetContentControlViews {0}", lastStaticContent);
                                                        toolbarWorksheetContentControlViews[lastStaticContent] = last;
                                                        ManagementShowHidePanelRight(Visibility.Visible, lastStaticContent);
                                                    }
                                                    // 10-2833 - If current selected it's user control, use focuse to it
                                                    System.Windows.IInputElement currentSelectedUserControl = last as System.Windows.IInputElement;
                                                    if (currentSelectedUserControl != null)
                                                    {
                                                        currentSelectedUserControl.Focus();
                                                        FocusManager.SetFocusedElement(this, currentSelectedUserControl);
                                                        Keyboard.Focus(currentSelectedUserControl);
                                                    }
                                                    return;
                                                }
                                                else
                                                {
                                                    log.DebugFormat("DeactiveThisPanel, Collapsed OnClosed:{0}", caseDeactivated);
                                                    // CC-3871  CC-3165
                                                    // Ok, here is the thing. Depending on the state of the interactionWindow we set / unset the sizetocontent property
                                                    // When closing the interactionBar as the height of it's child can be variable when not in maximized mode 
                                                    // we need to release the SizeToContent to fit the wanted size of the window.
                                                    if (arrayView.Length > 0 && this.WindowState == System.Windows.WindowState.Maximized)
                                                    {
                                                        interactionDeactivated = true;
                                                        oldSizeToContent = SizeToContent;
                                                        this.SizeToContent = System.Windows.SizeToContent.Manual;
                                                    }
                                                    if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                                                    {
                                                        if (this.WindowState != System.Windows.WindowState.Maximized)
                                                        {
                                                            this.SizeToContent = SizeToContent.Height;
                                                        }
                                                    }
                                                    ManagementShowHidePanelRight(Visibility.Collapsed, "MainToolbarInteractionContainerView");

                                                    Dim(false); //#CC-4330
                                                }
                                            }
                                        }
                                    }
                                }
                            }

							log.DebugFormat("DeactiveThisPanel OnClosed:{0}", nameWorksheetDeactivated);
							// Every path that reaches here deactivates the named view, both for
							// regular worksheets and for the interaction container.
							viewManager.DeactivateViewInRegion(this, "ToolbarWorksheetRegion", nameWorksheetDeactivated);

                            if (needUpdateToolbarVisibilityHeader)
                            {
                                ToolbarWorksheetContentControlHeader.Visibility = Visibility.Collapsed;
                            }
                                                        
                            // restore last worksheet only if another case is not selected
                            if ("MainToolbarInteractionContainerView" == nameWorksheetDeactivated) 
                            {
                                // When the interaction container itself closes, the last regular
                                // worksheet is reopened if one is known; otherwise the panel is
                                // collapsed only once ToolbarWorksheetRegion has no active view
                                // left.
                                if (!string.IsNullOrEmpty(lastStaticContent))
                                {
                                    WindowsOptions.Default.ToolbarLastWorksheetView = lastStaticContent;
                                    ToolbarWorksheetContentControlHeader.Visibility = Visibility.Visible;
                                    log.DebugFormat("DeactiveThisPanel, ActivateViewInRegion {0} Reason:{1} OnClosed:{2}", lastStaticContent, "Defense", nameWorksheetDeactivated);
                                    Dim(false);
                                    object last = viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", lastStaticContent, true);
                                    if (last != null)
                                    {
                                        log.DebugFormat("DeactiveThisPanel, Set toolbarWorksheetContentControlViews {0}", lastStaticContent);
                                        toolbarWorksheetContentControlViews[lastStaticContent] = last;
                                        ManagementShowHidePanelRight(Visibility.Visible, lastStaticContent);
                                    }
                                    System.Windows.IInputElement currentSelectedUserControl = last as System.Windows.IInputElement;
                                    // 10-2833 - If current selected it's user control, use focuse to it
                                    if (currentSelectedUserControl != null)
                                    {
                                        currentSelectedUserControl.Focus();
                                        FocusManager.SetFocusedElement(this, currentSelectedUserControl);
                                        Keyboard.Focus(currentSelectedUserControl);
                                    }
                                    return;
                                }
                                else
                                {
                                    IViewsCollection activeViewsInWorksheetRegion = this.viewManager.GetActiveViewsInRegion(this, "ToolbarWorksheetRegion");
                                    if (activeViewsInWorksheetRegion.Count() == 0)
                                    {
                                        ToolbarWorksheetContentControlHeader.Visibility = Visibility.Collapsed;
                                        ManagementShowHidePanelRight(Visibility.Collapsed, "MainToolbarInteractionContainerView");                                        
                                        Dim(false); //#CC-4330
                                    }
                                    log.DebugFormat("DeactiveThisPanel, No active views, Collapsed, ", nameWorksheetDeactivated);
                                }
                            }
							// The cache entry is kept with a null value, and the visible-view name
							// is cleared.
							toolbarWorksheetContentControlViews[nameWorksheetDeactivated] = null;
                            this.visibleToolbarWorksheetContentViewName = "";
                            // Only for regular worksheets; the option was set to this name above,
                            // so for them the stored value ends empty.
                            if ("MainToolbarInteractionContainerView" != nameWorksheetDeactivated)
                            {
                                WindowsOptions.Default.ToolbarLastWorksheetView = "";
                            }
							break;

						// Passes the boolean in parameters[0] straight to the size manager's
						// LockMinSize.
						case "LockMinSize":
							if ((bool)parameters[0])
								Model.ApplicationCore.MainSizeManager.LockMinSize = true;
							else
								Model.ApplicationCore.MainSizeManager.LockMinSize = false;
							break;

						case "DeactivateSizeToContent":
							if ((bool)parameters[0])
							{
								// This toggles only when CanSizeToContent is on. True turns
								// WidthAndHeight into Manual, and false turns Manual back into
								// WidthAndHeight; any other sizing mode is left unchanged.
								if (true == this.CanSizeToContent && System.Windows.SizeToContent.WidthAndHeight == this.SizeToContent)
								{ // Magic nidicator
									this.SizeToContent = System.Windows.SizeToContent.Manual;
								}
							}
							else
							{
								if (true == this.CanSizeToContent && System.Windows.SizeToContent.Manual == this.SizeToContent)
								{ // Magic nidicator
									this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
								}
							}
							break;

						// parameters[0] is a dictionary with Command and CaseId entries; each case
						// id is tracked at most once in alarmInProgressCaseId.
						case "UserControlAlarm":
							IDictionary<string, object> alarmStatus = (parameters[0]) as IDictionary<string, object>;
							if (alarmStatus != null)
							{
								string command = alarmStatus["Command"] as string;
								string key = alarmStatus["CaseId"] as string;
								// Flashing starts only for a new case while the window is
								// inactive; a stop removes the case, and StopFlash ends flashing
								// only when no alarm remains or the window is active.
								if (command == "StartAlarm" && !this.IsActive && !alarmInProgressCaseId.Contains(key))
								{
									alarmInProgressCaseId.Add(key);
									StartFlash();
								}
								if (command == "StopAlarm" && alarmInProgressCaseId.Contains(key))
								{
									alarmInProgressCaseId.Remove(key);
									StopFlash();
								}
							}
							break;
					}
				}
			}
		}

        /// <summary>
        /// Manages the show hide panel right.
        /// </summary>
        /// <param name="panelVisibility">The panel visibility.</param>
        private void ManagementShowHidePanelRight(Visibility panelVisibility, string panel)
        {
            // In normal or minimized state the visibility is applied and persisted to
            // ToolbarShowToolbarWorksheet; when maximized, a visible panel stretches the window to
            // the work area height and the content is sized to height unless a deactivation
            // released sizing.
            if (WindowState == System.Windows.WindowState.Normal || WindowState == System.Windows.WindowState.Minimized)
            {
                // We have to save the height for next time we will show the case view.
                if ((panelVisibility == Visibility.Collapsed) && (IsVisibleContent()))
                {
                    // The height is recorded only when closing a panel that is currently shown,
                    // and is truncated to a whole number.
                    heightWithWorksheetOpened = (int)ActualHeight;
                }

                toolbarWorksheetContentControl.Visibility = panelVisibility;
                log.DebugFormat("ManagementShowHidePanelRight toolbarWorksheetContentControl:'{0}' {1}", toolbarWorksheetContentControl.Visibility, panel);
                WindowsOptions.Default.ToolbarShowToolbarWorksheet = (toolbarWorksheetContentControl.Visibility == Visibility.Visible);
                if (toolbarWorksheetContentControl.Visibility == Visibility.Visible)
                {
                    // Adjustment for hide and show calibration window for change the sizeToContent to Witdh,Height
                    // There was ono no witdh calculator by cans of the maxiamize window on the fonction 'WindowHelper.GetRealWorkingArea(this);'.
                    sizeToContentNoHeightChangeTrick = true;

                    // The stored height is applied one unit low, sizing is made manual, then the
                    // full height is set, so the last assignment is always a change; for a 476
                    // target, Height goes to 475 and then 476.
                    double heightTrickToContent = GetHeightWithWorksheetOpened(panel);
                    Height = heightTrickToContent - 1;

                    SetSizeToContent(toolbarWorksheetContentControl.Visibility == Visibility.Collapsed);

                    Height = heightTrickToContent;
                    
                    // From here until the panel closes, GetHeightWithWorksheetOpened returns
                    // ActualHeight and Shell_SizeChanged records heights per view.
                    LoadHeightWithWorksheetOpened = false;
                    sizeToContentNoHeightChangeTrick = false;
                }
                else
                {
                    // Closing the panel re-enables stored-height lookups and sizes the window to
                    // its content.
                    LoadHeightWithWorksheetOpened = true;
                    SetSizeToContent(toolbarWorksheetContentControl.Visibility == Visibility.Collapsed);
                }
            }
            else
            {
                if (WindowState == System.Windows.WindowState.Maximized)
                {
                    if (panelVisibility == Visibility.Visible)
                    {
                        // Height and MaxHeight are pinned to the work area height only when Height
                        // differs from it.
                        Rect rcWorkArea = WindowHelper.GetRealWorkingArea(this);
                        if (Height != rcWorkArea.Height)
                        {
                            Height = rcWorkArea.Height;
                            MaxHeight = rcWorkArea.Height;
                        }
                    }
                    if (!interactionDeactivated)
                    {
                        toolbarWorksheetContentControl.Visibility = panelVisibility;
                            SizeToContent = SizeToContent.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Actions the ask resize main.
        /// </summary>
        /// <param name="eventObject">The event object.</param>
		private void ActionAskResizeMain(object eventObject)
		{
			// Resizes the visible toolbar on a ResizingEvent aimed at IToolbarWindow with a Nop
			// operator; any exception is logged and swallowed.
			try
			{
				if (Visibility.Visible == this.Visibility)
				{
					ResizingEvent e = eventObject as ResizingEvent;
					// On ne fait rien pour les Drag & drop 
					// On ne fait qu'augmenté la taille de la fenetre.
					// On redimensione aussi uniquement pour le ToolbarWindow
                    // CC-598
                    if ((e != null) && (e.Target as string == "IToolbarWindow") && (e.Operator == ResizingEvent.OperatorResize.Nop))
					{
						double actualWidth = this.ActualWidth;
						double actualHeight = this.ActualHeight;

						// Caclule de la taille de l'ecran sur lequel est la famille de la ToolbarWindow.
						Rect rcWorkArea = WindowHelper.GetRealWorkingArea(this);
						// Caclule de nouvelle taille 
						if (0 != e.Width)
						{
							// The new width is the current width plus the request, capped at the
							// work area width: 600 plus 200 on a 1920-wide area gives 800, while
							// 1800 plus 200 gives 1920.
							double neWwidth = actualWidth + e.Width <= rcWorkArea.Width ? actualWidth + e.Width : rcWorkArea.Width;
							// Below MinWidth the window is set to MinWidth; if it is already
							// there, Width is pushed one above and one below so two real changes
							// are made instead of a no-op assignment.
							if (neWwidth < this.MinWidth)
							{
								if (this.Width == this.MinWidth)
								{
									this.Width = this.MinWidth + 1;
									this.Width = this.MinWidth - 1;
								}
								else
								{
									this.Width = this.MinWidth;
								}
							}
							else
								this.Width = neWwidth;
						}

						if (0 != e.Height)
						{
							// A floating window is only nudged one unit up and down around its
							// current height and its MaxHeight is lifted; the requested amount is
							// not added.
							if (false == Model.ApplicationCore.ToolbarIsDocked)
							{
								this.Height = actualHeight + 1;
								this.Height = actualHeight - 1;

                                // #5053
                                MaxHeight = double.PositiveInfinity;
                                if (log.IsDebugEnabled)
                                    log.DebugFormat("MaxHeight to Double.PositiveInfinity");
							}
							else
							{
                                // #5053
								double newHeight = actualHeight + e.Height;

				                // The docked height is capped at the work area's bottom
				                // coordinate, and a result of zero or less falls back to it: 60
				                // plus -100 on an area ending at 1040 gives 1040.
				                double max = rcWorkArea.Y + rcWorkArea.Height;

                                if (newHeight > 0)
                                {
                                    if (newHeight > max)
                                        newHeight = max;
                                    this.Height = newHeight;
                                }
                                else
                                    this.Height = max;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				log.Error("ActionAskResizeMain Exception", e);
			}
		}



        #endregion

		#region Gestion de l etat normal/mindow
		/// <summary>
		/// Reads dock options and the saved location string left;top;width;height[;maximized] in
		/// invariant culture; a docked window keeps it as the float rectangle, a floating one is
		/// sized, placed, and maximized or docked if the fifth field is 1. Errors are logged, and
		/// loadStateDone is set either way.
		/// </summary>
		private void LoadWindowState()
		{
			try
			{
				CanDock = ((Torravan.Desktop.Infrastructure.Configuration.Options)CoreOptions.Default).Task["InteractionWorkspace.MainToolbar.canDock"];
				CanAutoHide = ((Torravan.Desktop.Infrastructure.Configuration.Options)CoreOptions.Default).Task["InteractionWorkspace.MainToolbar.canAutoHide"];
				appBarState.state = (Model.ApplicationCore.ToolbarIsDocked ? ABE_TOP : ABE_FLOAT);

				string strLocation = WindowsOptions.Default.ToolbarWindowLocation;
                if (!string.IsNullOrEmpty(strLocation))
				{
					string[] parameters = strLocation.Split(new char[] { ';' });
					// With fewer than four fields size and position are left untouched;
					// "100;20;800;60;1" gives an 800 by 60 window at 100,20 that is then maximized
					// or docked.
					if (parameters.Length >= 4)
					{
						bool bIsMaximized = false;
						if (parameters.Length >= 5)
							bIsMaximized = int.Parse(parameters[4], CultureInfo.InvariantCulture) == 1;

						double width = Double.Parse(parameters[2], CultureInfo.InvariantCulture);
						double height = Double.Parse(parameters[3], CultureInfo.InvariantCulture);
						double left = Double.Parse(parameters[0], CultureInfo.InvariantCulture);
						double top = Double.Parse(parameters[1], CultureInfo.InvariantCulture);

						if (Model.ApplicationCore.ToolbarIsDocked)
						{
							// While docked, the saved bounds become the rectangle used when the
							// bar is undocked.
							appBarState.floatRect = new RECT((int)left, (int)top, (int)(left + width), (int)(top + height));
						}
						else
						{
							if (!Double.IsNaN(width))
								this.Width = width;
							if (!Double.IsNaN(height))
								this.Height = height;
							WindowHelper.CheckAndFixWindowPosition(this, left, top);

							if (bIsMaximized)
							{
								// When docking is allowed, the saved bounds are kept as float
								// rectangle before MaximizeOrDockWindow docks the bar.
								if (CanDock)
									appBarState.floatRect = new RECT((int)left, (int)top, (int)(left + width), (int)(top + height));

								MaximizeOrDockWindow();
							}
						}
					}
				}
				else
				{
					// Without a saved location the window is centred horizontally on the primary
					// screen, 10 units below its top; a window wider than the screen starts at 0.
					Screen primaryScreen = Screen.PrimaryScreen;
					double dLeftPosition = Math.Max(0, (primaryScreen.Bounds.Width - this.Width) / 2);
					double dTopPosition = primaryScreen.Bounds.Top + 10;
					WindowHelper.CheckAndFixWindowPosition(this, dLeftPosition, dTopPosition);
				}
			}
			catch (Exception e)
			{
				log.DebugFormat("Error will getting the toolbarWindowLocation: {0}", e.ToString());
			}

			loadStateDone = true;
		}

		/// <summary>
		/// Writes the format LoadWindowState reads: a docked bar stores its float rectangle, a
		/// maximized window its restore bounds with flag 1, a normal window its current bounds with
		/// flag 0; the opened-panel height is saved truncated.
		/// </summary>
		private void SaveWindowState()
		{
			WindowsOptions.Default.ToolbarWindowDocked = Model.ApplicationCore.ToolbarIsDocked;
			WindowsOptions.Default.ToolbarWindowAutoHide = Model.ApplicationCore.ToolbarIsAutoHide;

			if (Model.ApplicationCore.ToolbarIsDocked)
			{
				WindowsOptions.Default.ToolbarWindowLocation = string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};0", appBarState.floatRect.left, appBarState.floatRect.top, appBarState.floatRect.right - appBarState.floatRect.left, appBarState.floatRect.bottom - appBarState.floatRect.top);
			}
			else
			{
				if (this.WindowState == System.Windows.WindowState.Maximized)
				{
                    WindowsOptions.Default.ToolbarWindowLocation = string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};1", RestoreBounds.Left, RestoreBounds.Top, RestoreBounds.Width, RestoreBounds.Height);
				}
				else
				{
				    WindowsOptions.Default.ToolbarWindowLocation = string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};0", this.Left, this.Top, this.Width, this.Height);
				}
			}

            WindowsOptions.Default.ToolbarTopmost = Model.ApplicationCore.ToolbarIsTopmost;
			WindowsOptions.Default.ToolbarHeightWithWorksheetOpened = (int)heightWithWorksheetOpened;
		}
        #endregion

        #region Autohide
        /// <summary>
        /// Runs once layout exists: derives the toolbar's minimum size from the dialer and
        /// worksheet button regions, re-syncs the docked height with MinHeight, and focuses the
        /// Ready button.
        /// </summary>
        private void toolbarWindow_Loaded(object sender, RoutedEventArgs e)
        {
            container.Resolve<IManagerInteractionContainer>().IsItPossibleToUseFloatingMode = !toolbarWorksheetContentControl.IsVisible;

			System.Windows.Size dialerRegion = GetSizeRegion("ToolbarDialerRegion");
			System.Windows.Size worksheetRegion = GetSizeRegion("ToolbarWorksheetButtonRegion");

			var positionDialer = GetControlPosition(ToolbarDialer);
			var positionWorksheet = GetControlPosition(ToolbarWorksheetButton);

			// The minimum width is the dialer's right edge plus the worksheet buttons' width plus
			// the dialer's left offset again, giving equal margins: 10 + 400 + 150 + 10 = 570. It
			// is applied, plus one, only above 500.
			double minWidth = (positionDialer.X + ToolbarDialer.DesiredSize.Width) + worksheetRegion.Width + positionDialer.X;
			double heightHeader = 7;
			// The minimum height is the larger of the two regions' bottom edges plus a 7-unit
			// header allowance.
			Model.ApplicationCore.MainSizeManager.MinSize.Height = (positionDialer.Y + dialerRegion.Height) > (positionWorksheet.Y + worksheetRegion.Height) ? positionDialer.Y + dialerRegion.Height + heightHeader : positionWorksheet.Y + worksheetRegion.Height + heightHeader;


			if (minWidth > 500)
				Model.ApplicationCore.MainSizeManager.MinSize.Width = minWidth+1;

            Model.ApplicationCore.MainSizeManager.AskRecalcMinSize();

			// if snap-in : ReCalculate the interactionBar size
			log.Info("toolbarWindow_Loaded -- dockSizeVertical: " + appBarState.dockSizeVertical.ToString());
			// A docked height that no longer matches MinHeight is corrected and the appbar is
			// re-positioned through SetState.
			if (appBarState.dockSizeVertical > 0 && appBarState.dockSizeVertical != MinHeight && CanDock)
			{
				appBarState.dockSizeVertical = (int)MinHeight;
				SetState();
			}

			Keyboard.Focus(ButtonReady);
			this.Activate();
		}

		/// <summary>
		/// Estimates a region's size by summing control widths, margins included, while consecutive
		/// controls report the same vertical screen value, and heights while they report the same
		/// horizontal value; a missing or empty region gives 0 by 0.
		/// </summary>
		private System.Windows.Size GetSizeRegion(string nameRegion)
		{
			System.Windows.Size menuRegion = new System.Windows.Size();
			object[] objRegion = viewManager.GetAllViewsInRegion(this, nameRegion);
			if (objRegion != null)
			{
				double dWidthMax = 0;
				double dHeightMax = 0;
				foreach (System.Windows.Controls.Control o in objRegion)
				{
					System.Windows.Point pTmp = o.PointToScreen(new System.Windows.Point(o.ActualWidth, o.ActualHeight));
					double widthScreen = pTmp.X + o.ActualWidth;
					double heightScreen = pTmp.Y + o.ActualHeight;

					if (dHeightMax == heightScreen || dHeightMax == 0)
					{
						menuRegion.Width += o.ActualWidth + o.Margin.Left + o.Margin.Right;
					}
					if (dWidthMax == widthScreen || dWidthMax == 0)
					{
						menuRegion.Height += o.ActualHeight + o.Margin.Top + o.Margin.Bottom;
					}
					dWidthMax = widthScreen;
					dHeightMax = heightScreen;

					
				}
			}
			return menuRegion;
		}

		private System.Windows.Point GetControlPosition(System.Windows.Controls.Control control)
		{
				// Top-left corner of the control relative to this window; TransformToAncestor
				// throws if the control is not inside it.
				return control.TransformToAncestor(this).Transform(new System.Windows.Point(0, 0));
		}

		private void RefreshTitle()
		{
			// jira CC-2610 -- begin
			Title =  formattedDisplayWindow.FormattedString;
			// jira CC-2610 -- end
		}

		/// <summary>
		/// Does nothing while docked; otherwise marks this maximize as internal, reopens the last
		/// worksheet through AdjustMaximizeWindow, then executes the maximize command.
		/// </summary>
		private void MaximizeWindow()
		{
			if (Model.ApplicationCore.ToolbarIsDocked)
				return;

			externalMaximize = false;
			AdjustMaximizeWindow();
			Torravan.Desktop.WPFCommon.Controls.CustomWindowCommands.MaximizeWindow.Execute(buttonMaximizeWindow);
		}

		/// <summary>
		/// With docking off this maximizes; with docking on it toggles, so a floating bar docks to
		/// the top and a docked bar returns to its float rectangle and floats again.
		/// </summary>
		private void MaximizeOrDockWindow()
		{
			if (false == CanDock)
			{
				MaximizeWindow();
				return;
			}

			if (GetState() == ABE_FLOAT)
				SetState(ABE_TOP);
			else
			{
				this.Left = appBarState.floatRect.left;
				this.Top = appBarState.floatRect.top;
				this.Width = appBarState.floatRect.Width;
				this.Height = appBarState.floatRect.Height;
				SetState(ABE_FLOAT);
			}
		}

		private void ButtonMaximizeWindow_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			MaximizeOrDockWindow();
		}

		protected override bool OnButtonMaximizeClick()
		{
			MaximizeOrDockWindow();
			return true;
		}

		#region Bouton drag'n'drop 
        /// <summary>
        /// A double click toggles maximize or dock; a single press drags a normal window, and on a
        /// maximized non-dockable window only records the press so ToolbarWindow_MouseMove can
        /// restore and drag once the pointer moves.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            if (e.ClickCount == 2)
        	{
                MaximizeOrDockWindow();
                return;
	    	}

            // on click and drag the toolbaren plein ecran
            if (this.WindowState != System.Windows.WindowState.Maximized)
            {
                WindowHelper.DragMove(this);
            }
			else
			{
                // 10-3037 - _mouseDragPosition, _isWaitingMove are misnamed
                // in fact they tell us that toolbar is maximized and mouse button has been pressed but mouse has not yet been moved -- _mouseDragPosition contains last postion of the click
                // also note the special handling in the MouseMove event
				if (!CanDock)
				{
					_isWaitingMove = true;
					_mouseDragPosition = System.Windows.Forms.Control.MousePosition;
				}
			}
		}

		private void TitleBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_isWaitingMove = false;
		}
		#endregion

	    /// <summary>
	    /// Every state change re-arms externalMaximize, closing the window opened by
	    /// MaximizeWindow.
	    /// </summary>
	    protected override void OnStateChanged(System.EventArgs e)
		{
			base.OnStateChanged(e);
			externalMaximize = true;
		}

		protected override bool OnButtonMinimizeClick()
		{
			//if docked mode : we have to unregister our app bar !!!
			//we only send the native message for minimize/maximize as we no longer have taskbar
			if (Model.ApplicationCore.ToolbarIsDocked)
				return true;

			return false;
		}

		bool isMaximizing = false;
		/// <summary>
		/// Reacts to sizeState 2 only when the change did not come from MaximizeWindow;
		/// isMaximizing blocks re-entry during AdjustMaximizeWindow.
		/// </summary>
		protected override void OnMinMaxSizeChanged(int sizeState)
		{
			if (sizeState == 2 && externalMaximize && !isMaximizing)
			{
				isMaximizing = true;
				AdjustMaximizeWindow();
				isMaximizing = false;
			}
		}
		
		/// <summary>
		/// While height sizing is allowed and the interaction container is not the visible view,
		/// publishes ShowHidePanelRight visible and ActivedThisPanel for the last worksheet, both
		/// handled by ActionEventHandler; nothing is sent without a stored last worksheet.
		/// </summary>
		private void AdjustMaximizeWindow()
		{
			if (this.canSizeToContent)
			{
                string nameToolbarWorksheet = WindowsOptions.Default.ToolbarLastWorksheetView;
                if (this.visibleToolbarWorksheetContentViewName == "MainToolbarInteractionContainerView")
                {
                    return;
                }
                if (!string.IsNullOrEmpty(nameToolbarWorksheet))
				{
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { Target = "ContainerView", Context = "ToolbarWorksheet", SourceId="AdjustMaximizeWindow", Action = new GenericAction[] { new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { Visibility.Visible, nameToolbarWorksheet } }, new GenericAction() { Action = "ActivedThisPanel", Parameters = new object[] { nameToolbarWorksheet } } } });
				}
			}
		}

		/// <summary>
		/// Clamps the arrange size to MinWidth and MinHeight when not sizing to height, and when
		/// maximized forces the work area width, plus the work area height while the panel is shown
		/// and sizing was not released.
		/// </summary>
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size arrangeBounds)
		{
			System.Windows.Size size = new System.Windows.Size(arrangeBounds.Width, arrangeBounds.Height);

			//we can't ensure the values min/max height are checked in standard mode, so we do it manually
			if (base.SizeToContent != System.Windows.SizeToContent.Height)
			{
				if (arrangeBounds.Width < MinWidth)
					size.Width = MinWidth;
				if (arrangeBounds.Height < MinHeight)
					size.Height = MinHeight;
			}

			if (log.IsDebugEnabled)
				log.DebugFormat("ToolbarWindow.ArrangeOverride ({0})", arrangeBounds.ToString());

			if (WindowState == System.Windows.WindowState.Maximized)
			{
				Rect rcWorkArea = WindowHelper.GetRealWorkingArea(this);

                    if (toolbarWorksheetContentControl.IsVisible)
                    { // Case view is shown
                        if (!interactionDeactivated)
                        {
                            size = new System.Windows.Size(rcWorkArea.Width, rcWorkArea.Height);
                        }
                        else
                        {
                            if (log.IsDebugEnabled)
                                log.DebugFormat("ToolbarWindow.ArrangeOverride force resizing is not actually happening");
                        }
                    }
                    else
                    { // Case view is hide  #58480 4415   #58537 5167 4940  5279
                        size = new System.Windows.Size(rcWorkArea.Width, size.Height);
					}

				if (log.IsDebugEnabled)
					log.DebugFormat("ToolbarWindow.ArrangeOverride force to ({0})", size.ToString());
			}

			traceHelperSize.DebugFormat("[ToolbarWindow] ArrangeOverride  ActualHeight:{0} Height:{3} MaxHeight:{1}  MinHeight:{2}", this.ActualHeight, this.MaxHeight, this.MinHeight, this.Height);
			traceHelperSize.DebugFormat("[ToolbarWindow] ArrangeOverride  ActualWidth:{0} Width:{3} MaxWidth:{1}  MinWidth:{2}", this.ActualWidth, this.MaxWidth, this.MinWidth, this.Width);

			return base.ArrangeOverride(size);
		}

		#region resizing

		/// <summary>
		/// Re-applies height sizing when allowed, records the opened height after resizes outside
		/// the two-step trick, and keeps the window at least MinWidth by MinHeight.
		/// </summary>
		private void Shell_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			log.DebugFormat("ToolbarWindow.Shell_SizeChanged ( PreviousSize={0} -- NewSize={1})", e.PreviousSize.ToString(), e.NewSize.ToString());

			if (true == this.canSizeToContent)
			{
				this.SizeToContent = System.Windows.SizeToContent.Height;
			}

			if (false == sizeToContentNoHeightChangeTrick && e.HeightChanged)
			{
				if (false == object.Equals(this.Height, double.NaN))
				{
					UserControl uc = toolbarWorksheetContentControl.Content as UserControl;
					// Heights are recorded only when the panel holds a UserControl and the window
					// is not sizing to height; the per-view entry, keyed by that control's Name,
					// is written only while the panel is open and the control has an explicit
					// Height.
					if (uc != null && System.Windows.SizeToContent.Height != SizeToContent)
					{
						if (true == IsVisibleContent())
						{
							heightWithWorksheetOpened = ActualHeight;
						}
						if (!LoadHeightWithWorksheetOpened)
						{
                            if(!double.IsNaN(uc.Height))
							{
							string nameView = uc.Name;
							SetHeightWithWorksheetOpened(nameView, this.Height);
							}
						}
					}
				}
			}

			if (this.Width < this.MinWidth)
            	this.Width = this.MinWidth;

			if (this.Height < this.MinHeight)
				this.Height = this.MinHeight;
		}

		/// <summary>
		/// Any child's desired-size change puts the window back into height sizing while that is
		/// allowed.
		/// </summary>
		protected override void OnChildDesiredSizeChanged(UIElement child)
		{
			if (this.canSizeToContent)
			{
				this.SizeToContent = System.Windows.SizeToContent.Height;
			}
			base.OnChildDesiredSizeChanged(child);
		}

		#endregion

		private void ExecutedCloseApplicationCommand(object sender, ExecutedRoutedEventArgs e)
		{
			log.Info("ExecutedCloseApplicationCommand CloseApplicationCommand");
			// The command receives a null parameter dictionary.
			Model.ApplicationCore.CloseApplicationCommand.Execute((IDictionary<string, object>)null);
		}

		/// <summary>
		/// called when user click in the X
		/// dont't forget to change the agentState at logout.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closing is cancelled and turned into the application close command until the
			// application itself is closing; only then does the base close go ahead.
			if (false == Model.ApplicationCore.IsClosingApplication)
			{
				e.Cancel = true;
				log.Info("OnClosing CloseApplicationCommand");
				Model.ApplicationCore.CloseApplicationCommand.Execute();
			}
            else
            {
                base.OnClosing(e);
            }
		}

		protected override void OnClosed(System.EventArgs e)
		{
			// Location, dock, auto-hide, topmost and opened-height settings are written to options
			// here.
			SaveWindowState();
            base.OnClosed(e);
		}

		#region event
		void SnapEvent(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Topmost follows the model only in normal or maximized state; an auto-hide change re-runs
		/// SetState so registration and position are recomputed.
		/// </summary>
		private void ToolbarWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ToolbarIsTopmost")
			{
				if (WindowState == System.Windows.WindowState.Normal || WindowState == System.Windows.WindowState.Maximized)
					Topmost = Model.ApplicationCore.ToolbarIsTopmost;
			}
			else if (e.PropertyName == "ToolbarIsAutoHide")
			{
				SetState();
			}
		}

		/// <summary>
		/// Normal state sizes to height unless the panel holds a UserControl, restores topmost and
		/// lifts MaxHeight; maximized keeps topmost; minimized drops it. The interaction
		/// container's floating mode is allowed except when maximized.
		/// </summary>
		private void toolbarWindow_StateChanged(object sender, EventArgs e)
		{
			switch (WindowState)
			{
				case WindowState.Normal:
                    if (this.toolbarWorksheetContentControl.Content is UserControl)
                        SetSizeToContent(false);   // #5201 - For MyWorksheet
                    else
                        SetSizeToContent(true);   // #5201 - For MyWorksheet

					Topmost = Model.ApplicationCore.ToolbarIsTopmost;
					this.container.Resolve<IManagerInteractionContainer>().CanUseFloatingMode = true;
                    this.MaxHeight = double.PositiveInfinity;
					break;

				case WindowState.Maximized:
					Topmost = Model.ApplicationCore.ToolbarIsTopmost;
					this.container.Resolve<IManagerInteractionContainer>().CanUseFloatingMode = false;
					break;

				case WindowState.Minimized:
                    this.container.Resolve<IManagerInteractionContainer>().CanUseFloatingMode = true;
					Topmost = false;
					break;
			}
		}

		#region agent state
		private void ItemControlCustomAgentStatusTooltip_Loaded(object sender, RoutedEventArgs e)
		{
			viewManager.InstantiateViewsInRegion(this, "CustomAgentStatusTooltipRegion");
		}

		/// <summary>
		/// ItemsSource is cleared before the region's views are removed.
		/// </summary>
		private void ItemControlCustomAgentStatusTooltip_Unloaded(object sender, RoutedEventArgs e)
		{
			ItemControlCustomAgentStatusTooltip.ItemsSource = null;
			viewManager.RemoveAllViewsInRegion(this, "CustomAgentStatusTooltipRegion");
		}

		private void AgentStateContextMenu_Closed(object sender, RoutedEventArgs e)
		{
			// The menu's items are cleared each time it closes.
			ContextMenu cm = sender as ContextMenu;
			if (cm != null && cm.Items != null)
			{
				cm.Items.Clear();
			}
		}

		#endregion

		/// <summary>
		/// Collapses the panel by publishing a hide action and then a DeactiveThisPanel for every
		/// cached name mapped to the first active worksheet view, capturing the height first when
		/// case-view sizing is on and the window is manual and not maximized.
		/// </summary>
		void CollapseStaticContentButton_Click(object sender, RoutedEventArgs e)
		{
			IList<GenericAction> genericActions = new List<GenericAction>();
			// This panel name only reaches the log in ManagementShowHidePanelRight, because a
			// collapse does not look up a stored height.
			genericActions.Add(new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { Visibility.Collapsed, "Hide case view" } });

			IViewsCollection viewsCollection = this.viewManager.GetActiveViewsInRegion(this, "ToolbarWorksheetRegion");
			IEnumerator enumerator = viewsCollection.GetEnumerator();

			object viewActive = null;
			if (enumerator.MoveNext())
				viewActive = enumerator.Current;

            if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
            {
                if (this.SizeToContent == System.Windows.SizeToContent.Manual)
                {
                    if (this.WindowState != System.Windows.WindowState.Maximized)
                    {
                        oldSize = this.ActualHeight;
                        this.heightAdjusted = true;
                    }
                }
            }

			if (viewActive != null && toolbarWorksheetContentControlViews.Values.Contains(viewActive))
			{

				// Several names can map to the same view object, and each gets its own
				// deactivation.
				IEnumerable<string> nameView = toolbarWorksheetContentControlViews.Where(p => p.Value == viewActive).Select(p => p.Key);
				if (nameView != null)
				{
					if (nameView.Count() > 0)
					{
						foreach (string view in nameView)
						{
							genericActions.Add(new GenericAction() { Action = "DeactiveThisPanel", Parameters = new object[] { view } });
						}
					}
				}
			}

			eventAggregator.GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(new Torravan.Desktop.Modules.Windows.Event.GenericEvent() { Target = "ContainerView", Context = "ToolbarWorksheet", Action = genericActions.ToArray() });

			container.Resolve<IManagerInteractionContainer>().IsItPossibleToUseFloatingMode = true;

		}
		#endregion

        #region Dock/Align === OnSourceInitialized,WndProc etc.

        /// <summary>
        /// Takes the native handle for flashing, loads the saved state before the hook exists, adds
        /// WndProc, and when docking is allowed sets the docked height from MinHeight and registers
        /// the appbar.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                this.handle = hwndSource.Handle;
            }

            LoadWindowState();

            var helper = new WindowInteropHelper(this);
            var hwnd = helper.Handle;
            var source = HwndSource.FromHwnd(hwnd);
            source.AddHook(new HwndSourceHook(WndProc));

			if (CanDock)
			{
				appBarState.dockSizeVertical = (int)MinHeight; // #6415 #6622
				log.Info("OnSourceInitialized -- dockSizeVertical: " + appBarState.dockSizeVertical.ToString());

				RegisterBar();
			}
        }

        /// <summary>
        /// Registers the window with the shell once, with a callback message id, then positions it
        /// through SetState; calls while already registered do nothing.
        /// </summary>
        void RegisterBar()
        {
            var helper = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(helper.Handle);

            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd);
            abd.hWnd = source.Handle;
            if (!fBarRegistered)
            {
                uCallBack = RegisterWindowMessage("AppBarMessage");
                abd.uCallbackMessage = uCallBack;

                SHAppBarMessage(ABM_NEW, ref abd);
                fBarRegistered = true;

                log.Info("######### RegisterBar");
                SetState();
            }
        }

        /// <summary>
        /// Removes the appbar only while a move is in progress or the window is hidden; a visible
        /// window outside a move keeps its registration.
        /// </summary>
        void UnregisterBar()
        {
            if (!moving && IsVisible)
                return;
            var helper = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(helper.Handle);

            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd);
            abd.hWnd = source.Handle;
            if (fBarRegistered)
            {
                SHAppBarMessage(ABM_REMOVE, ref abd);
                fBarRegistered = false;
                log.Info("######### UnRegisterBar ###########");
            }
        }

		/// <summary>
		/// This overload passes a rectangle in and copies the shell's adjusted rectangle back to
		/// the caller.
		/// </summary>
		int AppBarMessage(int message, int edge, int lParam, ref RECT position)
		{
			WindowInteropHelper helper = new WindowInteropHelper(this);
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			APPBARDATA abd = new APPBARDATA();
			abd.cbSize = Marshal.SizeOf(abd);
			abd.hWnd = source.Handle;
			abd.uEdge = edge;
			abd.rc = position;
			abd.lParam = lParam;
			int returnValue = (int)SHAppBarMessage(message, ref abd);
			position = abd.rc;
			return returnValue;
		}
        /// <summary>
        /// Same with an empty rectangle whose result is discarded; the shorter overloads default
        /// the edge to ABE_FLOAT and lParam to 0.
        /// </summary>
        int AppBarMessage(int message, int edge, int lParam)
        {
            WindowInteropHelper helper = new WindowInteropHelper(this);
            HwndSource source = HwndSource.FromHwnd(helper.Handle);

            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd);
            abd.hWnd = source.Handle;
            abd.uEdge = edge;
            abd.rc = new RECT(0, 0, 0, 0);
            abd.lParam = lParam;
            int returnValue = (int)SHAppBarMessage(message, ref abd);
            return returnValue;
        }

        int AppBarMessage(int message)
        {
            return AppBarMessage(message, ABE_FLOAT);
        }
        int AppBarMessage(int message, int edge)
        {
            return AppBarMessage(message, edge, 0);
        }

        /// <summary>
        /// During a drag proposedState wins; otherwise the committed state is returned.
        /// </summary>
        int GetState()
        {
            if (appBarState == null)
            {

                return ABE_UNKNOWN;
            }
            return appBarState.proposedState == ABE_UNKNOWN ? appBarState.state : appBarState.proposedState;
        }

        void SetState()
        {
            SetState(GetState());
        }
		/// <summary>
		/// setState(state).
		/// </summary>
		/// <param name="state">ABE_TOP,...</param>
		void SetState(int state)
		{
			// Does nothing before the window has a native handle.
			WindowInteropHelper helper = new WindowInteropHelper(this);
			if (helper.Handle == IntPtr.Zero) return;
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			// if none is autohide, we reset before the call (we will set it after if needed)
			var autohidebar = GetAutohideEdge();
            // lParam 0 in this call releases an auto-hide registration held on that edge, so each
            // SetState starts without one.
            if (autohidebar != ABE_UNKNOWN)
                AppBarMessage(ABM_SETAUTOHIDEBAR, autohidebar);

			// state is written first and then normalised by each branch: unknown and float end as
			// ABE_FLOAT, any other value ends as ABE_TOP.
			appBarState.state = state;
			switch (state)
			{
				case ABE_UNKNOWN:
					//make the window normal
					WindowHelper.ChangeWindowStyleEx(this, 0, 0x80);
					this.ShowInTaskbar = true;
					// ABE_UNKNOWN removes the appbar registration and leaves the window undocked.
					AppBarMessage(ABM_REMOVE);
					Model.ApplicationCore.ToolbarIsDocked = false;
					appBarState.state = ABE_FLOAT;
					break;

				case ABE_FLOAT:
					//make the window normal
					WindowHelper.ChangeWindowStyleEx(this, 0, 0x80);
					this.ShowInTaskbar = true;

					RECT rect = new RECT();
					// Floating sends ABM_SETPOS with an empty rectangle, and the current bounds
					// become the rectangle to return to later.
					AppBarMessage(ABM_SETPOS, ABE_FLOAT, 0, ref rect);
					appBarState.floatRect = new RECT((int)this.Left, (int)this.Top, (int)(this.Left + this.Width), (int)(this.Top + this.Height));
					Model.ApplicationCore.ToolbarIsDocked = false;
					appBarState.state = ABE_FLOAT;
					break;

				default:
					// Because & does not short-circuit and == binds tighter, the registration
					// request with lParam 1 is sent whenever forceAutoHide is false; the message
					// box appears only if auto-hide is on and the shell refused it, and auto-hide
					// is then switched off.
					if (forceAutoHide == false && Model.ApplicationCore.ToolbarIsAutoHide & Convert.ToBoolean(AppBarMessage(ABM_SETAUTOHIDEBAR, GetState(), 1)) == false) //We reset the autohidden flag and fail
					{
						Model.ApplicationCore.ToolbarIsAutoHide = false;

						Tomers.WPF.Localization.LanguageDictionary globalLanguage = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
						string ms = globalLanguage.Translate("Windows.ToolbarView.MsgTwoAutoHiddenBarsNotAllowed", "Text", "Cannot set the Main Window in 'auto-hide' mode here: Another window is already in auto-hide mode on this edge of your display.",typeof(string)) as string;
						ms = string.Format(ms, Environment.NewLine);

						IWMessageBoxView.Show(ms, IWMessageBoxButtons.Ok, MessageBoxIcon.Information);
					}

					if (Model.ApplicationCore.ToolbarIsAutoHide == false)
						WindowHelper.ChangeWindowStyleEx(this, 0x80, 0); //makes the window stick in taskbar
					else //we don't keep window in taskbar, because mouse issue (unless if it's in TaskBar, Vista does't send WM_NCMouseMove when mouse hovers) : BUT STILL SOME ISSUE with Alt+Tab !!
						WindowHelper.ChangeWindowStyleEx(this, 0, 0x80); //makes the window remove from taskbar

					this.ShowInTaskbar = Model.ApplicationCore.ToolbarIsAutoHide;

					APPBARDATA abd = new APPBARDATA();
					abd.cbSize = Marshal.SizeOf(abd);
					abd.hWnd = source.Handle;

					abd.uEdge = GetState();

					// abd.rc starts as the band that GetRect computes for the current edge.
					this.GetRect(GetState(), ref abd.rc);

					// An auto-hide bar sends an empty rectangle, so no work area is reserved; a
					// plain docked bar sends its band for the shell to reserve.
					if (Model.ApplicationCore.ToolbarIsAutoHide == true)
					{
						RECT autoHideRect = new RECT();
						AppBarMessage(ABM_SETPOS, ABE_TOP, 0, ref autoHideRect);
					}
					else
					{
						SHAppBarMessage(ABM_SETPOS, ref abd);
					}

					// The final bottom comes from the window's actual height, not from GetRect's
					// band.
					abd.rc.bottom = abd.rc.top + (int)this.ActualHeight;

					//if not configured to be always visible, make sure we hide it
					if (Model.ApplicationCore.ToolbarIsAutoHide)
						AdjustLocationForAutohide(this.appBarState.autoHideIsVisible, ref abd.rc);

					// The window slides to the computed rectangle, or jumps there if full-window
					// drag is off.
					SlideWindow(abd.rc);

					Model.ApplicationCore.ToolbarIsDocked = true;
					appBarState.state = ABE_TOP;
					break;
			}

			IntPtr topMostFlag = new IntPtr(HWND_NOTOPMOST);
			bool onTop = false;
			// The bar is made topmost when the model asks for it or when it is docked and
			// auto-hidden; SetWindowPos changes only the z-order.
			if (Model.ApplicationCore.ToolbarIsTopmost || (Model.ApplicationCore.ToolbarIsDocked == true && Model.ApplicationCore.ToolbarIsAutoHide == true))
			{
				topMostFlag = new IntPtr(HWND_TOPMOST);
				onTop = true;
			}
			log.Debug("SetState -- SetWindowPos(left: 0, top: 0, width: 0, height: 0)");
			SetWindowPos(source.Handle, topMostFlag, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);

			AppBarMessage(ABM_ACTIVATE);
			Topmost = onTop;
		}

		/// <summary>
		/// For a docked edge, fills the rectangle with the work area, lets the shell adjust it
		/// unless auto-hiding, and for the top edge sets the height to dockSizeVertical scaled by
		/// DPI: 60 at factor 1.25 gives 75 pixels. Floating leaves the rectangle as passed.
		/// </summary>
		void GetRect(int stateProposed, ref RECT rectProposed)
		{
			if (stateProposed != ABE_FLOAT)
			{
				//on recup la taille de l'ecran
				Rect rcWorkArea = WindowHelper.GetRealWorkingArea(this);
				rectProposed = new RECT(0, 0, (int)rcWorkArea.Width, (int)rcWorkArea.Height);
				if (Model.ApplicationCore.ToolbarIsAutoHide == false)
					AppBarMessage(ABM_QUERYPOS, stateProposed, 0, ref rectProposed);

				switch (stateProposed)
				{
					case ABE_TOP:
						double xFactor = 1.0, yFactor = 1.0;
						WindowHelper.GetSystemDPIFactors(ref xFactor, ref yFactor);
						rectProposed.bottom = rectProposed.top + (int)(appBarState.dockSizeVertical * yFactor);
						break;
				}
			}
		}

		/// <summary>
		/// Holding Ctrl forces floating when floating is allowed; otherwise the edge comes from the
		/// pointer position.
		/// </summary>
		int CalcProposedState(CustomWindow.POINT point)
		{
			bool control = ((GetKeyState(VK_CONTROL) & 0x8000) != 0) && ((appBarState.dockFlags & ABF_ALLOWFLOAT) != 0);

			int proposedState = control ? ABE_FLOAT : GetEdgeFromPoint(appBarState.dockFlags, point);

			return proposedState;
		}

		/// <summary>
		/// Returns ABE_FLOAT while the pointer is inside the work area shrunk by a scrollbar height
		/// at top and bottom, or when neither top nor bottom is allowed; otherwise it picks top or
		/// bottom by the pointer's sector around the screen centre, with the side sectors staying
		/// float.
		/// </summary>
		static int GetEdgeFromPoint(int flags, CustomWindow.POINT point)
		{
			int edge = ABE_FLOAT;

			if ((flags & ABF_ALLOWFLOAT) != 0)
			{
				RECT r = new RECT();
				SystemParametersInfoA(SPI_GETWORKAREA, 0, ref r, 0);
				InflateRect(ref r, 0, -GetSystemMetrics(SM_CYHSCROLL));
				if (PtInRect(r, point) || ((flags & ABF_ALLOWTOPBOTTOM) == 0))
					return edge;
			}

			int cx = GetSystemMetrics(SM_CXSCREEN);
			int cy = GetSystemMetrics(SM_CYSCREEN);

			Point dp = new Point(cx / 2, cy / 2);
			Point pt = new Point(point.x - dp.X, point.y - dp.Y);
			// Cross-multiplication compares slopes without division: on 1920x1080 with the pointer
			// at 1000,5 the offset is 40,-535, and 535*1920 exceeds 40*1080, so the pointer is in
			// the top sector.
			bool inSideSector = Math.Abs(pt.Y) * cx <= Math.Abs(pt.X) * cy;
			if (inSideSector)
				return edge;

			// A non-negative vertical offset means the lower half; an edge is chosen only if its
			// flag allows it, else the result is float.
			edge = 0 <= pt.Y ? ((flags & ABF_ALLOWBOTTOM) != 0 ? ABE_BOTTOM : ABE_FLOAT) : ((flags & ABF_ALLOWTOP) != 0 ? ABE_TOP : ABE_FLOAT);

			return edge;
		}

		/// <summary>
		/// Points lying on any edge count as inside.
		/// </summary>
		private static bool PtInRect(RECT rect, CustomWindow.POINT point)
		{
			if ((point.x < rect.left) | (point.x > rect.right))
				return false;

			if ((point.y < rect.top) | (point.y > rect.bottom))
				return false;

			return true;
		}

		/// <summary>
		/// Returns the edge, 1 or 2, on which the shell reports this window as the auto-hide bar,
		/// or ABE_UNKNOWN if neither.
		/// </summary>
		private int GetAutohideEdge()
		{
			WindowInteropHelper helper = new WindowInteropHelper(this);
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			for (int edge = 1; edge <= 2; ++edge)
			{
				if (source.Handle.ToInt32() == AppBarMessage(ABM_GETAUTOHIDEBAR, edge))
				{
					return edge;
				}
			}
			return ABE_UNKNOWN;
		}

		/// <summary>
		/// Moves an auto-hide docked bar's rectangle to its shown or hidden spot, returning false
		/// for floating or non-auto-hide states. Hidden at the top leaves a strip of twice the
		/// border height: a 60-high bar with a 1-pixel border gets offset -58, rectangle 0,-58 to
		/// width,2.
		/// </summary>
		bool AdjustLocationForAutohide(bool show, ref RECT rect)
		{
			int state = GetState();
			if (state == ABE_UNKNOWN || state == ABE_FLOAT || Model.ApplicationCore.ToolbarIsAutoHide == false)
				return false;

			int offset = 0;

			if (!show)
			{
				int nBorderSize = 2 * GetSystemMetrics(SM_CYBORDER);

				switch (GetState())
				{
					case ABE_TOP:
						offset = -(rect.Height - nBorderSize);
						break;
					// The bottom case puts the top just above the screen's bottom, leaving the
					// same strip visible.
					case ABE_BOTTOM:
						offset = GetSystemMetrics(SM_CYSCREEN) - nBorderSize;
						break;
				}
			}

			rect = new RECT(0, offset, rect.Width, offset + rect.Height);

			return true;
		}

		/// <summary>
		/// Slides an auto-hide bar in or out, starting the polling timer when shown and stopping it
		/// when hidden; autoHideIsVisible stays true when no auto-hide adjustment applies.
		/// </summary>
		void ShowHiddenAppBar(bool show)
		{
			WindowInteropHelper helper = new WindowInteropHelper(this);
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			RECT rect = new RECT((int)this.Left, (int)this.Top, (int)(this.Left + this.Width), (int)(this.Top + this.Height));
            this.appBarState.autoHideIsVisible = true;
			if (AdjustLocationForAutohide(show, ref rect))
			{
                this.appBarState.autoHideIsVisible = show;
				SlideWindow(rect);
			}

			if (show)
			{
				SetTimer(source.Handle, AUTOHIDETIMERID, AUTOHIDETIMERINTERVAL, 0);
			}
			else
			{
				KillTimer(source.Handle, AUTOHIDETIMERID);
			}
		}

		/// <summary>
		/// Animates to the target over AUTOHIDETIMERINTERVAL milliseconds when full-window drag is
		/// on, then sets the exact target; nothing happens if the window already has that
		/// rectangle.
		/// </summary>
		void SlideWindow(RECT rectEnd)
		{
			WindowInteropHelper helper = new WindowInteropHelper(this);
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			bool fWindowPullDown = false;
			SystemParametersInfoA(SPI_GETDRAGFULLWINDOWS, 0, ref fWindowPullDown, 0);


			RECT rectStart = new RECT();
			rectStart.top = (int)this.Top;
			rectStart.left = (int)this.Left;
			rectStart.right = (int)(this.Width + this.Left);
			rectStart.bottom = (int)(this.Height + this.Top);

			if (rectStart != rectEnd)
			{
				if (fWindowPullDown)
				{
					int dwStart = GetTickCount();
					int dwEnd = dwStart + AUTOHIDETIMERINTERVAL;
					int dwCurrent;
					RECT rectOld = new RECT();
					while ((dwCurrent = GetTickCount()) < dwEnd)
					{
						// Linear interpolation by elapsed time: moving left from 0 to -100, after
						// 200 of 400 ms gives 0 - 100*200/400 = -50.
						int left = rectStart.left - ((rectStart.left - rectEnd.left) * (dwCurrent - dwStart) / AUTOHIDETIMERINTERVAL);
						int top = rectStart.top - ((rectStart.top - rectEnd.top) * (dwCurrent - dwStart) / AUTOHIDETIMERINTERVAL);
						int width = rectStart.Width - ((rectStart.Width - rectEnd.Width) * (dwCurrent - dwStart) / AUTOHIDETIMERINTERVAL);
						int height = rectStart.Height - ((rectStart.Height - rectEnd.Height) * (dwCurrent - dwStart) / AUTOHIDETIMERINTERVAL);

						// The loop runs on the UI thread until the interval ends; when nothing
						// moved this pass, a Render-priority dispatch lets pending rendering run.
						if (rectOld.left != left || rectOld.top != top || rectOld.Width != width || rectOld.Height != height)
						{
							rectOld.left = left;
							rectOld.top = top;
							rectOld.right = left + width;
							rectOld.bottom = top + height;

							this.Left = left;
							this.Top = top;
							this.Width = width;
							this.Height = height;
						}
						else
						{
							//WPF will simply not refresh, if we use the same values.
							Dispatcher.Invoke(DispatcherPriority.Render,
							new Action(delegate { }));
						}
					}
				}
				this.Left = rectEnd.left;
				this.Top = rectEnd.top;
				this.Width = rectEnd.Width;
				this.Height = rectEnd.Height;
			}
		}

		/// <summary>
		/// Hook added in OnSourceInitialized: tracks move state for every window, routes
		/// activation, hit-test, moving and position messages to the appbar handlers when docking
		/// is allowed, and watches for ABN_POSCHANGED on the callback id. Only the timer, that
		/// notice and sometimes the hit test are marked handled.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			IntPtr result = IntPtr.Zero;

			switch (msg)
			{
				case WM_ENTERSIZEMOVE:
					moving = true;
					if (CanDock == false)
						break;

					OnEnterSizeMove();
					break;

				// The end of a move clears the drag flags and lets OnExitMouseMove commit a dock
				// or a maximize.
				case WM_EXITSIZEMOVE:
					moving = false;
					nclbd = false;
                    _isWaitingMove = false;
					OnExitMouseMove();
					break;
                case WM_WINDOWPOSCHANGED:
                    OnWindowPosChanged(lParam);
                    break;


                case WM_NCLBUTTONDOWN:
                    nclbd = true;
                    break;
                case WM_ACTIVATE:
					if (CanDock == false)
						break;

					OnActivate(wParam);
					break;

				case WM_TIMER:
					if (CanDock == true)
						OnTimer();
					// Timer messages are consumed even with docking off.
					handled = true;
					break;

				case WM_NCMOUSEMOVE:
					if (CanDock == false)
						break;
					OnNcMouseMove();
					break;

				case WM_NCHITTEST:
					if (CanDock == false)
						break;
					result = OnNcHitTest(lParam, ref handled);
					break;

				case WM_MOVING:
					if (CanDock == false)
						break;
					OnMoving(lParam);
					break;

				default:
					if (CanDock && msg == uCallBack)
					{
						// A shell position change re-applies the docked position; floating bars
						// ignore it.
						if (wParam.ToInt32() == ABN_POSCHANGED)
						{
							if (GetState() != ABE_FLOAT)
							{
								SetState();
							}
							handled = true;
						}
					}
					break;
			}

			return result;
		}

		/// <summary>
		/// Before a drag, a docked bar's float rectangle gets the current height and at least
		/// MinWidth, and proposedState is seeded with the current state so GetState reports it
		/// during the move.
		/// </summary>
		void OnEnterSizeMove()
		{
			//store rect pos in case we switch to float from dock state
			if (Model.ApplicationCore.ToolbarIsDocked)
			{
				appBarState.floatRect.bottom = appBarState.floatRect.top + (int)this.Height;
				if ((appBarState.floatRect.right - appBarState.floatRect.left) < (int)this.MinWidth)
					appBarState.floatRect.right = appBarState.floatRect.left + (int)this.MinWidth;
			}

			appBarState.proposedState = GetState();
		}

		/// <summary>
		/// With docking, re-registers the bar if a drag unregistered it, which applies the dropped
		/// state through SetState while proposedState still holds it, then clears the proposal and
		/// stores the new float rectangle if the drop floated. Without docking, a drop with the
		/// pointer at or above the work area top maximizes.
		/// </summary>
		void OnExitMouseMove()
		{
			if (CanDock)
			{
				var oldState = appBarState.proposedState;
				RegisterBar();
				appBarState.proposedState = ABE_UNKNOWN;

				//store rect pos in case we switch to float from dock state (and update screen)
				if (oldState == ABE_FLOAT)
					appBarState.floatRect = new RECT((int)this.Left, (int)this.Top, (int)(this.Left + this.Width), (int)(this.Top + this.Height));
			}
            else
            {
                // #9614
                if (this.WindowState != System.Windows.WindowState.Maximized)
                {
                    if (System.Windows.Forms.Control.MousePosition.Y <= WindowHelper.GetRealWorkingArea(this).Y)
                        MaximizeWindow();
                }
            }
		}

		/// <summary>
		/// Runs on each WM_MOVING step: computes the edge under the cursor, and when leaving a
		/// docked position swaps the drag rectangle for the DPI-scaled float rectangle hanging from
		/// the cursor and centred on it.
		/// </summary>
		void OnMoving(IntPtr lParam)
		{
			RECT rect = new RECT();
			RtlMoveMemory(ref rect, lParam, Marshal.SizeOf(rect));
			int messagePos = GetMessagePos();
            // The short casts sign-extend each 16-bit half, so positions on monitors left of or
            // above the primary one stay negative.
            CustomWindow.POINT point = new CustomWindow.POINT((short)(messagePos & 0xFFFF), (short)((messagePos >> 16) & 0xFFFF));

			int state = CalcProposedState(point);
			if (appBarState.proposedState != ABE_FLOAT && state == ABE_FLOAT)
			{
				rect = appBarState.floatRect;
				//adapt location to screen ratio
				double xFactor = 1.0, yFactor = 1.0;
				WindowHelper.GetSystemDPIFactors(ref xFactor, ref yFactor);
				rect = appBarState.floatRect;
				rect.right = rect.left + (int)(rect.Width * xFactor);
				rect.bottom = rect.top + (int)(rect.Height * yFactor);
				// An 800-wide float rectangle at factor 1.25 becomes 1000 wide, and with the
				// cursor at 1500,5 it spans x 1000 to 2000 from y 5 downward.
				rect = new RECT(point.x - rect.Width / 2, point.y, point.x - rect.Width / 2 + rect.Width, point.y + rect.Height);
			}
			appBarState.proposedState = state;

			// Writing the rectangle back into lParam makes Windows use it for this move step.
			RtlMoveMemory(lParam, ref rect, Marshal.SizeOf(rect));
		}

		void OnActivate(IntPtr wParam)
		{
			// The low word of wParam is the activation state: any active value slides the bar out,
			// deactivation hides it.
			ShowHiddenAppBar(((wParam.ToInt32() & 0xFFFF) != WA_INACTIVE));
			AppBarMessage(ABM_ACTIVATE);
		}

		/// <summary>
		/// Polls while the auto-hide bar is shown: an inactive window hides again once the cursor
		/// is outside its bounds grown on each side by twice the double-click width and height.
		/// </summary>
		void OnTimer()
		{
            if (this.IsActive == true)
                return;

			WindowInteropHelper helper = new WindowInteropHelper(this);
			HwndSource source = HwndSource.FromHwnd(helper.Handle);

			int messagePos = GetMessagePos();
			CustomWindow.POINT point = new CustomWindow.POINT((short)(messagePos & 0xFFFF), (short)((messagePos >> 16) & 0xFFFF));

			RECT rect = new RECT();
			rect.top = (int)this.Top;
			rect.left = (int)this.Left;
			rect.right = (int)(this.Width + this.Left);
			rect.bottom = (int)(this.Height + this.Top);

			InflateRect(ref rect, 2 * GetSystemMetrics(SM_CXDOUBLECLK), 2 * GetSystemMetrics(SM_CYDOUBLECLK));
			if (!PtInRect(rect, point))
			{
				ShowHiddenAppBar(false);
			}
		}

		void OnNcMouseMove()
		{
			ShowHiddenAppBar(true);
		}

		/// <summary>
		/// Re-positions a docked bar that is not auto-hidden; floating or auto-hidden bars are left
		/// alone.
		/// </summary>
		void OnToolbarSizeChanged()
		{
			if (appBarState.state == ABE_FLOAT || Model.ApplicationCore.ToolbarIsAutoHide)
				return;

			SetState();
		}

		/// <summary>
		/// A maximized window whose new position is off its screen's working area origin is moved
		/// back there without resizing or z-order change; with docking on, the shell is then told
		/// the position changed.
		/// </summary>
		void OnWindowPosChanged(IntPtr lParam)
		{
			if (WindowState == System.Windows.WindowState.Maximized)
			{
				WindowPosition pos = (WindowPosition)Marshal.PtrToStructure(lParam, typeof(WindowPosition));

				var screen = WindowHelper.GetScreen(this);
				if (pos.Top != screen.WorkingArea.Y || pos.Left != screen.WorkingArea.X)
				{
					// cc-10882 - main toolbar frame with offset
                    WindowInteropHelper helper = new WindowInteropHelper(this);
                    HwndSource source = HwndSource.FromHwnd(helper.Handle);
                    log.DebugFormat("OnWindowPosChanged -- SetWindowPos(left: {0}, top: {1}, width: 0, height: 0)", screen.WorkingArea.X, screen.WorkingArea.Y);
                    SetWindowPos(source.Handle, IntPtr.Zero, screen.WorkingArea.X, screen.WorkingArea.Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
				}
			}

			if (false == CanDock)
				return;
			AppBarMessage(ABM_WINDOWPOSCHANGED);
		}

		/// <summary>
		/// Takes the default hit test, reports the client area as caption while the primary button
		/// is down so the bar can be dragged by its body, and while docked turns resize edges into
		/// a plain border.
		/// </summary>
		IntPtr OnNcHitTest(IntPtr lParam, ref bool handled)
		{
			handled = false;
			int hitTest = DefWindowProc(new WindowInteropHelper(this).Handle, WM_NCHITTEST, IntPtr.Zero, lParam).ToInt32();

            // With swapped buttons the right button is the primary one.
            bool swap = Convert.ToBoolean(GetSystemMetrics(SM_SWAPBUTTON));
            bool pushed = Convert.ToBoolean((short)(GetAsyncKeyState(swap ? VK_RBUTTON : VK_LBUTTON) & 0x8000));

            if (hitTest == HTCLIENT)
            {
                if (pushed)
                {
                    hitTest = HTCAPTION;
                }
            }

			if ((GetState() != ABE_FLOAT && GetState() != ABE_UNKNOWN) && (HTSIZEFIRST <= hitTest && hitTest <= HTSIZELAST))
			{
				//CCU-118
				hitTest = HTBORDER;
				handled = true;
			}

			return new IntPtr(hitTest);
		}

		/// <summary>
		/// The base receives true only for a docked bar that is not auto-hidden.
		/// </summary>
		protected override void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam, bool isDockedNotHidden)
		{
			//#6415 CC-102
			base.WmGetMinMaxInfo(hwnd, lParam, CanDock && Model.ApplicationCore.ToolbarIsDocked && Model.ApplicationCore.ToolbarIsAutoHide == false);
		}

		/// <summary>
		/// A docked bar that is not auto-hidden adds its docked height to the maximum height from
		/// the base class.
		/// </summary>
		protected override int GetWindowMaxHeight()
		{
			int maxHeight = base.GetWindowMaxHeight();
			if (CanDock && Model.ApplicationCore.ToolbarIsDocked == true && Model.ApplicationCore.ToolbarIsAutoHide == false)
				maxHeight += appBarState.dockSizeVertical;
			return maxHeight;
		}

		#endregion

		#region Dock

		/// <summary>
		/// Hands off to UnregisterBar, whose move and visibility guard decides whether the appbar
		/// is removed.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (false == CanDock)
				return;

			UnregisterBar();
		}
		#endregion

		/// <summary>
		/// Without docking, a press on a maximized window waits for the pointer to move beyond a
		/// 1-pixel tolerance, then restores the window under the cursor and starts a drag; with
		/// docking, any move over the window slides an auto-hidden bar out.
		/// </summary>
		private void ToolbarWindow_MouseMove(object sender, MouseEventArgs e)
		{
            //cc-3478
			if (!CanDock)
			{
                // #9614
                if (this._isWaitingMove && this.WindowState == System.Windows.WindowState.Maximized)
                {
                    System.Drawing.Point point = System.Windows.Forms.Control.MousePosition;
                    if (_mouseDragPosition.X < point.X - 1 || _mouseDragPosition.X > point.X + 1 || _mouseDragPosition.Y < point.Y - 1 || _mouseDragPosition.Y > point.Y + 1)
                    {
                        //restore toolbar first
                        //and change the left position to keep WPF happy with that
                        this._isWaitingMove = false;

                        double xFacter = 1.0, yFactor = 1.0;
                        WindowHelper.GetSystemDPIFactors(ref xFacter, ref yFactor);
                        // MousePosition is in device pixels; dividing by the DPI factor gives WPF
                        // units, so 1500 at 1.25 becomes 1200, and the restored window is centred
                        // there at the screen top.
                        double mouseX = point.X / xFacter;

                        this.WindowState = System.Windows.WindowState.Normal;
                        this.Left = mouseX - (this.RestoreBounds.Width / 2);
                        this.Top = 0;

                        this.Width = this.RestoreBounds.Width;
                        this.Height = this.RestoreBounds.Height;
                        WindowHelper.DragMove(this);
                    }
				}
				return;
			}
			OnNcMouseMove();
		}

		/// <summary>
		/// A title-bar drag of a registered docked bar unregisters it as soon as the window moves
		/// during the drag, releasing the reserved space.
		/// </summary>
		private void Window_LocationChanged(object sender, EventArgs e)
		{
			if (false == CanDock)
				return;

			if (nclbd)
			{
				if (fBarRegistered)
				{
                    UnregisterBar();
				}
			}
		}

		/// <summary>
		/// After the saved state is loaded, a docked bar registers when shown and unregisters when
		/// hidden.
		/// </summary>
		private void ToolbarWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			log.Debug("ToolbarWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)");
			if (Model.ApplicationCore.ToolbarIsDocked == true && loadStateDone == true)
			{
				if ((bool)e.NewValue == true)
				{
					RegisterBar();
				}
				else
				{
					UnregisterBar();
				}
			}
		}

		#endregion

        #region Flash

        /// <summary>
        /// Static routed command bound in the constructor to the configured shortcut.
        /// </summary>
        public static RoutedUICommand OpenHamburgerCommand = new RoutedUICommand() 
        { 
            Text = "ToolbarWindow.OpenHamburgerCommand" 
        };
        public static RoutedUICommand CloseApplicationRoutedCommand = new RoutedUICommand();

        /// <summary>
        /// Native handle taken in OnSourceInitialized and passed to the flash helpers.
        /// </summary>
        private IntPtr handle;
        private bool isFlashing;
        private object lockFlash = new object();
        /// <summary>
        /// Case ids whose alarm is running; flashing may stop only when this is empty or the window
        /// is active.
        /// </summary>
        private IList alarmInProgressCaseId = new ArrayList();

        /// <summary>
        /// Starts the flash.
        /// </summary>
        public void StartFlash()
        {
            // The lock and isFlashing flag make repeated alarms start flashing only once.
            lock (lockFlash)
            {
                if (!isFlashing)
                {
                    isFlashing = true;
                    Torravan.Desktop.WPFCommon.Controls.FlashWindow.Start(handle);
                }
            }
        }

        /// <summary>
        /// Stops the flash.
        /// </summary>
        public void StopFlash()
        {
            // Stopping is refused while other alarms are still listed and the window is inactive.
            lock (lockFlash)
            {
                if (alarmInProgressCaseId.Count == 0 || IsActive)
                {
                    isFlashing = false;
                    Torravan.Desktop.WPFCommon.Controls.FlashWindow.Stop(handle);
                }
            }
        }

        /// <summary>
        /// Alarms the windows is activated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolbarWindow_Activated(object sender, EventArgs e)
        {
            // Activating the window always stops flashing, because StopFlash allows it while the
            // window is active; the alarm list itself is left unchanged.
            StopFlash();
        }

        #endregion
    }
}
