/*
 * Wraps an EditorBox rich-text control in a user control that adds a formatting toolbar, spell
 * checking, table editing, HTML preview and a choice of point or pixel font-size units. Setup runs
 * in two stages: the constructor computes the zoom ratio, proxy, key bindings and font list, and
 * me_Loaded, once only, loads dictionaries, builds the spell checker and prepares the document.
 * Each toolbar, menu and keyboard formatting change is wrapped in BeginChange/EndChange around
 * placeholder runs from PreRunElementsProcessing. HandleSelectionChange, queued on the dispatcher,
 * copies the caret's formatting back into the toolbar while the changeWithCaretInsertion flag
 * blocks write-back. Dependency-property callbacks forward settings to the box and call
 * UpdateControls, and Dispose, which must come last, detaches handlers and releases the box.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Printing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    /// <summary>
    /// Provides a toolbar and support functions to control an EditorBox.
    /// </summary>
    [SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
    public partial class Editor
        : UserControl, IDisposable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Created in me_Loaded from the editor box and the overlay, so it is null before the first
        /// load and again after Dispose. The stop paths and ContainsMisspellWords test it for null,
        /// while StartAutoSpellChecking and StartManualSpellChecking call it directly and therefore
        /// need the control to have loaded first.
        /// </summary>
        private ISpellCheckerForControlBase spellCheckerForRichTextBox;

        /// <summary>
        /// Resolved in the constructor only outside design mode. It owns the loaded dictionaries,
        /// the engine that supplies suggestions and the current dictionary; OnGotKeyboardFocus and
        /// CheckLanguageMenuItems read the current dictionary back from it, so the choice made
        /// through one editor is visible to the others that share the manager.
        /// </summary>
        private ICheckSpellingManager checkSpellingManager;

        /// <summary>
        /// Captured once from ContainerAccessPoint; it supplies the global setting in the
        /// constructor and the logger when the HTML preview fails.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// Set by SetFontSize. Once true, InitializeDocument and the EditorFontSize setting handler
        /// stop resetting editorBox.FontSize to the default of 12, so a size chosen by code is not
        /// overwritten by a later zoom setting change.
        /// </summary>
        private bool isDefaultFontSizeDefined = false;

        /// <summary>
        /// Sizes offered by the size combo box, in the unit held by metric and in ascending order.
        /// SetFontSize and HandleSelectionChange rely on that order when they insert a size that is
        /// not listed.
        /// </summary>
        static double[] staticFontSizes = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        /// <summary>
        /// Filled lazily by IsHighContrast; stays null until the first read of that property.
        /// </summary>
        private IThemeManager theManager;

        /// <summary>
        /// Resolves the theme manager on first read and caches it, but reads CurrentTheme on every
        /// call, so GetHTML and InitializeDocument see a theme switch made while the editor is
        /// open. If resolution yields null the property reports false and tries again on the next
        /// read.
        /// </summary>
        private bool IsHighContrast
        {
            get
            {
                if ( theManager == null )
                {
                    theManager = ContainerAccessPoint.Container.Resolve<IThemeManager>();
                }

                return theManager != null && theManager.CurrentTheme.IsHighContrast;
            }
        }

        /// <summary>
        /// Taken in the constructor from the default value of the designer's IsInDesignMode
        /// metadata. When true, most property callbacks return at once, me_Loaded does nothing and
        /// Dispose skips the spell checker and editor box teardown.
        /// </summary>
        private bool isDesignMode = false;
        /// <summary>
        /// Becomes true at the end of the first non-design me_Loaded, so a control that is unloaded
        /// and loaded again is not set up twice. OnGotKeyboardFocus and the focus step after a size
        /// change also wait for it.
        /// </summary>
        private bool isAlreadyInitialized = false;
        /// <summary>
        /// Set by SetText, SetHTML and SetXAML; me_Loaded clears the box only when none of them ran
        /// first, so content given before the control loads is kept.
        /// </summary>
        private bool isTextInitialized = false;

        /// <summary>
        /// Widest fixed-size content plus the document's left and right page padding, cached by
        /// UpdatePageWidth and measured again only while recomputeFixedSize is true.
        /// </summary>
        private double maxFixedWidth;

        /// <summary>
        /// Prefix for the AlertSection of the table dialogs, set by SetCaseId. While it is null the
        /// concatenation yields just the suffix, because C# treats a null string operand as empty.
        /// </summary>
        private string caseId;

        /// <summary>
        /// Each editor gets its own copy of the static sizes, so sizes inserted for one editor do
        /// not show up in another; me_Loaded hands it to the size combo box.
        /// </summary>
        private IList<double> fontSizes = new ObservableCollection<double>( staticFontSizes );

        /// <summary>
        /// Sorted once in the constructor. SetFontName and HandleSelectionChange insert an unknown
        /// family before the first entry whose name compares greater without regard to case, which
        /// keeps the list in order.
        /// </summary>
        private Infrastructure.Collections.SortableObservableCollection<FontFamily> fontNames = new Infrastructure.Collections.SortableObservableCollection<FontFamily>();
        /// <summary>
        /// Unit of the sizes shown in the size combo box, either "pixel" or "point". The
        /// constructor lowercases the option and turns every other value, including this empty
        /// default that design mode keeps, into "point".
        /// </summary>
        string metric = string.Empty;

        /// <summary>
        /// Items added to the box's context menu each time it opens. RemoveDynamicMenu detaches
        /// their handlers and removes them from the menu, so this list must hold exactly what was
        /// inserted and nothing else.
        /// </summary>
        private readonly List<FrameworkElement> menuItems = new List<FrameworkElement>();

        /// <summary>
        /// Subscribed in the constructor and unsubscribed in Dispose; its EditorFontSize value
        /// drives convertRatio.
        /// </summary>
        IGlobalSetting globalSetting;

        /// <summary>
        /// Used only by ConvertSizes, which calls it without a target type, parameter or culture.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter converter = new RelativeSizeUsingFontSizeRatioOptionConverter();

        /// <summary>
        /// Cache flag for IsEmpty. editorBox_TextChanged raises it only when text is removed, or
        /// when text is added while the cached answer is empty; adding text to a non-empty document
        /// cannot make it empty, so a cached false stays correct.
        /// </summary>
        private bool recomputeIsEmpty = true;
        private bool isEmpty = true;

        /// <summary>
        /// Raised after text changes, column edits and table property changes; UpdatePageWidth
        /// measures the blocks again only while it is true and the format is HTML.
        /// </summary>
        private bool recomputeFixedSize = true;

        /// <summary>
        /// Sends the size through the converter and casts the result back to double; a converter
        /// result of any other type throws InvalidCastException at the cast. Used for the box font
        /// size when zoom is off or the box is one-line.
        /// </summary>
        private double ConvertSizes( double originalSize )
        {
            double newSize = originalSize;
            object ob = converter.Convert( originalSize, null, null, null );
            newSize = (double)ob;
            return newSize;
        }

        /// <summary>
        /// Scale factor for the editor view: 1 when zoom is off or the box is one-line, otherwise
        /// EditorFontSize divided by 12 and multiplied by GUIFontSizeRatio. A setting of 14 with a
        /// ratio of 1.5 gives 14 / 12 * 1.5 = 1.75. The value is published under the resource key
        /// convertRatioKey.
        /// </summary>
        public double convertRatio = 1.0f;

        /// <summary>
        /// The box's AcceptsTab as it stood when me_Loaded ran. When true, the focus handlers and
        /// the queued selection action turn AcceptsTab on while this control has keyboard focus and
        /// off when focus leaves.
        /// </summary>
        private bool isAcceptsTab;

        #endregion

        #region Initialization

        /// <summary>
        /// Runs once per process before the first Editor is created. It tells a running program
        /// from a designer by the default of IsInDesignMode, as the instance constructor does, and
        /// the bindings it registers apply to every EditorBox, including boxes used outside an
        /// Editor.
        /// </summary>
        static Editor()
        {
            PropertyMetadata designModeMetadata = DesignerProperties.IsInDesignModeProperty.GetMetadata( typeof( DependencyObject ) );
            if ( !(bool)designModeMetadata.DefaultValue )
            {
                // Disable the default alignment shortcuts of the editor box.
                CommandManager.RegisterClassInputBinding( typeof( EditorBox ), new InputBinding( ApplicationCommands.NotACommand, new KeyGesture( Key.E, ModifierKeys.Control ) ) );
                CommandManager.RegisterClassInputBinding( typeof( EditorBox ), new InputBinding( ApplicationCommands.NotACommand, new KeyGesture( Key.J, ModifierKeys.Control ) ) );
                CommandManager.RegisterClassInputBinding( typeof( EditorBox ), new InputBinding( ApplicationCommands.NotACommand, new KeyGesture( Key.L, ModifierKeys.Control ) ) );
                CommandManager.RegisterClassInputBinding( typeof( EditorBox ), new InputBinding( ApplicationCommands.NotACommand, new KeyGesture( Key.R, ModifierKeys.Control ) ) );
            }
        }

        /// <summary>
        /// InitializeComponent must run first because editorBox, the combo boxes and the resource
        /// dictionary used below come from the markup. Services, the proxy, the scroll hook and the
        /// key bindings are set only outside design mode, while the size tooltip and the font list
        /// are filled in both cases; spell checking waits for me_Loaded.
        /// </summary>
        public Editor()
        {
            // Load up the XAML UI.
            InitializeComponent();

            container = ContainerAccessPoint.Container;
            globalSetting = container.Resolve<IGlobalSetting>();
            // Until Dispose removes this handler, the global setting object keeps a reference to
            // this editor and will call it on every setting change.
            globalSetting.PropertyChanged += new PropertyChangedEventHandler( globalSetting_PropertyChanged );

            // We want to convert 12 (the default fontSize) to the ratio requested from the config.
            // If ratio is 1, that means no convert.
            double fontSize = Convert.ToDouble( globalSetting.Get( "EditorFontSize" ) );

            // Only a multi-line box with zoom enabled is scaled; a one-line box or disabled zoom
            // always gets a ratio of 1, so its text keeps the unscaled size.
            if ( !editorBox.OneLineOnly && IsZoomEnabled )
            {
                convertRatio = ( fontSize / 12.0 ) * WindowsOptions.Default.GUIFontSizeRatio;
            }
            else
            {
                convertRatio = 1;
            }

            // Add throws if the key already exists, which is acceptable here because the
            // constructor runs once per instance; the later updates use the indexer, which
            // replaces the value.
            me.Resources.Add( "convertRatioKey", convertRatio );

            // Configure to see whether we are running in a designer.
            DependencyPropertyDescriptor dpd =
                DependencyPropertyDescriptor.FromProperty( DesignerProperties.IsInDesignModeProperty, typeof( DependencyObject ) );

            PropertyMetadata metadata = dpd.Metadata;
            // A designer overrides the default of IsInDesignMode to true, so reading the metadata
            // default tells a designer from a running program without needing a visual tree.
            this.isDesignMode = (bool)metadata.DefaultValue;

            if ( isDesignMode == false )
            {
                // Makes the editor box the logical focus inside this control's focus scope, so
                // focus given to the scope lands in the box.
                FocusManager.SetFocusedElement( this, editorBox );

                checkSpellingManager = ContainerAccessPoint.Container.Resolve<ICheckSpellingManager>();

                //
                // Configure the proxy server if needed.
                //
                string webProxyAddress = WindowsOptions.Default.WebProxyAddress;
                // A proxy is set only when an address is configured. Credentials are attached when
                // either the name or the password is non-empty; a malformed address makes new Uri
                // throw, and the catch then leaves the box with no proxy instead of failing
                // construction.
                if ( !string.IsNullOrEmpty( webProxyAddress ) )
                {
                    try
                    {
                        Uri address = new Uri( webProxyAddress );
                        WebProxy webProxy = new WebProxy();
                        webProxy.Address = address;
                        string proxyUsername = WindowsOptions.Default.WebProxyUsername;
                        string proxyPassword = WindowsOptions.Default.WebProxyPassword;
                        if ( !string.IsNullOrEmpty( proxyUsername ) || !string.IsNullOrEmpty( proxyPassword ) )
                        {
                            webProxy.Credentials = new NetworkCredential( proxyUsername, proxyPassword );
                        }
                        editorBox.Proxy = webProxy;
                    }
                    catch
                    {
                        editorBox.Proxy = null;
                    }
                }
                // Scroll changes, including viewport size changes, drive UpdatePageWidth; Dispose
                // removes this handler again.
                editorBox.ScrollChanged += new ScrollChangedEventHandler( editorBox_ScrollChanged );

                // Lowercasing lets "Pixel" and "PIXEL" match the comparison below.
                metric = WindowsOptions.Default.EditorFontSizeUnits.ToLowerInvariant();

                // The same three gestures are bound to NotACommand on this instance, as the static
                // constructor does class-wide for the alignment keys; OnKeyDown carries its own
                // bold, italic and underline handling with the read-only and format checks.
                KeyBinding kb1 = new KeyBinding( ApplicationCommands.NotACommand, Key.B, ModifierKeys.Control );
                KeyBinding kb2 = new KeyBinding( ApplicationCommands.NotACommand, Key.I, ModifierKeys.Control );
                KeyBinding kb3 = new KeyBinding( ApplicationCommands.NotACommand, Key.U, ModifierKeys.Control );
                this.EditorBox.InputBindings.Add( kb1 );
                this.EditorBox.InputBindings.Add( kb2 );
                this.EditorBox.InputBindings.Add( kb3 );
            }

            // Translate falls back to the given English pattern, whose {0} receives the unit text;
            // the unit text also falls back to English when no translation is found.
            string buttonFontSizeToolTip = LanguageDictionary.Current.Translate( "Editor.DetailedFontSize", "ToolTip", "Font Size ({0})", typeof( string ) ) as string;
            string measurementUnit = null;
            if ( metric == "pixel" )
            {
                measurementUnit = LanguageDictionary.Current.Translate<string>( "Editor.PixelUnitText", "Text" ) ?? "In Pixels";
            }
            else
            {
                // Any value other than "pixel" is turned into "point" here, so the two size
                // converters only ever see these two strings.
                metric = "point";
                measurementUnit = LanguageDictionary.Current.Translate<string>( "Editor.PointUnitText", "Text" ) ?? "In Points";
            }
            // string.Format fills the unit into the pattern, for example "Font Size (In Points)"
            // with the fallback texts.
            comboBoxFontSize.ToolTip = string.Format( buttonFontSizeToolTip, measurementUnit );

            // The fonts to be added to the ComboBox
            foreach ( FontFamily f in Fonts.SystemFontFamilies )
            {
                fontNames.Add( f );
            }

            // EditorFontFamilyComparer compares the families' string forms with the current
            // culture, so the combo lists fonts alphabetically.
            fontNames.Sort( new EditorFontFamilyComparer() );

            comboBoxFontName.ItemsSource = fontNames;
        }

        /// <summary>
        /// Reacts only to EditorFontSize. It recomputes the ratio with the same rule as the
        /// constructor and republishes it; the box's FontSize is reset to 12 in zoom mode or to
        /// ConvertSizes(12) otherwise, unless SetFontSize has already fixed a size. The null check
        /// covers a cleared editorBox.
        /// </summary>
        void globalSetting_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( "EditorFontSize".Equals( e.PropertyName ) )
            {
                double fontSize = Convert.ToDouble( globalSetting.Get( "EditorFontSize" ) );

                if ( editorBox != null )
                {
                    if ( !editorBox.OneLineOnly && IsZoomEnabled )
                    {
                        convertRatio = ( fontSize / 12.0 ) * WindowsOptions.Default.GUIFontSizeRatio;
                        if ( !isDefaultFontSizeDefined )
                        {
                            editorBox.FontSize = 12.0;
                        }
                    }
                    else
                    {
                        convertRatio = 1;
                        if ( !isDefaultFontSizeDefined )
                        {
                            editorBox.FontSize = ConvertSizes( 12.0 );
                        }
                    }

                    me.Resources[ "convertRatioKey" ] = convertRatio;
                }
            }
        }

        /// <summary>
        /// Called from me_Loaded and after every SetHTML, so the settings below are applied to
        /// newly loaded content: the wrap length, the default font size, zero margin on the caret's
        /// paragraph and, for read-only high contrast, white-on-black colors.
        /// </summary>
        private void InitializeDocument()
        {
            // With the default NaN wrap length the page width is automatic, and UpdatePageWidth
            // may later widen it to fit fixed-size content.
            editorBox.Document.PageWidth = WrapLength;
            // We want to convert 12 (the default fontSize) to the ratio requested from the config.
            // If ratio is 1, that means no convert.
            double fontSize = Convert.ToDouble( globalSetting.Get( "EditorFontSize" ) );

            // In zoom mode convertRatio keeps the value computed in the constructor or by the
            // setting handler; only the non-zoom branch forces it to 1 and republishes it.
            if ( !editorBox.OneLineOnly && IsZoomEnabled )
            {
                if ( !isDefaultFontSizeDefined )
                {
                    editorBox.FontSize = 12.0;
                }
            }
            else
            {
                convertRatio = 1;
                if ( !isDefaultFontSizeDefined )
                {
                    editorBox.FontSize = ConvertSizes( 12.0 );
                }

                me.Resources[ "convertRatioKey" ] = convertRatio;
            }

            // The caret's paragraph loses its default spacing. When the caret is not inside any
            // paragraph but at the start of a line, an empty zero-margin paragraph is appended to
            // the end of the document.
            if ( editorBox.CaretPosition != null )
            {
                if ( editorBox.CaretPosition.Paragraph != null )
                {
                    editorBox.CaretPosition.Paragraph.Margin = new Thickness( 0 );
                }
                else if ( editorBox.CaretPosition.IsAtLineStartPosition )
                {
                    editorBox.Document.Blocks.Add( new Paragraph { Margin = new Thickness( 0 ) } );
                }
            }

	    	//MIX-324 - Enhanced accessibility for visually impaired
            if (editorBox.IsReadOnly & IsHighContrast)
            {
                editorBox.Document.Background = Brushes.Black;
                editorBox.Document.Foreground = Brushes.White;
                SetColors( Brushes.Black, Brushes.White, editorBox.Document );
                
            }
            // END
        }
        /// <summary>
        /// Setup for the first non-design load: empty default text, the size list, dictionaries
        /// with their menu items, moving this control's own context-menu items into the box's menu,
        /// creating the spell checker, choosing the auto mode, selecting a dictionary,
        /// InitializeDocument, then starting auto checking when asked.
        /// </summary>
        private void me_Loaded( object sender, RoutedEventArgs e )
        {
            if ( isDesignMode == false && !isAlreadyInitialized )
            {
                if ( !isTextInitialized )
                {
                    this.SetText( "" ); // The editorBox is empty by default.
                }

                // The size list is bound only now, so size-combo events do not fire during
                // construction.
                comboBoxFontSize.ItemsSource = fontSizes;
                #region Initialize Spell Check Engine
                // Set the combobox of dictionaries.
                CultureInfo ci = CultureInfo.CurrentUICulture;

                // Loads from the relative folder "Dictionaries"; the loop below works with
                // whatever the manager then lists.
                checkSpellingManager.LoadDictionaries( "Dictionaries" );

                AbstractDictionary defaultDictionary = null;
                AbstractDictionary currentUICultureDictionary = null;

                string currentDictionnaryName = WindowsOptions.Default.SpellCheckerCurrentDictionary;

                // Each dictionary goes both to the toolbar combo and to the language submenu.
                // Every menu item carries its dictionary in Tag, which menuItemLanguages_Click and
                // CheckLanguageMenuItems read back.
                foreach ( var dictionary in checkSpellingManager.Dictionaries )
                {
                    if ( dictionary.Name == currentDictionnaryName )
                    {
                        defaultDictionary = dictionary;
                    }

                    // A dictionary matches the UI culture when its first locale equals the culture
                    // name, such as "fr-FR"; when several match, the last one in the list wins
                    // because the loop keeps overwriting.
                    if ( dictionary.Locales != null &&
                        dictionary.Locales.Length > 0 &&
                        ci.Name == dictionary.Locales[ 0 ] )
                    {
                        currentUICultureDictionary = dictionary;
                    }

                    comboBoxDictionary.Items.Add( dictionary );

                    MenuItem languageMenuItem = new MenuItem();
                    languageMenuItem.Click += new RoutedEventHandler( menuItemLanguages_Click );
                    languageMenuItem.IsCheckable = true;
                    languageMenuItem.Tag = dictionary;
                    languageMenuItem.Header = dictionary.ToString();

                    menuItemSpellCheckLanguages.Items.Add( languageMenuItem );
                }

                // Hack to put spellchecker's context menu items above the "Cut" "Copy" "Paste" items
                if ( this.ContextMenu != null && this.ContextMenu.HasItems )
                {
                    // Items of this control's own context menu are moved into the box's menu
                    // starting at the position of separatorSpellCheck, so they appear above it.
                    // The copy is needed because the source collection is cleared before
                    // reinsertion, which detaches the items from their first menu.
                    int index = editorBox.ContextMenu.Items.IndexOf( separatorSpellCheck );
                    ArrayList itemslist = new ArrayList( this.ContextMenu.Items );
                    this.ContextMenu.Items.Clear();

                    foreach ( object item in itemslist )
                    {
                        editorBox.ContextMenu.Items.Insert( index++, item );
                    }
                }

                // Needs the overlay from the markup; from here on the start methods, which call
                // the checker without a null test, can run.
                this.spellCheckerForRichTextBox = new SpellCheckerForRichTextBox( this.editorBox, this.overlay );

                // Prompt mode takes priority over the saved option and forces auto mode on.
                // Setting AutoSpellCheckMode runs its callback, which refreshes control
                // visibility.
                if ( !IsMisspellWordsPrompted )
                {
                    // set auto spell checking                
                    AutoSpellCheckMode = WindowsOptions.Default.SpellCheckerAuto;
                }
                else
                {
                    // If the messages are awaited to be checked, consider the spellchecking is in constant mode at start
                    AutoSpellCheckMode = true;
                }

                // Fallback order when no saved dictionary name matches: the first dictionary when
                // no UI-culture match exists, otherwise the culture match. With no dictionaries at
                // all, null is selected, which equals the default CurrentDictionary, so nothing
                // restarts.
                if ( defaultDictionary == null )
                {
                    if ( currentUICultureDictionary == null && checkSpellingManager.Dictionaries.Count > 0 )
                    {
                        defaultDictionary = checkSpellingManager.Dictionaries[ 0 ];
                    }
                    else
                    {
                        defaultDictionary = currentUICultureDictionary;
                    }
                }

                SelectLanguage( defaultDictionary );
                #endregion

                // Captured after the markup has applied the box's settings and before the focus
                // handlers start using it.
                isAcceptsTab = editorBox.AcceptsTab;
                InitializeDocument();

                // Auto checking starts only for an editable box in auto mode, and then only when
                // the saved option asks for it at start or words must be prompted.
                if ( !isAlreadyInitialized && !IsReadOnly && AutoSpellCheckMode )
                {
                    if ( WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart || IsMisspellWordsPrompted )
                    {
                        this.StartAutoSpellChecking();
                    }
                }

                isAlreadyInitialized = true;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The setting handler is removed in every case. Handlers are removed with freshly created
        /// delegates, which works because delegates compare equal when they target the same method
        /// on the same object. Afterwards EditorBox returns null and members that touch the box
        /// throw, so Dispose must be the last call.
        /// </summary>
        public void Dispose()
        {
            globalSetting.PropertyChanged -= new PropertyChangedEventHandler( globalSetting_PropertyChanged );

            // Clean up anything if we actually ran the main UI.
            if ( isDesignMode == false )
            {
                // Checking is stopped for whichever mode is active before the box it works against
                // is disposed.
                this.StopCheckSpelling();

                editorBox.ScrollChanged -= new ScrollChangedEventHandler( editorBox_ScrollChanged );

                // Dispose spell check InputControls
                if ( menuItemSpellCheckLanguages.Items.Count > 0 )
                {
                    // remove all occurrences of the click handlers
                    foreach ( object item in menuItemSpellCheckLanguages.Items )
                    {
                        MenuItem menuItem = item as MenuItem;
                        if ( menuItem != null )
                        {
                            menuItem.Click -= new RoutedEventHandler( menuItemLanguages_Click );
                        }
                    }
                    // Clearing comes after the click handlers were detached, since the loop needs
                    // the items still in place.
                    menuItemSpellCheckLanguages.Items.Clear();
                }

                if ( editorBox != null )
                {
                    editorBox.Dispose();
                    editorBox = null;
                }

                if ( spellCheckerForRichTextBox != null )
                {
                    this.spellCheckerForRichTextBox.Dispose();
                    this.spellCheckerForRichTextBox = null;
                }
            }
        }
        #endregion

        #region ICheckSpellingControl

        /// <summary>
        /// Gives code in the assembly the checker; it is null before the first load and after
        /// Dispose, which editorBox_TextChanged checks.
        /// </summary>
        internal ISpellCheckerForControlBase SpellCheckerForControlBase
        {
            get
            {
                return this.spellCheckerForRichTextBox;
            }
        }
        #endregion

        #region DependencyProperty

        // Summary:
        //     Dependency property for the OneLineOnly property.
        public static readonly DependencyProperty OneLineOnlyProperty = DependencyProperty.Register(
            "OneLineOnly",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( false, new PropertyChangedCallback( OneLineOnlyPropertyChangedCallback ) ) );

        // Summary:
        //     Gets or sets a flag indicating if the editor should be used in the one-line only mode.
        //
        // Returns:
        //     True if the editor is in one-line only mode.
        public bool OneLineOnly
        {
            get
            {
                return (bool)this.GetValue( OneLineOnlyProperty );
            }

            set
            {
                // The CLR setter raises PropertyChanged after SetValue, but bindings, styles and
                // markup set the dependency property through SetValue directly, so PropertyChanged
                // fires only when code assigns this wrapper. The same holds for every wrapper in
                // this class.
                this.SetValue( OneLineOnlyProperty, value );
                this.OnPropertyChanged( "OneLineOnly" );
            }
        }

        /// <summary>
        /// Changes are forwarded to the box by the callback; the default true is never pushed, so
        /// the box keeps its own value until this property is set to false.
        /// </summary>
        public static readonly DependencyProperty IsAdvancedEmojiRenderProperty =
            DependencyProperty.Register( "IsAdvancedEmojiRender", typeof( bool ), typeof( Editor ), new UIPropertyMetadata( true, new PropertyChangedCallback( IsAdvancedEmojiRenderPropertyChangedCallback ) ) );

        public bool IsAdvancedEmojiRender
        {
            get
            {
                return (bool)GetValue( IsAdvancedEmojiRenderProperty );
            }

            set
            {
                SetValue( IsAdvancedEmojiRenderProperty, value );
            }
        }

        /// <summary>
        /// Read by the constructor, the setting handler and InitializeDocument; changing it later
        /// does not recompute convertRatio until EditorFontSize changes or InitializeDocument takes
        /// its non-zoom branch.
        /// </summary>
        public static readonly DependencyProperty IsZoomEnabledProperty =
            DependencyProperty.Register( "IsZoomEnabled", typeof( bool ), typeof( Editor ), new UIPropertyMetadata( true, new PropertyChangedCallback( IsZoomEnabledPropertyChangedCallback ) ) );

        public bool IsZoomEnabled
        {
            get
            {
                return (bool)this.GetValue( IsZoomEnabledProperty );
            }
            set
            {
                this.SetValue( IsZoomEnabledProperty, value );
                this.OnPropertyChanged( "IsZoomEnabled" );
            }
        }

        private static void IsAdvancedEmojiRenderPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null && editor.EditorBox != null )
            {
                editor.EditorBox.IsAdvancedEmojiRender = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Writes the new value back onto the same property. WPF raises a property callback only
        /// when the effective value changes, so this write does not call the callback again.
        /// </summary>
        private static void IsZoomEnabledPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                editor.SetValue( IsZoomEnabledProperty, (bool)e.NewValue );
            }
        }

        /// <summary>
        /// One-line mode widens the page to 60000 so text never wraps and moves the misspelling
        /// underline down by 4. Leaving it restores WrapLength as page width but leaves the
        /// underline offset at 4. The callback does nothing until the box and its document exist.
        /// </summary>
        private static void OneLineOnlyPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null && editor.EditorBox != null && editor.EditorBox.Document != null )
            {
                if ( editor.OneLineOnly )
                {
                    editor.EditorBox.Document.PageWidth = 60000;
                    editor.MisspelledUnderlineOffset = 4;
                }
                else
                {
                    editor.EditorBox.Document.PageWidth = editor.WrapLength;
                }
            }
        }

        // Summary:
        //
        //      Dependency property for the AcceptsTab property.
        public static readonly DependencyProperty AcceptsTabProperty = DependencyProperty.Register(
            "AcceptsTab",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( false ) );

        // Summary:
        //          Gets or sets a flag indicating if Editor accepts tab.
        public bool AcceptsTab
        {
            get
            {
                return (bool)this.GetValue( AcceptsTabProperty );
            }

            set
            {
                // Only stored: nothing in this class copies it to the box, whose own AcceptsTab is
                // what isAcceptsTab captures at load.
                this.SetValue( AcceptsTabProperty, value );
                this.OnPropertyChanged( "AcceptsTab" );
            }
        }

        ///////////////////
        // AutomationNameDicoId
        public static readonly DependencyProperty AutomationNameDicoIdProperty = DependencyProperty.Register( "AutomationNameDicoId", typeof( string ), typeof( Editor ), new UIPropertyMetadata( "Editor.TextContent", new PropertyChangedCallback( ( sender, e ) =>
        {
            // Translates the new key with the attribute "Name" into AutomationName. The callback
            // does not run for the default key, so AutomationName keeps its own default until a
            // different key is set.
            Editor ed = sender as Editor;
            if ( ed == null )
                return;
            ed.AutomationName = LanguageDictionary.Current.Translate<string>( ed.AutomationNameDicoId, "Name" );
        } ) ) );

        public string AutomationNameDicoId
        {
            get
            {
                return (string)this.GetValue( AutomationNameDicoIdProperty );
            }

            set
            {
                this.SetValue( AutomationNameDicoIdProperty, value );
                this.OnPropertyChanged( "AutomationNameDicoId" );
            }
        }

        /// <summary>
        /// The default is computed once, when the Editor type is initialized, from the dictionary
        /// current at that moment; formatting with an empty argument fills a {0} placeholder with
        /// nothing, and a later language switch does not change this default.
        /// </summary>
        public static readonly DependencyProperty AutomationNameProperty = DependencyProperty.Register( "AutomationName", typeof( string ), typeof( Editor ), new UIPropertyMetadata( string.Format( LanguageDictionary.Current.Translate<string>( "Editor.TextContent", "Name" ), "" ) ) );

        public string AutomationName
        {
            get
            {
                return (string)this.GetValue( AutomationNameProperty );
            }
            set
            {
                this.SetValue( AutomationNameProperty, value );
                this.OnPropertyChanged( "AutomationName" );
            }
        }

        // Summary:
        //
        //      Dependency property for the AutoSpellCheckMode property.
        public static readonly DependencyProperty AutoSpellCheckModeProperty = DependencyProperty.Register(
            "AutoSpellCheckMode",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( true, new PropertyChangedCallback( AutoSpellCheckModePropertyChangedCallback ) ) );

        // Summary:
        //          Gets or sets a flag indicating if the editor should be used in the auto spell check mode.
        public bool AutoSpellCheckMode
        {
            get
            {
                return (bool)this.GetValue( AutoSpellCheckModeProperty );
            }

            set
            {
                this.SetValue( AutoSpellCheckModeProperty, value );
                this.OnPropertyChanged( "AutoSpellCheckMode" );
            }
        }

        /// <summary>
        /// Refreshes visibility only; starting and stopping checks is left to callers such as
        /// me_Loaded, IsReadOnly and RestartCheckSpelling.
        /// </summary>
        private static void AutoSpellCheckModePropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                editor.UpdateControls();
            }
        }

        // Summary:
        //
        //      Dependency property for the UseSpellChecker property.
        public static readonly DependencyProperty UseSpellCheckerProperty = DependencyProperty.Register(
            "UseSpellChecker",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( true, new PropertyChangedCallback( UseSpellCheckerPropertyChangedCallback ) ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if the editor should be used with a spell checker.
        public bool UseSpellChecker
        {
            get
            {
                return (bool)this.GetValue( UseSpellCheckerProperty );
            }

            set
            {
                this.SetValue( UseSpellCheckerProperty, value );
                this.OnPropertyChanged( "UseSpellChecker" );
            }
        }

        /// <summary>
        /// Only the toolbar and menu visibility follow this flag; the checker itself is still
        /// created in me_Loaded.
        /// </summary>
        private static void UseSpellCheckerPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                editor.UpdateControls();
            }
        }

        // Summary:
        //
        //      Dependency property for the AllowChangeFormat property.
        public static readonly DependencyProperty AllowChangeFormatProperty = DependencyProperty.Register(
            "AllowChangeFormat",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( false, new PropertyChangedCallback( AllowChangeFormatPropertyChangedCallback ) ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if the editor should allow for changing the format.
        public bool AllowChangeFormat
        {
            get
            {
                return (bool)this.GetValue( AllowChangeFormatProperty );
            }

            set
            {
                this.SetValue( AllowChangeFormatProperty, value );
                this.OnPropertyChanged( "AllowChangeFormat" );
            }
        }

        /// <summary>
        /// Refreshes visibility; the flag also decides, in the Format callback, whether a format
        /// switch resets fonts and clears spell marks.
        /// </summary>
        private static void AllowChangeFormatPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                editor.UpdateControls();
            }
        }

        // Summary:
        //
        //      Dependency property for the ShowToolbar property.
        public static readonly DependencyProperty ShowToolbarProperty = DependencyProperty.Register(
            "ShowToolbar",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( true, new PropertyChangedCallback( ShowToolbarPropertyChangedCallback ) ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if the editor should display the toolbar.
        public bool ShowToolbar
        {
            get
            {
                return (bool)this.GetValue( ShowToolbarProperty );
            }

            set
            {
                this.SetValue( ShowToolbarProperty, value );
                this.OnPropertyChanged( "ShowToolbar" );
            }
        }

        /// <summary>
        /// Visibility refresh; UpdateControls hides the toolbar tray when this is false or the
        /// editor is read-only.
        /// </summary>
        private static void ShowToolbarPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                editor.UpdateControls();
            }
        }

        // Summary:
        //
        //      Dependency property for the Format property.
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format",
            typeof( EditorType ),
            typeof( Editor ),
            new UIPropertyMetadata( EditorType.HTML, new PropertyChangedCallback( FormatPropertyChangedCallback ) ) );

        // Sumary:
        //
        //      Gets or sets the format, in which the text is to be edited.
        public EditorType Format
        {
            get
            {
                return (EditorType)this.GetValue( FormatProperty );
            }

            set
            {
                this.SetValue( FormatProperty, value );
                this.OnPropertyChanged( "Format" );
            }
        }

        /// <summary>
        /// Forwards the new format to the box, refreshes visibility and, when format changes are
        /// allowed, resets fonts for plain text and clears spell marks.
        /// </summary>
        private static void FormatPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                // Writing the same value back does not re-enter this callback, since WPF raises it
                // only on a change; going through the CLR setter raises PropertyChanged for
                // listeners.
                editor.Format = (EditorType)e.NewValue;

                // We update the editorbox now ...
                if ( editor.EditorBox != null )
                {
                    editor.EditorBox.Format = (EditorType)e.NewValue;
                }

                editor.UpdateControls();

                if ( editor.AllowChangeFormat )
                {
                    // The text is read first because the font changes touch the document, then
                    // written back. SetFontSize(12.0) takes pixels, so in point units the combo
                    // shows 12 * 0.75 = 9, and it also sets isDefaultFontSizeDefined.
                    if ( editor.Format == EditorType.Text )
                    {
                        // We're changing from HTML to plain text.
                        // Because we dropped many settings, we have to update those.

                        string text = editor.GetText();

                        editor.SetFontName( "Segoe UI" );
                        editor.SetFontSize( 12.0 );
                        editor.SetFontColor( Brushes.Black.Color );

                        editor.SetText( text );
                    }

                    // Runs for a switch in either direction, removing any marks left from a manual
                    // check.
                    editor.StopManualSpellChecking();
                }
            }
        }

        // Summary:
        //
        //      Dependency property for the IsReadOnly property.
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( false, new PropertyChangedCallback( IsReadOnlyPropertyChangedCallback ) ) );

        // Sumary:
        //
        //      Gets or sets a flag indicating if the text is to be read only.
        public bool IsReadOnly
        {
            get
            {
                return (bool)this.GetValue( IsReadOnlyProperty );
            }

            set
            {
                this.SetValue( IsReadOnlyProperty, value );
                this.OnPropertyChanged( "IsReadOnly" );
            }
        }

        /// <summary>
        /// The box becomes read-only, and with the visual-impairment accessibility option it also
        /// gets IsReadOnlyWithNavigation. Becoming read-only stops auto checking, or in manual mode
        /// clears marks while the checker is changing text; leaving it restarts auto checking under
        /// the same conditions as me_Loaded. UpdateControls runs last.
        /// </summary>
        private static void IsReadOnlyPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                // We update the editorbox now ...
                if ( editor.editorBox != null )
                {
                    var isReadOnly = (bool)e.NewValue;
                    editor.editorBox.IsReadOnly = isReadOnly;
                    if ( WindowsOptions.Default.AccessibilityVisualImpairmentProfile )
                    {
					// MIX-380 - Enhanced accessibility for visually impaired
                        editor.editorBox.IsReadOnlyWithNavigation = isReadOnly;
                    }
                }

                if ( editor.spellCheckerForRichTextBox != null )
                {
                    if ( (bool)e.OldValue == false && (bool)e.NewValue == true )
                    {
                        // setting to read only
                        if ( editor.AutoSpellCheckMode )
                        {
                            editor.StopAutoSpellChecking();
                        }
                        else
                        {
                            if ( editor.spellCheckerForRichTextBox.IsChangingText )
                            {
                                editor.StopManualSpellChecking();
                            }
                        }
                    }
                    else if ( (bool)e.OldValue == true && (bool)e.NewValue == false )
                    {
                        // leaving (now) read only - restore back auto underlining
                        if ( editor.AutoSpellCheckMode )
                        {
                            if ( WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart || editor.IsMisspellWordsPrompted )
                            {
                                editor.StartAutoSpellChecking();
                            }
                        }
                    }
                }

                editor.UpdateControls();
            }
        }

        // Summary:
        //
        //      Dependency property for the WrapLength property.
        public static readonly DependencyProperty WrapLengthProperty = DependencyProperty.Register(
            "WrapLength",
            typeof( double ),
            typeof( Editor ),
            new UIPropertyMetadata( double.NaN, new PropertyChangedCallback( WrapLengthPropertyChangedCallback ) ) );

        // Sumary:
        //
        //      Gets or sets the width, to which the text should wrap.
        public double WrapLength
        {
            get
            {
                return (double)this.GetValue( WrapLengthProperty );
            }

            set
            {
                this.SetValue( WrapLengthProperty, value );
                this.OnPropertyChanged( "WrapLength" );
            }
        }

        /// <summary>
        /// Writes the wrap length straight to the page width; NaN restores automatic width and
        /// hands control back to UpdatePageWidth. The box must exist when the value changes.
        /// </summary>
        private static void WrapLengthPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                editor.editorBox.Document.PageWidth = (double)e.NewValue;
            }
        }

        // Summary:
        //
        //      Dependency property for the UsePageWidthTrick property.
        public static readonly DependencyProperty UsePageWidthTrickProperty = DependencyProperty.Register(
            "UsePageWidthTrick",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( true, new PropertyChangedCallback( UsePageWidthTrickPropertyChangedCallback ) ) );

        // Sumary:
        //
        //      Gets or sets a flag indicating if page width trick should be used.
        public bool UsePageWidthTrick
        {
            get
            {
                return (bool)this.GetValue( UsePageWidthTrickProperty );
            }

            set
            {
                this.SetValue( UsePageWidthTrickProperty, value );
                this.OnPropertyChanged( "UsePageWidthTrick" );
            }
        }

        /// <summary>
        /// Only the two transitions change the scroll bar, and the default is true, so the callback
        /// first runs when the flag is set to false, leaving the box's markup setting in place
        /// until then.
        /// </summary>
        private static void UsePageWidthTrickPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                if ( !( (bool)e.OldValue ) && (bool)e.NewValue )
                {
                    editor.editorBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                else if ( (bool)e.OldValue && !( (bool)e.NewValue ) )
                {
                    editor.editorBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
            }
        }

        // Summary:
        //
        //      Dependency property for the UseAutoResize property.
        public static readonly DependencyProperty UseAutoResizeProperty = DependencyProperty.Register(
            "UseAutoResize",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( false, new PropertyChangedCallback( UseAutoResizePropertyChangedCallback ) ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if the editor should do tricks to get the text always fit the displaying area.
        public bool UseAutoResize
        {
            get
            {
                return (bool)this.GetValue( UseAutoResizeProperty );
            }

            set
            {
                this.SetValue( UseAutoResizeProperty, value );
                this.OnPropertyChanged( "UseAutoResize" );
            }
        }

        /// <summary>
        /// Forwarded to the box only when it exists; a value set before InitializeComponent would
        /// not reach it, but that cannot happen from outside.
        /// </summary>
        private static void UseAutoResizePropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null && editor.EditorBox != null )
            {
                editor.EditorBox.UseAutoResize = (bool)e.NewValue;
            }
        }

        // Summary:
        //
        //      Dependency property for the ShowImages property.
        public static readonly DependencyProperty ShowImagesProperty = DependencyProperty.Register(
            "ShowImages",
            typeof( bool ),
            typeof( Editor ),
            new UIPropertyMetadata( true, new PropertyChangedCallback( ShowImagesPropertyChangedCallback ) ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if the editor should show images.
        public bool ShowImages
        {
            get
            {
                return (bool)this.GetValue( ShowImagesProperty );
            }

            set
            {
                this.SetValue( ShowImagesProperty, value );
                this.OnPropertyChanged( "ShowImages" );
            }
        }

        /// <summary>
        /// Forwarded to the box, which AllowEmbeddedImagesAdding also reads before offering the
        /// image button.
        /// </summary>
        private static void ShowImagesPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null && editor.EditorBox != null )
            {
                editor.EditorBox.ShowImages = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Defaults to 0; OneLineOnly sets it to 4. The callback stores the value on the box object
        /// under this Editor-owned property key.
        /// </summary>
        public static readonly DependencyProperty MisspelledUnderlineOffsetProperty =
            DependencyProperty.Register( "MisspelledUnderlineOffset", typeof( double ), typeof( Editor ), new UIPropertyMetadata( 0.0, MisspelledUnderlineOffsetPropertyChangedCallback ) );

        public double MisspelledUnderlineOffset
        {
            get
            {
                return (double)GetValue( MisspelledUnderlineOffsetProperty );
            }
            set
            {
                SetValue( MisspelledUnderlineOffsetProperty, value );
                OnPropertyChanged( "MisspelledUnderlineOffset" );
            }
        }

        private static void MisspelledUnderlineOffsetPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            var editor = d as Editor;
            if ( editor != null && editor.EditorBox != null )
            {
                editor.EditorBox.SetValue( MisspelledUnderlineOffsetProperty, (double)e.NewValue );
            }
        }
        #endregion

        #region Individual Controls UI Update

        /// <summary>
        /// Recomputes visibility of the toolbars, spell-check items and preview item from
        /// ShowToolbar, IsReadOnly, Format, UseSpellChecker, AutoSpellCheckMode and
        /// IsMisspellWordsPrompted. It reads only current values, so calling it repeatedly is
        /// harmless, which is why every callback ends with it.
        /// </summary>
        private void UpdateControls()
        {
            toolBarTray.Visibility = ( !ShowToolbar || IsReadOnly ) ? Visibility.Collapsed : Visibility.Visible;
            Visibility toolbarVisibility = Format == EditorType.Text ? Visibility.Collapsed : Visibility.Visible;
            toolBarHTML.Visibility = toolbarVisibility;

            bool useSpellChecker = UseSpellChecker;
            toolBarSpellChecker.Visibility = useSpellChecker ? Visibility.Visible : Visibility.Collapsed;
            // The language submenu shares the separator's visibility: both show only for an
            // editable box that uses the spell checker.
            separatorSpellCheck.Visibility = ( useSpellChecker && !this.IsReadOnly ) ? Visibility.Visible : Visibility.Collapsed;
            menuItemSpellCheckLanguages.Visibility = separatorSpellCheck.Visibility;
            menuItemAutoSpellCheck.Visibility = this.buttonAutoSpellCheck.Visibility = ( useSpellChecker && !this.IsReadOnly && this.AutoSpellCheckMode ) ? Visibility.Visible : Visibility.Collapsed;
            // When words are prompted the auto toggles become Hidden instead of Collapsed: they
            // keep their space in the layout but are not shown or clickable, since prompting
            // forces auto checking on.
            if ( this.IsMisspellWordsPrompted )
            {
                this.menuItemAutoSpellCheck.Visibility = this.buttonAutoSpellCheck.Visibility = Visibility.Hidden;
            }
            // The HTML preview and its separator appear only in HTML format.
            separatorHtmlPreview.Visibility = Format == EditorType.HTML ? Visibility.Visible : Visibility.Collapsed;
            menuItemHtmlPreview.Visibility = separatorHtmlPreview.Visibility;
        }
        #endregion

        #region Functions

        public EditorBox EditorBox
        {
            get
            {
                return this.editorBox;
            }
        }

        /// <summary>
        /// The offset counts symbols: each element start or end is one, each character one. A
        /// document holding one paragraph with one empty run spans 4 symbols and counts as empty;
        /// typing one character makes it 5. Whitespace counts as content.
        /// </summary>
        public bool IsEmpty()
        {
            if ( recomputeIsEmpty )
            {
                // The flag is cleared before measuring; the result is stored and returned in one
                // step.
                recomputeIsEmpty = false;
                int length = editorBox.Document.ContentStart.GetOffsetToPosition( editorBox.Document.ContentEnd );
                return isEmpty = ( length <= 4 );
            }
            else
            {
                return isEmpty;
            }
        }

        // Summary:
        //
        //      Gets the text from the editor box, as it was, whether it was spell checked or whatever.
        public string GetText()
        {
            // Tabs become four spaces, so "a\tb" is returned as "a    b". Null, empty or
            // whitespace-only text is returned as the box gave it, so whitespace-only text keeps
            // its tabs; the overload with skipLastEndOfLine replaces nothing.
            string text = editorBox.GetText();
            if ( !string.IsNullOrWhiteSpace( text ) )
            {
                text = Regex.Replace( text, @"\t", "    " );
            }

            return text;
        }

        // Summary:
        //
        //      Gets the text from the editor box, as it was, whether it was spell checked or whatever.
        public string GetText( bool skipLastEndOfLine )
        {
            return editorBox.GetText( skipLastEndOfLine );
        }

        // Summary:
        //
        //      Sets the text to the editor box, this will overwrite anything it has already in the editor box.
        public void SetText( string text )
        {
            // Marks the text as set so me_Loaded does not clear it; unlike SetHTML it does not
            // call InitializeDocument.
            this.isTextInitialized = true;
            editorBox.SetText( text );
        }

        // Summary:
        //
        //      Gets the HTML format from the editor box, as it was, whether it was spell checked or whatever.
        public string GetHTML()
        {
            // The serializer is chosen by document size: below
            // EditorMaxDocumentElementsCountForSlowSerialization elements the slower serializer is
            // used, otherwise the fast one. With a limit of 500, a count of 120 uses
            // GetHTML(false) and any count of 500 or more uses GetHTML(true); a limit of 0 always
            // picks the fast path.
            int limitNumber = WindowsOptions.Default.EditorMaxDocumentElementsCountForSlowSerialization;
            int nbElement = GetElementsCount( editorBox.Document, limitNumber );
            if ( nbElement < limitNumber )
            {
                return GetHTML( false );
            }

            return GetHTML( true );
        }

        /// <summary>
        /// Counts logical descendants depth-first: each child adds one plus its own subtree. Before
        /// each new child it returns once the running count is above the limit, so large documents
        /// stop early with some value above the limit, which is all GetHTML needs. Children that
        /// are not DependencyObjects count once but are not descended.
        /// </summary>
        private int GetElementsCount( DependencyObject element, int limitElementsCount )
        {
            int nbSubElement = 0;
            IEnumerator elementsEnum = LogicalTreeHelper.GetChildren( element ).GetEnumerator();

            while ( elementsEnum.MoveNext() )
            {
                //Stop the counting when there is more elements than your limit parameter
                if ( nbSubElement > limitElementsCount )
                {
                    return nbSubElement;
                }

                nbSubElement++;
                DependencyObject obj = elementsEnum.Current as DependencyObject;
                if ( obj != null )
                {
                    nbSubElement += GetElementsCount( obj, limitElementsCount );
                }
            }

            return nbSubElement;
        }

        // Summary:
        //
        //      Gets the HTML format from the editor box, as it was, whether it was spell checked or whatever.
        public string GetHTML( bool useFastSerialization )
        {
            // In high contrast, locally white foregrounds are turned black and background opacity
            // is set to 1 before serializing, then locally black foregrounds turn white and
            // opacity drops to 0 again, so the stored HTML carries normal colors while the screen
            // keeps the high-contrast look.
            string rtf = null;

            if ( IsHighContrast )
            {
                ChangeColors( Brushes.White, Brushes.Black, editorBox.Document );
                ChangeBackgroundOpacity( 1, editorBox.Document );
            }

            // Keep the text foreground
            Brush saveForeground = editorBox.Document.Foreground;
            SolidColorBrush scb = saveForeground as SolidColorBrush;
            if ( scb == null || scb.Color != Colors.Black )   // This avoid cloning the document in the black case
            {
                // The document foreground is black only during serialization and restored right
                // after, so the HTML's default text color is black whatever the theme.
                editorBox.Document.Foreground = Brushes.Black;
                rtf = editorBox.GetHTML( useFastSerialization );
                editorBox.Document.Foreground = saveForeground;
            }
            else
            {
                rtf = editorBox.GetHTML( useFastSerialization );
            }

            if ( IsHighContrast )
            {
                ChangeColors( Brushes.Black, Brushes.White, editorBox.Document );
                ChangeBackgroundOpacity( 0, editorBox.Document );
            }

            return rtf;
        }

        /// <summary>
        /// Walks logical children recursively through TextElements only. Only elements with a
        /// locally set Background are touched, by setting Opacity on the brush itself, so every
        /// element sharing that brush object sees the change.
        /// </summary>
        public void ChangeBackgroundOpacity( float newBackgroundOpacity, DependencyObject element )
        {
            IEnumerator elementsEnum = LogicalTreeHelper.GetChildren( element ).GetEnumerator();

            TextElement tb;
            while ( elementsEnum.MoveNext() )
            {
                tb = elementsEnum.Current as TextElement;
                if ( tb != null )
                {
                    //if not set, prop value = DependencyProperty.UnsetValue, so  wee need to check
                    // first if local value is set or not
                    if ( !tb.ReadLocalValue( TextElement.BackgroundProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        tb.Background.Opacity = newBackgroundOpacity;
                    }

                    ChangeBackgroundOpacity( newBackgroundOpacity, tb );
                }
            }
        }

        /// <summary>
        /// Recursive over TextElements. Locally set foregrounds and block border brushes whose
        /// solid color equals oldForeground's color exactly, alpha included, are replaced: with
        /// white as the old color, a local #FFFFFFFF becomes the new brush while #FFFEFEFE stays.
        /// Non-solid brushes are left alone.
        /// </summary>
        public void ChangeColors( SolidColorBrush oldForeground, SolidColorBrush newForeground, DependencyObject element )
        {
            IEnumerator elementsEnum = LogicalTreeHelper.GetChildren( element ).GetEnumerator();

            while ( elementsEnum.MoveNext() )
            {
                TextElement tb = elementsEnum.Current as TextElement;

                if ( tb != null )
                {
                    //if not set, prop value = DependencyProperty.UnsetValue, so  wee need to check
                    // first if local value is set or not
                    if ( !tb.ReadLocalValue( TextElement.ForegroundProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        SolidColorBrush scb = tb.Foreground as SolidColorBrush;
                        // The is test also rejects null, so an element whose local foreground is
                        // null is skipped.
                        if ( scb is SolidColorBrush && scb.Color == oldForeground.Color )
                        {
                            tb.Foreground = newForeground;
                        }
                    }

                    // Inline elements never carry a local Block.BorderBrushProperty, so in
                    // practice only blocks reach this branch.
                    if ( !tb.ReadLocalValue( Block.BorderBrushProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        SolidColorBrush scb = tb.GetValue( Block.BorderBrushProperty ) as SolidColorBrush;
                        if ( scb is SolidColorBrush && scb.Color == oldForeground.Color )
                        {
                            tb.SetValue( Block.BorderBrushProperty, newForeground );
                        }
                    }

                    ChangeColors( oldForeground, newForeground, tb );
                }
            }
        }

        /// <summary>
        /// Unlike ChangeColors it compares nothing: every locally set background, foreground and
        /// block border on every nested TextElement gets the given brushes, and hyperlinks get the
        /// foreground even without a local one.
        /// </summary>
        private void SetColors( Brush background, Brush foreground, DependencyObject element )
        {
            IEnumerator elementsEnum = LogicalTreeHelper.GetChildren( element ).GetEnumerator();

            while ( elementsEnum.MoveNext() )
            {
                TextElement tb = elementsEnum.Current as TextElement;
                if ( tb != null )
                {
                    //if not set, prop value = DependencyProperty.UnsetValue, so  wee need to check
                    // first if local value is set or not
                    if ( !tb.ReadLocalValue( TextElement.BackgroundProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        tb.Background = background;
                    }

                    //if not set, prop value = DependencyProperty.UnsetValue, so  wee need to check
                    // first if local value is set or not
                    if ( !tb.ReadLocalValue( TextElement.ForegroundProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        tb.Foreground = foreground;
                    }
                    // needed for dealing with hyperlinks - foreground is equal to "{x:Null}"
                    else if ( tb is Hyperlink )
                    {
                        tb.Foreground = foreground;
                    }

                    if ( !tb.ReadLocalValue( Block.BorderBrushProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        tb.SetValue( Block.BorderBrushProperty, foreground );
                    }
                    SetColors( background, foreground, tb );
                }
            }
        }

        /// <summary>
        /// Delegates to the box, which owns image loading.
        /// </summary>
        public void LoadImages()  // Load project Image resources
        {
            editorBox.LoadImages();
        }

        // Summary:
        //
        //      Sets the rtf text to the editor box, this will overwrite anything it has already in the editor box.
        public void SetHTML( string html )
        {
            // InitializeDocument runs after loading so the page width, default size, caret
            // paragraph margin and high-contrast colors apply to the new content.
            this.isTextInitialized = true;
            editorBox.SetHTML( html );
            InitializeDocument();
        }

        // Summary:
        //
        //      Gets the XAML text from the editor box, this will return the rtf before any spell check was done.
        public string GetXAML()
        {
            return editorBox.GetXAML();
        }

        // Summary:
        //
        //      Sets the rtf text to the editor box, this will overwrite anything it has already in the editor box.
        internal void SetXAML( string xaml )
        {
            // Marks the text as set for me_Loaded; no InitializeDocument follows, unlike SetHTML.
            this.isTextInitialized = true;
            editorBox.SetXAML( xaml );
        }

        // Summary:
        //
        //      Inserts some text to the editor box, to the current cursor position.
        public void InsertText( string text )
        {
            // Delegates to the box; the toolbar state is not turned into a style on this path,
            // unlike the three-argument overload.
            editorBox.InsertText( text );
        }

        // Summary:
        //
        //      Inserts some text to the editor box, to the current cursor position, on a specific position controlled by insertBeforeCursor.
        public void InsertText( string text, bool insertBeforeCursor )
        {
            editorBox.InsertText( text, insertBeforeCursor );
        }

        // Summary:
        //
        //      Inserts some text to the editor box, to the current cursor position, on a specific position controlled by insertBeforeCursor.
        public void InsertText( string text, bool insertBeforeCursor, string cssStyle )
        {
            // Style takes presedence over attributes - thus these remain only when user input
            if ( string.IsNullOrEmpty( cssStyle ) )
            {
                // With no style given, one is built from the toolbar. Segoe UI, size 12 in point
                // units, black and bold checked give "font-family:Segoe
                // UI;font-size:16;color:#FF000000;font-weight:bold;". The size comes from
                // GetFontSize in pixels without a unit suffix, and the color is always added as
                // #AARRGGBB.
                cssStyle = string.Empty;

                // An empty family, when nothing is selected, leaves font-family out of the style.
                string fontFamily = ( comboBoxFontName.SelectedValue != null ? comboBoxFontName.SelectedValue.ToString() : "" );
                string fontSize = GetFontSize();
                Color foreground = this.buttonForegroundColor.SelectedColor;
                bool? fontBold = this.buttonBold.IsChecked;
                bool? fontItalic = this.buttonItalic.IsChecked;
                bool? fontUnderline = this.buttonUnderline.IsChecked;

                // MIX-315 - Make font family consistent in agent mail response
                if ( !string.IsNullOrEmpty( fontFamily ) )
                {
                    cssStyle += "font-family:" + fontFamily + ";";
                }

                if ( !string.IsNullOrEmpty( fontSize ) )
                {
                    cssStyle += "font-size:" + fontSize + ";";
                }

                cssStyle += "color:" + foreground.ToString( CultureInfo.InvariantCulture ) + ";";

                if ( fontBold != null && fontBold.Value )
                {
                    cssStyle += "font-weight:bold;";
                }

                if ( fontItalic != null && fontItalic.Value )
                {
                    cssStyle += "font-style:italic;";
                }

                if ( fontUnderline != null && fontUnderline.Value )
                {
                    cssStyle += "text-decoration:underline;";
                }
            }

            editorBox.InsertText( text, insertBeforeCursor, cssStyle );
        }

        // Summary:
        //
        //      Inserts some formated HTML code to the editor box, to the current cursor position.
        public void InsertHTML( string html )
        {
            // Delegates to the box; the HTML goes in at the caret with its own formatting.
            editorBox.InsertHTML( html );
        }

        // Summary:
        //
        //      Inserts some formated HTML code to the editor box, to the current cursor position, on a specific position controlled by insertBeforeCursor.
        public void InsertHTML( string html, bool insertBeforeCursor )
        {
            editorBox.InsertHTML( html, insertBeforeCursor );
        }

        #endregion

        #region Controls Events



        // Handle font name choice.
        private void comboBoxFontName_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Skipped while HandleSelectionChange copies the caret's formatting into the combo,
            // since applying then would write the shown font back onto the document.
            // BeginChange/EndChange make the change one undo unit with the placeholders around it.
            // Arial Narrow families get PostFontFamilyProcessing, and focus moves to the box
            // unless SetFontName caused the selection.
            FontFamily f = comboBoxFontName.SelectedItem as FontFamily;

            if ( ( null != f ) && !changeWithCaretInsertion )
            {
                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                editorBox.Selection.ApplyPropertyValue( FontFamilyProperty, f );

                this.PostRunElementsProcessing( processedInlines );

                if ( f.Source.StartsWith( "Arial Narrow", StringComparison.InvariantCultureIgnoreCase ) )
                {
                    this.PostFontFamilyProcessing();
                }

                editorBox.EndChange();
            }

            if ( changingFontNameOrSize )
            {
                return;
            }

            FocusOnEditor();
        }

        // Handle font size choices.
        private void comboBoxFontSize_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // The selected value is in display units and is converted before it is applied, so 12
            // in point units becomes 16 px. Focus moves only after the first load, so filling the
            // combo during setup does not pull focus.
            if ( comboBoxFontSize.SelectedItem != null && !changeWithCaretInsertion )
            {
                double double_size = (double)comboBoxFontSize.SelectedItem;

                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                editorBox.Selection.ApplyPropertyValue( FontSizeProperty, ConvertFontSizeToPxMetric( double_size ) );

                this.PostRunElementsProcessing( processedInlines );

                editorBox.EndChange();

                if ( changingFontNameOrSize )
                {
                    return;
                }

                if ( isAlreadyInitialized )
                {
                    FocusOnEditor();
                }
            }
        }

        /// <summary>
        /// Applies whatever is typed, parsed with the current culture, on every keystroke: typing
        /// "14" in point units first applies 1 px (1 / 0.75 rounded) and then 19 px (14 / 0.75 =
        /// 18.67 rounded). Text that does not parse, such as "" or "1a", throws and the empty catch
        /// ignores it.
        /// </summary>
        private void comboBoxFontSize_TextChanged( object sender, TextChangedEventArgs e )
        {
            try
            {
                double d = double.Parse( comboBoxFontSize.Text );

                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                editorBox.Selection.ApplyPropertyValue( FontSizeProperty, ConvertFontSizeToPxMetric( d ) );

                this.PostRunElementsProcessing( processedInlines );

                editorBox.EndChange();
            }
            catch
            {

            }

        }

        // Handle color choice.
        private void buttonForegroundColor_SelectedColorChanged( System.Windows.Media.Color obj )
        {
            // Same wrapping as the font changes; each pick creates a new brush for the selection.
            editorBox.BeginChange();

            // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
            IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

            editorBox.Selection.ApplyPropertyValue( ForegroundProperty, new SolidColorBrush( obj ) );

            this.PostRunElementsProcessing( processedInlines );

            editorBox.EndChange();

            FocusOnEditor();
        }

        // We need to create some fake inlines (usually with just a single space character in them) to make sure the RTF
        // control doesn't get too smart. We do this for we can't set styles on paragraphs - they are actually regarded as plain;
        // so, whenever a paragraph or a linebreak with style was selected and there's also some plaintext selected (like a plain
        // linebreak for instance, something just got messed up.
        private IEnumerable<Run> PreRunElementsProcessing()
        {
            // Works only on a non-empty selection. Walking up from the selection start, it keeps
            // the first ancestor whose end lies at or after the selection end, else searches the
            // whole document. Selected empty runs between line breaks get a space; selected breaks
            // followed by another selected break, or last in their list, get a new " " run after
            // them. All these runs are returned.
            LinkedList<Run> processedRuns = new LinkedList<Run>();

            if ( ( editorBox.Selection != null ) && !( editorBox.Selection.IsEmpty ) )
            {
                // We try to find the first parent element of the current selection.
                TextElement parentTextElement = editorBox.Selection.Start.Parent as TextElement;
                while ( parentTextElement != null )
                {
                    // We should probably only take the first element we find that fits in the children of the selection, so we don't mess up too much.
                    if ( editorBox.Selection.End.CompareTo( parentTextElement.ElementEnd ) <= 0 )
                    {
                        break;
                    }

                    parentTextElement = parentTextElement.Parent as TextElement;
                }

                // We try to find all the runs in our current selection.
                IEnumerable<Run> selectedRuns = null;
                if ( parentTextElement != null )
                {
                    selectedRuns = parentTextElement.FindChildren<Run>();
                }
                else
                {
                    selectedRuns = editorBox.Document.FindChildren<Run>();
                }

                // We go through them, and if we find empty runs ...
                foreach ( Run run1 in selectedRuns )
                {
                    // A run counts as selected when its end lies inside the selection.
                    if ( editorBox.Selection.Contains( run1.ElementEnd ) )
                    {
                        if ( ( run1.PreviousInline is LineBreak ) && ( ( run1.NextInline is LineBreak ) || ( run1.NextInline == null ) ) )
                        {
                            if ( run1.Text == string.Empty )
                            {
                                processedRuns.AddLast( run1 );
                            }
                        }
                    }
                }

                // ... we try to see whether they are preceded by a linebreak - and if they are ...
                foreach ( Run r in processedRuns )
                {
                    r.Text = " "; // We put a fake text in them, so the editor won't be so smart as to remove this paragraph.
                }

                // We fresh the list of inlines now.
                IEnumerable<LineBreak> fakeInlines = null;
                if ( parentTextElement != null )
                {
                    fakeInlines = parentTextElement.FindChildren<LineBreak>();
                }
                else
                {
                    fakeInlines = editorBox.Document.FindChildren<LineBreak>();
                }

                // We find all the linebreaks which is preceded by the linebreak.
                LinkedList<LineBreak> lineBreaks = new LinkedList<LineBreak>();
                foreach ( LineBreak lbreak in fakeInlines )
                {
                    if ( editorBox.Selection.Contains( lbreak.ElementEnd ) )
                    {
                        // A break qualifies when the next inline is also a selected break, or when
                        // it is the last inline of its parent.
                        if ( ( ( lbreak.NextInline is LineBreak ) && editorBox.Selection.Contains( lbreak.NextInline.ElementEnd ) ) || ( lbreak.NextInline == null ) )
                        {
                            lineBreaks.AddLast( lbreak );
                        }
                    }
                }

                // Breaks whose parent is neither a Span nor a Paragraph get no placeholder run.
                foreach ( LineBreak lbreak in lineBreaks )
                {
                    if ( lbreak.Parent is Span )
                    {
                        Run fake = new Run( " " );
                        ( (Span)lbreak.Parent ).Inlines.InsertAfter( lbreak, fake );
                        processedRuns.AddLast( fake );
                    }
                    else if ( lbreak.Parent is Paragraph )
                    {
                        Run fake = new Run( " " );
                        ( (Paragraph)lbreak.Parent ).Inlines.InsertAfter( lbreak, fake );
                        processedRuns.AddLast( fake );
                    }
                }
            }

            // An empty list is returned for a null or empty selection, so the post step then does
            // nothing.
            return processedRuns;
        }

        /// <summary>
        /// Empties every placeholder after the formatting command, so the runs keep the new
        /// formatting but show no text; inserted runs stay in the document as empty runs. Callers
        /// run it inside the same BeginChange/EndChange as the pre step so one undo covers both.
        /// </summary>
        private void PostRunElementsProcessing( IEnumerable<Run> processedRuns )
        {
            foreach ( Run r in processedRuns )
            {
                r.Text = string.Empty;
            }
        }

        private void buttonInsertLine_Click( object sender, RoutedEventArgs e )
        {
        }

        private void buttonInsertLink_Click( object sender, RoutedEventArgs e )
        {
        }

        private void buttonInsertImage_Click( object sender, RoutedEventArgs e )
        {
            // The box inserts the image; focus then returns to it so typing continues there.
            editorBox.InsertEmbeddedImage();
            FocusOnEditor();
        }

        // Auto spell checking button
        private void buttonAutoSpellCheck_Click( object sender, RoutedEventArgs e )
        {
            // A null IsChecked counts as off. The choice is saved to
            // SpellCheckerAutoSwitchOnAtStart, which me_Loaded, the IsReadOnly callback and
            // RestartCheckSpelling read when deciding whether to start automatically.
            if ( buttonAutoSpellCheck.IsChecked ?? false )
            {
                this.StartAutoSpellChecking();

                WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart = true;
            }
            else
            {
                this.StopAutoSpellChecking();

                WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart = false;
            }
        }

        /// <summary>
        /// Old marks are cleared before a new manual pass so results do not pile up.
        /// </summary>
        private void buttonSpellCheckStart_Click( object sender, RoutedEventArgs e )
        {
            this.StopManualSpellChecking();
            this.StartManualSpellChecking();
        }

        /// <summary>
        /// Menu counterpart of the toolbar toggle; MenuItem.IsChecked is a plain bool, so no null
        /// case exists.
        /// </summary>
        private void menuItemAutoSpellCheck_Click( object sender, RoutedEventArgs e )
        {
            if ( menuItemAutoSpellCheck.IsChecked )
            {
                this.StartAutoSpellChecking();
                WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart = true;
            }
            else
            {
                this.StopAutoSpellChecking();
                WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart = false;
            }
        }

        private void menuItemSpellCheckStart_Click( object sender, RoutedEventArgs e )
        {
            this.StopManualSpellChecking();
            this.StartManualSpellChecking();
        }

        /// <summary>
        /// Stops by the current mode: auto mode stops the background check, manual mode clears
        /// marks.
        /// </summary>
        public void StopCheckSpelling()
        {
            if ( AutoSpellCheckMode )
            {
                this.StopAutoSpellChecking();
            }
            else
            {
                this.StopManualSpellChecking();
            }
        }

        /// <summary>
        /// No-op when no engine is loaded or auto checking already runs, and then the toggles stay
        /// as they are. It needs me_Loaded to have created the checker; both the toolbar and menu
        /// toggles are set so they stay in step.
        /// </summary>
        public void StartAutoSpellChecking()
        {
            if ( checkSpellingManager.SpellCheckerEngine == null || this.spellCheckerForRichTextBox.IsAutoSpellChecking )
            {
                return;
            }

            this.spellCheckerForRichTextBox.StartAutoSpellCheck();

            buttonAutoSpellCheck.IsChecked = menuItemAutoSpellCheck.IsChecked = true;
        }

        /// <summary>
        /// Both toggles are unchecked even when no checker exists, so the UI shows auto checking as
        /// off.
        /// </summary>
        public void StopAutoSpellChecking()
        {
            if ( this.spellCheckerForRichTextBox != null )
            {
                this.spellCheckerForRichTextBox.StopAutoSpellCheck();
            }

            buttonAutoSpellCheck.IsChecked = menuItemAutoSpellCheck.IsChecked = false;
        }

        /// <summary>
        /// Calls the checker directly, so the control must have loaded.
        /// </summary>
        public void StartManualSpellChecking()
        {
            this.spellCheckerForRichTextBox.StartManualSpellCheck();
        }

        public void StopManualSpellChecking()
        {
            // Clear removes the marks of a manual pass; after Dispose the checker is null and
            // nothing happens.
            if ( this.spellCheckerForRichTextBox != null )
            {
                this.spellCheckerForRichTextBox.Clear();
            }
        }

        // Summary:
        //
        // Dependency property for IsMisspellWordsPrompted property.
        public static readonly DependencyProperty IsMisspellWordsPromptedProperty =
            DependencyProperty.Register( "IsMisspellWordsPrompted", typeof( bool ), typeof( Editor ), new UIPropertyMetadata( false, IsMisspellWordsPromptedPropertyChangedCallback ) );

        // Summary:
        //
        //      Gets or sets a flag indicating if for the reason of spell checker prompt ability.
        //      It has priority over AutoSpellCheckMode
        public bool IsMisspellWordsPrompted
        {
            get
            {
                return (bool)GetValue( IsMisspellWordsPromptedProperty );
            }

            set
            {
                SetValue( IsMisspellWordsPromptedProperty, value );
                this.OnPropertyChanged( "IsMisspellWordsPrompted" );
            }
        }

        /// <summary>
        /// Turning prompting on forces auto mode; when auto mode was already on, its callback does
        /// not fire, so UpdateControls is called here. After load, checking restarts at once;
        /// before load, me_Loaded starts it. Turning prompting off only refreshes controls and
        /// leaves AutoSpellCheckMode as it was.
        /// </summary>
        private static void IsMisspellWordsPromptedPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                if ( editor.isDesignMode )
                {
                    return;
                }

                // If editor has not been initialized yet, just set the property and exit
                if ( (bool)e.OldValue == false && (bool)e.NewValue == true )
                {
                    // Force spell check properties if needed
                    if ( !editor.AutoSpellCheckMode )
                    {
                        editor.AutoSpellCheckMode = true;
                    }
                    else
                    {
                        editor.UpdateControls();
                    }

                    if ( editor.isAlreadyInitialized )
                    {
                        editor.RestartCheckSpelling();
                    }
                }
                else if ( (bool)e.OldValue == true && (bool)e.NewValue == false )
                {
                    editor.UpdateControls();
                }
            }
        }

        //Summary:
        //      Forces immediate check on the editor box contents.
        //      Before calling the function please set the focus to the parent control.
        public bool ContainsMisspellWords()
        {
            // CheckLastChange processes the latest edit first, and its negated result is kept when
            // no segments are marked; any marked segment makes the result true. Without a checker,
            // before load or after Dispose, the answer is false.
            bool isResult = false;
            if ( this.spellCheckerForRichTextBox != null )
            {
                // Makes sure the last typed character is read
                isResult = !this.spellCheckerForRichTextBox.CheckLastChange();
                // IsResult does not matter
                isResult = this.spellCheckerForRichTextBox.GetMisspellWordSegments().Length > 0 ? true : isResult;

                return isResult;
            }
            else
            {
                return isResult;
            }
        }

        private void menuItemHtmlPreview_Click( object sender, RoutedEventArgs e )
        {
            // Builds a standalone copy of the current HTML in the temp folder and opens it with
            // the system handler for .html files. Any exception, including HTML without an <html>
            // tag, where IndexOf returns -1 and Insert throws, is logged and the preview is
            // dropped.
            try
            {
                string html = GetHTML();
                if ( string.IsNullOrEmpty( html ) )
                {
                    return;
                }

                // Add header of type UTF-8
                int indexOfHtmlBal = html.IndexOf( "<html>", StringComparison.OrdinalIgnoreCase );
                // The meta element goes right before the <html> tag so the page declares UTF-8,
                // the encoding used when the file is written below.
                html = html.Insert( indexOfHtmlBal, @"<header><meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8""></header>" );

                string tempPath = Path.GetTempPath();
                if ( !Directory.Exists( tempPath ) )
                {
                    Directory.CreateDirectory( tempPath );
                }

                // A new GUID names both the page and its sibling folder GUID_files, so previews
                // never overwrite each other; nothing here deletes them.
                string filename = Guid.NewGuid().ToString();
                string fileTitle = filename + ".html";
                FileInfo fileInfo = new FileInfo( Path.Combine( tempPath, fileTitle ) );

                string attachmentsFolder = string.Format( @"{0}\{1}", tempPath, filename + "_files" );

                // Replace CIDs with actual links.
                IDictionary<string, IAttachmentGraphic> images = this.GetEmbeddedImages();
                foreach ( string imageContentId in images.Keys )
                {
                    // For each image only the first case-insensitive "cid:<id>" occurrence is
                    // located; its exact text, the id length plus the four characters of "cid:",
                    // is then replaced everywhere by GUID_files/name. Finding "CID:img1" replaces
                    // every "CID:img1" but not a differently cased "cid:img1".
                    int index = html.IndexOf( string.Format( "cid:{0}", imageContentId ), StringComparison.InvariantCultureIgnoreCase );

                    if ( index >= 0 )
                    {
                        IAttachmentGraphic attachmentGraphic = images[ imageContentId ];

                        string validName = null;
                        byte[] bytes = null;
                        // Bytes come from the in-memory attachment content, or else from the file
                        // saved under the temp folder in a subfolder named by DocumentId. Images
                        // without a name or without bytes keep their cid link.
                        if ( attachmentGraphic.AttachmentContent != null )
                        {
                            validName = string.IsNullOrEmpty( attachmentGraphic.DocumentName ) ? null : Path.GetFileName( attachmentGraphic.DocumentName );
                            bytes = attachmentGraphic.AttachmentContent;
                        }
                        else if ( !string.IsNullOrEmpty( attachmentGraphic.DocumentId ) && !string.IsNullOrEmpty( attachmentGraphic.DocumentName ) )
                        {
                            string source = string.Format( @"{0}\{1}", Path.GetTempPath(), attachmentGraphic.DocumentId );
                            validName = attachmentGraphic.GetValidFileName();
                            string destination = Path.Combine( source, validName );
                            if ( File.Exists( destination ) )
                            {
                                bytes = File.ReadAllBytes( destination );
                            }
                        }

                        if ( !string.IsNullOrEmpty( validName ) && ( bytes != null ) && ( bytes.Length > 0 ) )
                        {
                            if ( !Directory.Exists( attachmentsFolder ) )
                            {
                                Directory.CreateDirectory( attachmentsFolder );
                            }

                            string fullPath = Path.Combine( attachmentsFolder, validName );
                            File.WriteAllBytes( fullPath, bytes );

                            string oldLink = html.Substring( index, imageContentId.Length + 4 );
                            html = html.Replace( oldLink, string.Format( "{0}_files/{1}", filename, validName ) );
                        }
                    }
                }

                using ( FileStream fileStream = fileInfo.Open( FileMode.Create, FileAccess.Write ) )
                {
                    byte[] bytes = new UTF8Encoding( true ).GetBytes( html );
                    fileStream.Write( bytes, 0, bytes.Length );
                    fileStream.Close();
                }

                // Starting a file path opens it with the application associated with .html.
                System.Diagnostics.Process.Start( fileInfo.FullName );
            }
            catch ( Exception exc )
            {
                container.Resolve<ILogger>().Error( string.Format( "Cannot preview HTML, Reason: {0}", exc.Message ) );
            }
        }

        #endregion

        #region Spell Check Controls Events
        /// <summary>
        /// Raises the System.Windows.UIElement.GotKeyboardFocus attached event and synchronizes the current dictionary.
        /// </summary>
        protected override void OnGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
        {
            // The dictionary choice lives in the shared manager, so another editor may have
            // changed it; on focus this editor adopts it, which may restart auto checking. Nothing
            // happens before the first load.
            base.OnGotKeyboardFocus( e );

            if ( !this.isAlreadyInitialized )
            {
                return;
            }

            AbstractDictionary dictionary = checkSpellingManager.GetDictionary();
            if ( this.CurrentDictionary != dictionary )
            {
                this.SelectLanguage( dictionary );
            }
        }

        private void comboBoxDictionary_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Also fires when SelectLanguage sets SelectedItem; that nested call finds the
            // dictionary already current and does not restart checking.
            this.SelectLanguage( comboBoxDictionary.SelectedItem as AbstractDictionary );
        }

        private void menuItemLanguages_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                // The item's Tag holds the dictionary it was created for in me_Loaded.
                this.SelectLanguage( menuItem.Tag as AbstractDictionary );
            }
        }

        public AbstractDictionary CurrentDictionary
        {
            get
            {
                return (AbstractDictionary)GetValue( CurrentDictionaryProperty );
            }

            set
            {
                SetValue( CurrentDictionaryProperty, value );
                this.OnPropertyChanged( "CurrentDictionary" );
            }
        }

        public static readonly DependencyProperty CurrentDictionaryProperty =
            DependencyProperty.Register( "CurrentDictionary", typeof( AbstractDictionary ), typeof( Editor ), new UIPropertyMetadata( null, new PropertyChangedCallback( CurrentDictionaryPropertyChangedCallback ) ) );

        /// <summary>
        /// The new value is already stored when this runs, so SelectLanguage sees it as current and
        /// only updates the combo box and menu checks.
        /// </summary>
        private static void CurrentDictionaryPropertyChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            Editor editor = d as Editor;
            if ( editor != null )
            {
                editor.SelectLanguage( (AbstractDictionary)e.NewValue );
            }
        }

        /// <summary>
        /// When the dictionary differs it is handed to the manager and checking restarts. The
        /// assignment below re-enters through the property callback and the combo's
        /// SelectionChanged; each nested call finds CurrentDictionary already equal, so the manager
        /// update and restart happen once.
        /// </summary>
        private void SelectLanguage( AbstractDictionary dictionary )
        {
            if ( CurrentDictionary != dictionary )
            {
                checkSpellingManager.SetDictionary( dictionary );

                this.RestartCheckSpelling();
            }

            this.comboBoxDictionary.SelectedItem = CurrentDictionary = dictionary;

            this.CheckLanguageMenuItems();
        }

        /// <summary>
        /// Only an editable box in auto mode restarts, and only when the saved option or prompting
        /// asks for it. StartAutoSpellChecking returns early while a check runs, so the stop must
        /// come first for the new dictionary or mode to take effect.
        /// </summary>
        private void RestartCheckSpelling()
        {
            if ( this.IsReadOnly == false && AutoSpellCheckMode )
            {
                if ( WindowsOptions.Default.SpellCheckerAutoSwitchOnAtStart || IsMisspellWordsPrompted )
                {
                    this.StopCheckSpelling();
                    this.StartAutoSpellChecking();
                }
            }
        }

        private void CheckLanguageMenuItems()
        {
            // Compares each item's Tag with the manager's dictionary by reference, so one entry
            // ends up checked, or none when the current dictionary is not in the list.
            AbstractDictionary currentDictionary = checkSpellingManager.GetDictionary();
            for ( int i = 0; i < menuItemSpellCheckLanguages.Items.Count; i++ )
            {
                MenuItem menuItem = menuItemSpellCheckLanguages.Items[ i ] as MenuItem;

                if ( menuItem != null )
                {
                    menuItem.IsChecked = ( menuItem.Tag == currentDictionary );
                }
            }
        }

        // Handle the opening of context menu
        private void editorBox_ContextMenuOpening( object sender, ContextMenuEventArgs e )
        {
            // To avoid the situation when the user moves mouse
            // to isgnore some rows and click right button,
            // we need to remove ones from previous right click
            RemoveDynamicMenu();

            // Leftovers from the last opening are removed first. Then, at the caret's misspelled
            // word, up to five suggestions in bold or a disabled notice, two separators, Ignore,
            // Ignore All, Add to Dictionary and a separator; table items for an editable box in a
            // table; Save image for a selected image. A word with eight suggestions shows the
            // first five.
            CheckLanguageMenuItems();

            // don't show the spell check items if text box is read-only
            if ( this.spellCheckerForRichTextBox != null )
            {
                // Null when the caret is not on a marked word, and then no spell-check items are
                // added.
                MisspellWordSegment mws = this.spellCheckerForRichTextBox.GetWordSegmentAtCaretPosition();

                if ( mws != null )
                {
                    MenuItem menuItem;
                    List<string> sl = checkSpellingManager.SpellCheckerEngine.Suggest( mws.MisspellWord );

                    if ( sl.Count > 0 )
                    {
                        for ( int i = 0; i < Math.Min( sl.Count, 5 ); ++i )
                        {
                            string s = sl[ i ];
                            menuItem = new MenuItem();
                            menuItem.Header = s;
                            menuItem.Click += new RoutedEventHandler( menuItemChangeWithSuggestion_Click );
                            menuItem.FontWeight = FontWeights.Bold;
                            // The segment in Tag tells the click handler which word to change, and
                            // its non-string, non-image type tells RemoveDynamicMenu to detach the
                            // spell-check handlers.
                            menuItem.Tag = mws;
                            menuItems.Add( menuItem );
                        }
                    }
                    else
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = LanguageDictionary.Current.Translate<string>( "SpellChecker.NoSuggestionFound", "Header" ) ?? "No Suggestion Found";
                        menuItem.IsEnabled = false;
                        menuItem.Tag = mws;
                        menuItems.Add( menuItem );
                    }

                    menuItems.Add( new Separator() );
                    menuItems.Add( new Separator() );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate<string>( "SpellChecker.Ignore", "Header" ) ?? "_Ignore";
                    menuItem.Click += new RoutedEventHandler( menuItemIgnore_Click );
                    menuItem.Tag = mws;
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate<string>( "SpellChecker.IgnoreAll", "Header" ) ?? "Ignore _All";
                    menuItem.Click += new RoutedEventHandler( menuItemIgnoreAll_Click );
                    menuItem.Tag = mws;
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate<string>( "SpellChecker.AddToDictionary", "Header" ) ?? "Add to _Dictionary";
                    menuItem.Click += new RoutedEventHandler( menuItemAddToDictionary_Click );
                    menuItem.Tag = mws;
                    menuItems.Add( menuItem );

                    menuItems.Add( new Separator() );
                }
            }

            if ( this.IsReadOnly == false )
            {
                // check if there is a TableRow in the context, if so, add the menus to insert/delete rows
                if ( editorBox.IsSelectionInTableContext() )
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.InsertRowsAbove", "Header", "Insert Rows Above", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemInsertRowsAbove_Click );
                    // These string tags must match the switch in RemoveDynamicMenu, which uses
                    // them to detach the right handler.
                    menuItem.Tag = "InsertRowsAbove";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.InsertRowsBelow", "Header", "Insert Rows Below", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemInsertRowsBelow_Click );
                    menuItem.Tag = "InsertRowsBelow";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.DeleteRows", "Header", "Delete Rows", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemDeleteRows_Click );
                    menuItem.Tag = "DeleteRows";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.InsertColumnsLeft", "Header", "Insert Columns to the Left", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemInsertColumnsLeft_Click );
                    menuItem.Tag = "InsertColumnsLeft";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.InsertColumnsRight", "Header", "Insert Columns to the Right", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemInsertColumnsRight_Click );
                    menuItem.Tag = "InsertColumnsRight";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.DeleteColumns", "Header", "Delete Columns", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemDeleteColumns_Click );
                    menuItem.Tag = "DeleteColumns";
                    menuItems.Add( menuItem );

                    menuItem = new MenuItem();
                    menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Table.TableProperties", "Header", "Table Properties", typeof( string ) );
                    menuItem.Click += new RoutedEventHandler( menuItemTableProperties_Click );
                    menuItem.Tag = "TableProperties";
                    menuItems.Add( menuItem );

                    menuItems.Add( new Separator() );
                }
            }

            Image selectedImage = editorBox.GetSelectedImage();
            if ( selectedImage != null )
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = LanguageDictionary.Current.Translate( "Editor.Image.SaveImage", "Header", "Save image as...", typeof( string ) );
                menuItem.Click += new RoutedEventHandler( menuItemSaveImage_Click );
                // The Image in Tag is what menuItemSaveImage_Click saves and how RemoveDynamicMenu
                // picks its handler.
                menuItem.Tag = selectedImage;
                menuItems.Add( menuItem );

                menuItems.Add( new Separator() );
            }

            // Items go in from the top in the order built, ahead of the menu's fixed items.
            int index = 0;
            foreach ( var item in menuItems )
            {
                editorBox.ContextMenu.Items.Insert( index++, item );
            }
        }

        private void editorBox_ContextMenuClosing( object sender, ContextMenuEventArgs e )
        {
            //
            // Remove all spell check controls as the context menu will be regenerated
            // when the contect menu appear again
            //
            this.RemoveDynamicMenu();
        }

        private void menuItemChangeWithSuggestion_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                MisspellWordSegment mws = menuItem.Tag as MisspellWordSegment;

                // The header is the replacement word; the segment from Tag says where it goes.
                this.spellCheckerForRichTextBox.Change( mws, menuItem.Header as string );
            }
        }

        private void menuItemIgnore_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                MisspellWordSegment mws = menuItem.Tag as MisspellWordSegment;

                // Ignores this one occurrence through the checker.
                this.spellCheckerForRichTextBox.Ignore( mws );
            }
        }

        private void menuItemIgnoreAll_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                MisspellWordSegment mws = menuItem.Tag as MisspellWordSegment;

                // Ignores every occurrence of the word through the checker.
                this.spellCheckerForRichTextBox.IgnoreAll( mws );
            }
        }

        private void menuItemAddToDictionary_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                MisspellWordSegment mws = menuItem.Tag as MisspellWordSegment;

                // Adds the word to the dictionary through the checker, after which it is no longer
                // marked.
                this.spellCheckerForRichTextBox.AddToDictionary( mws );
            }
        }

        private void menuItemInsertRowsAbove_Click( object sender, RoutedEventArgs e )
        {
            // get the index of the current row/cell so we can reselect it after the table has been altered
            // set some defaults in case they can't be found
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            editorBox.BeginChange();

            editorBox.InsertRows( true );

            editorBox.EndChange();

            if ( cellReselect != null )
            {
                editorBox.Selection.Select( cellReselect.ContentStart, cellReselect.ContentStart );
            }
        }

        private void menuItemInsertRowsBelow_Click( object sender, RoutedEventArgs e )
        {
            // get the index of the current row/cell so we can reselect it after the table has been altered
            // set some defaults in case they can't be found
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            editorBox.BeginChange();

            editorBox.InsertRows( false );

            editorBox.EndChange();

            if ( cellReselect != null )
            {
                editorBox.Selection.Select( cellReselect.ContentStart, cellReselect.ContentStart );
            }
        }

        private void menuItemDeleteRows_Click( object sender, RoutedEventArgs e )
        {
            int rowIndex = -1;

            // get the index of the current row/cell so we can reselect it after the table has been altered
            // set some defaults in case they can't be found
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            TableRowGroup rowGroupScope = null;

            if ( cellReselect != null )
            {
                TableRow rowReselect = cellReselect.Parent as TableRow;

                if ( rowReselect != null )
                {
                    rowGroupScope = rowReselect.Parent as TableRowGroup;

                    if ( rowGroupScope != null )
                    {
                        rowIndex = rowGroupScope.Rows.IndexOf( rowReselect );
                    }
                }
            }

            editorBox.BeginChange();

            editorBox.RemoveRows();

            editorBox.EndChange();

            if ( ( rowGroupScope != null ) && ( rowIndex >= 0 ) )
            {
                if ( rowIndex < rowGroupScope.Rows.Count - 1 )
                {
                    editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ 0 ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ 0 ].ContentStart );
                }
                else if ( rowGroupScope.Rows.Count > 0 )
                {
                    // no rows exist after current index, check backwards
                    rowIndex = rowGroupScope.Rows.Count - 1;

                    editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ 0 ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ 0 ].ContentStart );
                }
            }
        }

        private void menuItemInsertColumnsLeft_Click( object sender, RoutedEventArgs e )
        {
            // get the index of the current row/cell so we can reselect it after the table has been altered
            // set some defaults in case they can't be found
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            editorBox.BeginChange();

            editorBox.InsertColumns( true );

            editorBox.EndChange();

            recomputeFixedSize = true;
            UpdatePageWidth( editorBox.ViewportWidth );

            if ( cellReselect != null )
            {
                editorBox.Selection.Select( cellReselect.ContentStart, cellReselect.ContentStart );
            }
        }

        private void menuItemInsertColumnsRight_Click( object sender, RoutedEventArgs e )
        {
            // get the index of the current row/cell so we can reselect it after the table has been altered
            // set some defaults in case they can't be found
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            editorBox.BeginChange();

            editorBox.InsertColumns( false );

            editorBox.EndChange();

            recomputeFixedSize = true;
            UpdatePageWidth( editorBox.ViewportWidth );
            if ( cellReselect != null )
            {
                editorBox.Selection.Select( cellReselect.ContentStart, cellReselect.ContentStart );
            }
        }

        private void menuItemDeleteColumns_Click( object sender, RoutedEventArgs e )
        {
            int rowIndex = -1;
            int cellIndex = -1;

            // first, get the current scope of the table so that we can reselect it after the table has been altered
            TableCell cellReselect = editorBox.GetFirstSelectedCell();

            TableRowGroup rowGroupScope = null;

            if ( cellReselect != null )
            {
                TableRow rowReselect = cellReselect.Parent as TableRow;

                if ( rowReselect != null )
                {
                    cellIndex = rowReselect.Cells.IndexOf( cellReselect );

                    rowGroupScope = rowReselect.Parent as TableRowGroup;

                    if ( rowGroupScope != null )
                    {
                        rowIndex = rowGroupScope.Rows.IndexOf( rowReselect );
                    }
                }
            }

            editorBox.BeginChange();

            editorBox.RemoveColumns();

            editorBox.EndChange();

            recomputeFixedSize = true;

            UpdatePageWidth( editorBox.ViewportWidth );

            if ( ( rowGroupScope != null ) && ( cellIndex >= 0 ) && ( rowIndex >= 0 ) )
            {
                if ( rowIndex < rowGroupScope.Rows.Count - 1 )
                {
                    if ( cellIndex < rowGroupScope.Rows[ rowIndex ].Cells.Count )
                    {
                        editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart );
                    }
                    else if ( rowGroupScope.Rows[ rowIndex ].Cells.Count > 0 )
                    {
                        // column no longer exists in the selected row.. find the next available column
                        cellIndex = rowGroupScope.Rows[ rowIndex ].Cells.Count - 1;

                        editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart );
                    }
                }
                else if ( rowGroupScope.Rows.Count > 0 )
                {
                    // no rows exist after current index, check backwards
                    rowIndex = rowGroupScope.Rows.Count - 1;

                    if ( cellIndex < rowGroupScope.Rows[ rowIndex ].Cells.Count )
                    {
                        // column is still present in the current row
                        editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart );
                    }
                    else if ( rowGroupScope.Rows[ rowIndex ].Cells.Count > 0 )
                    {
                        // column no longer exists in the selected row.. find the next available column
                        cellIndex = rowGroupScope.Rows[ rowIndex ].Cells.Count - 1;

                        editorBox.Selection.Select( rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart, rowGroupScope.Rows[ rowIndex ].Cells[ cellIndex ].ContentStart );
                    }
                }
            }
        }

        private void menuItemTableProperties_Click( object sender, RoutedEventArgs e )
        {
            // Opens the dialog through the view manager under the shell name "tableProperties",
            // which is removed afterwards whatever the outcome. The model is filled from the
            // selected table and column range before showing; while the modal dialog has focus,
            // the box's inactive selection highlight is forced on and restored afterwards.
            IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
            ITablePropertiesView dialog = viewManager.InstantiateShell( "RootTablePropertiesRegion", "TablePropertiesView", "tableProperties", null ).View as ITablePropertiesView;
            if ( dialog != null )
            {
                dialog.Model.LastAlertErrorViewModel.AlertSection = this.caseId + "PROPERTIES_TABLE_DIALOG";
                Table documentTable = editorBox.GetSelectedTable();
                dialog.Model.DocumentTable = documentTable;
                dialog.Model.ColumnsCount = editorBox.GetColumnsCount();
                dialog.Model.StartColumnIndex = editorBox.GetFirstSelectedColumn();
                dialog.Model.EndColumnIndex = editorBox.GetLastSelectedColumn();
                dialog.Model.UpdateModel();

                Window dialogWindow = dialog as Window;
                if ( dialogWindow != null )
                {
                    // The owner is the window that contains this control, or the main window when
                    // the root is not a Window.
                    Window owner = PresentationSource.FromVisual( this ).RootVisual as Window;
                    if ( owner == null )
                    {
                        owner = Application.Current.MainWindow;
                    }

                    dialogWindow.Owner = owner;
                    bool restoreInactiveSelectionHighlight = false;
                    // A property with no local value is cleared afterwards instead of being set
                    // back, so styles keep applying to it.
                    if ( editorBox.ReadLocalValue( RichTextBox.IsInactiveSelectionHighlightEnabledProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        restoreInactiveSelectionHighlight = true;
                    }
                    bool isInactiveSelectionHighlightEnabled = editorBox.IsInactiveSelectionHighlightEnabled;
                    editorBox.IsInactiveSelectionHighlightEnabled = true;

                    bool restoreSelectionBrush = false;
                    if ( editorBox.ReadLocalValue( RichTextBox.SelectionBrushProperty ).Equals( DependencyProperty.UnsetValue ) )
                    {
                        restoreSelectionBrush = true;
                        // Turns the current effective brush into a local value for the time the
                        // dialog is open; it is cleared afterwards.
                        editorBox.SelectionBrush = editorBox.SelectionBrush;
                    }

                    if ( dialogWindow.ShowDialog().Value )
                    {
                        // get the index of the current row/cell so we can reselect it after the table has been altered
                        // set some defaults in case they can't be found
                        TableCell cellReselect = editorBox.GetFirstSelectedCell();

                        editorBox.BeginChange();

                        // Parent and previous block are read before the table is removed so
                        // addTable can put it back in the same place with the new columns; a table
                        // that was first in its parent has no previous block.
                        DependencyObject parent = documentTable.Parent;
                        Block previousBlock = documentTable.PreviousBlock;
                        editorBox.removeTable( documentTable );
                        documentTable.Columns.Clear();
                        foreach ( TableColumn t in dialog.Model.NewTableColumns )
                        {
                            documentTable.Columns.Add( t );
                        }
                        editorBox.addTable( parent, previousBlock, documentTable );

                        editorBox.EndChange();

                        if ( cellReselect != null )
                        {
                            editorBox.Selection.Select( cellReselect.ContentStart, cellReselect.ContentStart );
                        }
                    }
                    if ( restoreInactiveSelectionHighlight )
                    {
                        editorBox.ClearValue( RichTextBox.IsInactiveSelectionHighlightEnabledProperty );
                    }
                    else
                    {
                        editorBox.IsInactiveSelectionHighlightEnabled = isInactiveSelectionHighlightEnabled;
                    }

                    if ( restoreSelectionBrush )
                    {
                        editorBox.ClearValue( RichTextBox.SelectionBrushProperty );
                    }

                    // The table's column widths may have changed, so the cached fixed width is
                    // dropped and the page width recalculated.
                    recomputeFixedSize = true;
                    UpdatePageWidth( editorBox.ViewportWidth );
                }
            }
            viewManager.RemoveShell( "tableProperties" );
            FocusOnEditor();
        }

        private void menuItemSaveImage_Click( object sender, RoutedEventArgs e )
        {
            MenuItem menuItem = sender as MenuItem;

            if ( menuItem != null )
            {
                Image selectedImage = menuItem.Tag as Image;
                // The Image in Tag is the one selected when the menu was built.
                editorBox.SaveImage( selectedImage );
            }
        }

        private void RemoveDynamicMenu()
        {
            // Handlers are detached by the kind of Tag: string tags pick one table handler, an
            // Image picks the save handler, and anything else gets all four spell-check handlers
            // removed, which is harmless because removing a handler that was never attached does
            // nothing. Separators are just taken out of the menu.
            foreach ( var item in this.menuItems )
            {
                MenuItem menuItem = item as MenuItem;
                if ( menuItem != null )
                {
                    // Need to detach to avoid memory leaks.
                    string tagKey = menuItem.Tag as string;
                    if ( tagKey != null )
                    {
                        switch ( tagKey )
                        {
                            case "InsertRowsAbove":
                                menuItem.Click -= new RoutedEventHandler( menuItemInsertRowsAbove_Click );
                                break;
                            case "InsertRowsBelow":
                                menuItem.Click -= new RoutedEventHandler( menuItemInsertRowsBelow_Click );
                                break;
                            case "DeleteRows":
                                menuItem.Click -= new RoutedEventHandler( menuItemDeleteRows_Click );
                                break;
                            case "InsertColumnsLeft":
                                menuItem.Click -= new RoutedEventHandler( menuItemInsertColumnsLeft_Click );
                                break;
                            case "InsertColumnsRight":
                                menuItem.Click -= new RoutedEventHandler( menuItemInsertColumnsRight_Click );
                                break;
                            case "DeleteColumns":
                                menuItem.Click -= new RoutedEventHandler( menuItemDeleteColumns_Click );
                                break;
                            case "TableProperties":
                                menuItem.Click -= new RoutedEventHandler( menuItemTableProperties_Click );
                                break;
                            default:
                                break;
                        }
                    }
                    else if ( menuItem.Tag is Image )
                    {
                        menuItem.Click -= new RoutedEventHandler( menuItemSaveImage_Click );
                    }
                    else
                    {
                        // Need to detach to avoid memory leaks.
                        menuItem.Click -= new RoutedEventHandler( menuItemChangeWithSuggestion_Click );
                        menuItem.Click -= new RoutedEventHandler( menuItemIgnore_Click );
                        menuItem.Click -= new RoutedEventHandler( menuItemIgnoreAll_Click );
                        menuItem.Click -= new RoutedEventHandler( menuItemAddToDictionary_Click );
                    }
                }
                this.editorBox.ContextMenu.Items.Remove( item );
            }

            // The list is cleared so the next opening starts empty and nothing is removed twice.
            this.menuItems.Clear();
        }
        #endregion

        #region Attributes events ===============================================

        /// <summary>
        /// True while a HandleSelectionChange is queued on the dispatcher; the queued action clears
        /// it before running, so a later selection change queues a new one.
        /// </summary>
        private bool _queuedChange = false;
        /// <summary>
        /// True during SetFontName and SetFontSize; the combo handlers then leave focus where it
        /// is.
        /// </summary>
        private bool changingFontNameOrSize;


        // Above, we use a smart approach concerning the dispatcher
        // considering queuedChange. If the event arrives several times,
        // we only deal with it once since we use _queuedChange. That way,
        // we don't need to lock.

        // Handle the selection changed event.
        //
        // Schedule the HandleSelectionChange method with the dispatcher,
        // or process it if it's already scheduled.
        private void editorBox_TextChanged( object sender, TextChangedEventArgs e )
        {
            // A removal, or an addition while the cached answer is empty, makes IsEmpty measure
            // again; an event listing no changes also forces it. In manual mode, edits not made by
            // the checker clear the marks. Any edit may change widths, so the fixed size is marked
            // stale.
            if ( e.Changes.Count > 0 )
            {
                foreach ( TextChange tc in e.Changes )
                {
                    if ( ( tc.RemovedLength > 0 ) || ( isEmpty && ( tc.AddedLength > 0 ) ) )
                    {
                        recomputeIsEmpty = true;
                        break;
                    }
                }
            }
            else
            {
                recomputeIsEmpty = true;
            }

            // This function is done to prevent the additional formatting issue which appears if we
            // deletes/reformat the word right after missspelled word was removed (#10448)
            if ( this.SpellCheckerForControlBase != null && !this.AutoSpellCheckMode && !this.SpellCheckerForControlBase.IsChangingText )
            {
                this.StopManualSpellChecking();
            }

            recomputeFixedSize = true;
        }

        /// <summary>
        /// True only while HandleSelectionChange runs; the font combo handlers then skip applying
        /// formats and FocusOnEditor does nothing. Exposed through IsHandlingSelectionChange.
        /// </summary>
        private bool changeWithCaretInsertion = false;

        private void editorBox_SelectionChanged( object sender, RoutedEventArgs e )
        {
            // Several selection changes before the dispatcher reaches ContextIdle priority produce
            // a single update, since only the first one queues work. The queued action also turns
            // AcceptsTab back on when the box had it at load.
            if ( !_queuedChange )
            {
                _queuedChange = true;
                this.Dispatcher.BeginInvoke( DispatcherPriority.ContextIdle, (Action)( () =>
                {
                    _queuedChange = false;

                    if ( isAcceptsTab )
                    {
                        editorBox.AcceptsTab = true;
                    }

                    this.HandleSelectionChange();
                } ) );
            }
        }

        public void FocusOnEditor()
        {
            // Does nothing while the toolbar is being synchronized, so combo changes made by
            // HandleSelectionChange do not move focus.
            if ( changeWithCaretInsertion )
            {
                return;
            }

            Keyboard.Focus( editorBox );
        }

        public bool IsHandlingSelectionChange
        {
            get
            {
                return changeWithCaretInsertion;
            }
        }

        public void SetFontName( string family )
        {
            // Sets the box's default family, then selects it in the combo, inserting it at its
            // sorted place when absent. With Arial and Cambria listed, "Calibri" sorts before
            // "Cambria", so it goes in at index 1 and is selected. Any exception is swallowed, and
            // the flag is reset afterwards in either case.
            changingFontNameOrSize = true;

            try
            {
                // We build a fontfamily out of the given text.
                FontFamily ff = new FontFamily( family );
                editorBox.DefaultFontFamily = ff;

                // We have to check through the font names to see whether the list contains this family.
                int i = -1;
                for ( int z = 0; z < fontNames.Count; ++z )
                {
                    if ( fontNames[ z ] != null )
                    {
                        // Case is ignored and the current culture is used, matching the order kept
                        // by the insertions.
                        if ( string.Compare( family, fontNames[ z ].ToString(), true ) == 0 )
                        {
                            i = z;
                            break;
                        }
                        else if ( string.Compare( family, fontNames[ z ].ToString(), true ) < 0 )
                        {
                            fontNames.Insert( z, ff );
                            i = z;
                            break;
                        }
                    }
                }

                // If the family was definitely not found ...
                if ( i == -1 )
                {
                    // ... we add the family ...
                    fontNames.Add( ff );
                    // ... and then select it.
                    i = fontNames.Count - 1;
                }

                // Selecting raises comboBoxFontName_SelectionChanged, which applies the family to
                // the current selection; changingFontNameOrSize keeps focus where it is.
                comboBoxFontName.SelectedIndex = i;
            }
            catch
            {
                // Can't set the font name
            }

            changingFontNameOrSize = false;
        }

        public string GetFontSize()
        {
            // Converts the combo value from display units to pixels and formats it with the
            // current culture, so 12 in point units gives "16". An empty string when nothing is
            // selected lets InsertText leave the size out.
            if ( comboBoxFontSize.SelectedItem != null )
            {
                return ConvertFontSizeToPxMetric( (double)comboBoxFontSize.SelectedItem ).ToString();
            }
            else
            {
                return "";
            }
        }

        public void SetFontSize( string size )
        {
            double doubleSize = 0;
            // The invariant culture makes "10.5" parse the same in every locale; input that does
            // not parse is ignored.
            if ( double.TryParse( size, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleSize ) )
            {
                SetFontSize( doubleSize );
            }
        }

        public void SetFontSize( double size )
        {
            // Takes pixels. The size is converted to display units and, if missing, inserted into
            // the size list at its ascending place; the box default stays in pixels and
            // isDefaultFontSizeDefined locks it. In point units 14 px becomes 10.5 and goes
            // between 10 and 11, and 12 px becomes 9.
            changingFontNameOrSize = true;

            try
            {
                double double_size = ConvertFontSizeFromPxMetric( (double)size );

                if ( !fontSizes.Contains( double_size ) )
                {
                    bool inserted = false;

                    for ( int i = 0; i < fontSizes.Count; ++i )
                    {
                        if ( double_size < fontSizes[ i ] )
                        {
                            fontSizes.Insert( i, double_size );
                            inserted = true;
                            break;
                        }
                    }

                    if ( !inserted )
                    {
                        fontSizes.Add( double_size );
                    }
                }

                editorBox.DefaultFontSize = size;
                isDefaultFontSizeDefined = true;
                // From here size holds the display value, so the combo is given an entry of its
                // own list.
                size = double_size;

                comboBoxFontSize.SelectedItem = size;
            }
            catch
            {
                // Can't set the font size as it isn't present in the comboBox.
            }

            try
            {
                // The combo text is set even when selecting failed, using the current culture
                // format.
                comboBoxFontSize.Text = size.ToString();
            }
            catch
            {
                // Does nothing here too
            }

            changingFontNameOrSize = false;
        }

        public void SetFontColor( Color color )
        {
            // Sets the picker, the box's default color and then copies the box's Foreground to the
            // document so existing unformatted text follows.
            buttonForegroundColor.SelectedColor = color;

            editorBox.DefaultFontColor = new SolidColorBrush( color );
            editorBox.Document.Foreground = editorBox.Foreground;
        }

        // Handle the selection changed event.
        //
        private void HandleSelectionChange()
        {
            // Copies the selection's formatting into the toolbar. GetPropertyValue returns
            // UnsetValue when the selection mixes values, which clears the combo or unchecks the
            // toggle. The flag set here and cleared at the end stops the combo handlers from
            // writing these values back to the document.
            changeWithCaretInsertion = true;

            //
            // Attributes management
            //
            // Begin by handling vewpoint_font name attribute.
            //
            TextSelection ts = editorBox.Selection;

            // Since RichTextBox has no concept of NOT supporting a property
            // we have to return a special flag value when the current select
            object flag = DependencyProperty.UnsetValue;
            object v = ts.GetPropertyValue( TextElement.FontFamilyProperty );
            if ( ( v != flag ) && ( v != null ) )
            {
                try
                {
                    // We try to see whether the font family of the current selection is present in the given list ...
                    FontFamily ff = (FontFamily)v;
                    int i = -1;
                    // A family name that starts with "Arial Narrow" but differs, such as "Arial
                    // Narrow Bold", is shown as plain Arial Narrow.
                    if ( ff.Source.StartsWith( "Arial Narrow", StringComparison.InvariantCultureIgnoreCase ) && ( ff.Source != "Arial Narrow" ) )
                    {
                        ff = new FontFamily( "Arial Narrow" ); // Set to the normal arial narrow
                        v = ff;
                    }

                    for ( int l = 0; l < fontNames.Count; ++l )
                    {
                        if ( fontNames[ l ] != null )
                        {
                            if ( string.Compare( v.ToString(), fontNames[ l ].ToString(), true ) == 0 )
                            {
                                i = l; // We found it.
                                break;
                            }
                            else if ( string.Compare( v.ToString(), fontNames[ l ].ToString(), true ) < 0 )
                            {
                                fontNames.Insert( l, ff ); // If it isn't there, we add it here.
                                i = l;
                                break;
                            }
                        }
                    }

                    if ( i == -1 )
                    {
                        // The font hasn't been found for some reason, so we add it here ...
                        fontNames.Add( ff );
                        // ... and then select it.
                        i = fontNames.Count - 1;
                    }

                    comboBoxFontName.SelectedIndex = i;
                }
                catch
                {
                    // Does nothing if we have problems
                }
            }
            else
            {
                comboBoxFontName.SelectedIndex = -1;
            }

            // Then, let's move on to viewpoint_font sizes now.
            v = ts.GetPropertyValue( TextElement.FontSizeProperty );
            if ( v != flag )
            {
                try
                {
                    // We check to see whether this size is present in the available sizes ...
                    double d = ConvertFontSizeFromPxMetric( (double)v ); // MIX-336: increasing and decreasing font size - change to compute correct new value
                    if ( !fontSizes.Contains( d ) )
                    {
                        // .. and if it's not, we add it.
                        bool inserted = false;

                        for ( int i = 0; i < fontSizes.Count; ++i )
                        {
                            if ( d < fontSizes[ i ] )
                            {
                                fontSizes.Insert( i, d );
                                inserted = true;
                                break;
                            }
                        }

                        if ( !inserted )
                        {
                            fontSizes.Add( d );
                        }
                    }

                    v = d;

                    comboBoxFontSize.SelectedItem = v;

                }
                catch
                {
                    // Does nothing if we have problems
                }

                try
                {
                    comboBoxFontSize.Text = v.ToString();
                }
                catch
                {
                    // Does nothing here too
                }
            }
            else
            {
                comboBoxFontSize.SelectedIndex = -1;
            }

            // Handle the viewpoint_foreground color here ...
            v = ts.GetPropertyValue( TextElement.ForegroundProperty );
            // Only solid brushes update the picker; a gradient or mixed color leaves it at its
            // last color.
            if ( v != flag && v is SolidColorBrush )
            {
                buttonForegroundColor.SelectedColor = ( (SolidColorBrush)v ).Color;
            }

            // ... font weight here ...
            v = ts.GetPropertyValue( TextElement.FontWeightProperty );
            if ( v != flag )
            {
                buttonBold.IsChecked = ( (FontWeight)v == FontWeights.Bold );
            }
            else
            {
                buttonBold.IsChecked = false;
            }

            // ... and the font style here, too.
            v = ts.GetPropertyValue( FontStyleProperty );
            if ( v != flag )
            {
                buttonItalic.IsChecked = ( (FontStyle)v == FontStyles.Italic );
            }
            else
            {
                buttonItalic.IsChecked = false;
            }

            // The toggle is on when any decoration in the collection is an underline; null or
            // mixed decorations turn it off.
            v = ts.GetPropertyValue( Inline.TextDecorationsProperty );
            if ( ( v != null ) && ( v != flag ) )
            {
                TextDecorationCollection t = v as TextDecorationCollection;
                bool underline = false;
                foreach ( TextDecoration td in t )
                {
                    if ( td.Location == TextDecorationLocation.Underline )
                    {
                        underline = true;
                    }
                }

                buttonUnderline.IsChecked = underline;
            }
            else
            {
                buttonUnderline.IsChecked = false;
            }

            changeWithCaretInsertion = false;
        }
        #endregion

        // Font size in px or pt's?
        private double ConvertFontSizeToPxMetric( double size )
        {
            // In point units the size is divided by 0.75, which is 96 px per 72 pt, and rounded to
            // whole pixels: 12 gives 16, 10.5 gives 14, 11 gives 14.67 and then 15. In pixel units
            // it passes through unchanged.
            double retval = size;
            if ( metric == "point" )
            {
                retval = ( retval / 0.75 );
                retval = Math.Round( retval );
            }
            return retval;
        }

        /// <summary>
        /// In point units the size is multiplied by 0.75; a result with a fraction of exactly .5 is
        /// kept, others are rounded: 16 gives 12, 14 gives 10.5, 15 gives 11.25 and then 11.
        /// Because .5 values never reach Math.Round, its round-half-to-even rule does not apply
        /// here.
        /// </summary>
        private double ConvertFontSizeFromPxMetric( double size )
        {
            double retval = size;
            if ( metric == "point" )
            {
                retval = retval * 0.75;
                if ( retval - ( (int)retval ) != 0.5 )
                {
                    retval = Math.Round( retval );
                }
            }
            return retval;
        }

        // Toolbar event handlers.
        // Event handler for all formatting button clicked event.
        private void buttonBold_Click( object sender, RoutedEventArgs e )
        {
            // Same wrapping as the font changes. Bold can change the face of families such as
            // Arial Narrow, so PostFontFamilyProcessing runs afterwards; the underline handler has
            // no such step.
            editorBox.BeginChange();

            // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
            IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

            EditingCommands.ToggleBold.Execute( null, editorBox );

            this.PostRunElementsProcessing( processedInlines );
            this.PostFontFamilyProcessing();

            editorBox.EndChange();

            FocusOnEditor();
        }

        private void buttonItalic_Click( object sender, RoutedEventArgs e )
        {
            // Italic toggle with the same wrapping and the same family correction as bold.
            editorBox.BeginChange();

            // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
            IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

            EditingCommands.ToggleItalic.Execute( null, editorBox );

            this.PostRunElementsProcessing( processedInlines );
            this.PostFontFamilyProcessing();

            editorBox.EndChange();

            FocusOnEditor();
        }

        private void buttonUnderline_Click( object sender, RoutedEventArgs e )
        {
            // Underline toggle; only the placeholder runs are handled around it.
            editorBox.BeginChange();

            // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
            IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

            EditingCommands.ToggleUnderline.Execute( null, editorBox );

            this.PostRunElementsProcessing( processedInlines );

            editorBox.EndChange();

            FocusOnEditor();
        }

        // ATTENTION: There's a RTF problem - we can't tell between two different font families of 
        // similar font, so, we can't tell between Arial Narrow and Arial Narrow Bold.
        private void PostFontFamilyProcessing()
        {
            // Finds the same enclosing element as PreRunElementsProcessing and lets the box
            // correct font families within it, or across the whole document when no single
            // ancestor holds the selection. Unlike the pre step it also runs on an empty
            // selection.
            if ( ( editorBox.Selection != null ) && ( editorBox.Selection.Start != null ) && ( editorBox.Selection.End != null ) )
            {
                // We try to find the first parent element of the current selection.
                TextElement parentTextElement = editorBox.Selection.Start.Parent as TextElement;
                while ( parentTextElement != null )
                {
                    // We should probably only take the first element we find that fits in the children of the selection, so we don't mess up too much.
                    if ( editorBox.Selection.End.CompareTo( parentTextElement.ElementEnd ) <= 0 )
                    {
                        break;
                    }

                    parentTextElement = parentTextElement.Parent as TextElement;
                }

                // We try to find all the inlines in our current selection.
                if ( parentTextElement != null )
                {
                    editorBox.CorrectFontFamily( parentTextElement );
                }
                else
                {
                    editorBox.CorrectFontFamily( editorBox.Document );
                }
            }
        }

        // Event handler for all Paragraph properties set button clicked event.
        private void buttonListNumbers_Click( object sender, RoutedEventArgs e )
        {
            // Only moves focus back to the box; this handler changes no formatting itself, and the
            // same holds for the other list, indent and alignment handlers below.
            FocusOnEditor();
        }

        private void buttonListBullets_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonIndent_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonOutdent_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonAlignLeft_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonAlignCenter_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonAlignRight_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        private void buttonAlignNone_Click( object sender, RoutedEventArgs e )
        {
            FocusOnEditor();
        }

        // Summary:
        //
        //      Handles the case of clicking the button to insert a new table.
        private void buttonInsertTable_Click( object sender, RoutedEventArgs e )
        {
            IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
            IInsertTableView dialog = viewManager.InstantiateShell( "RootInsertTableRegion", "InsertTableView", "insertTable", null ).View as IInsertTableView;
            // Shows the dialog under the shell name "insertTable", removed afterwards whatever the
            // outcome; the owner is chosen as in the table-properties dialog.
            if ( dialog != null )
            {
                dialog.Model.LastAlertErrorViewModel.AlertSection = this.caseId + "INSERT_TABLE_DIALOG";
                Window dialogWindow = dialog as Window;
                if ( dialogWindow != null )
                {
                    Window owner = PresentationSource.FromVisual( this ).RootVisual as Window;
                    if ( owner == null )
                    {
                        owner = Application.Current.MainWindow;
                    }

                    dialogWindow.Owner = owner;
                    dialogWindow.ShowDialog();

                    // A null or empty table string, as left by a cancelled dialog, inserts
                    // nothing.
                    if ( !string.IsNullOrEmpty( dialog.Model.HTMLTable ) )
                    {
                        editorBox.InsertHTML( dialog.Model.HTMLTable );
                    }
                }
            }
            viewManager.RemoveShell( "insertTable" );

            FocusOnEditor();
        }

        public void SetCaseId( string caseId )
        {
            // Stored for the AlertSection prefix of the table dialogs.
            this.caseId = caseId;
        }

        // Summary:
        //
        //      Allows this editor to take into account the insertion of embedded images.
        public void AllowEmbeddedImagesAdding()
        {
            // Image adding is enabled only when the box shows images; otherwise the call changes
            // nothing.
            if ( editorBox.ShowImages )
            {
                editorBox.CanAddEmbeddedImage = true;
                buttonInsertImage.Visibility = Visibility.Visible;
            }
        }

        // Summary:
        //
        //      Integrates a new incoming (resource) image that will be dynamically loaded in the content of the HTML.
        public void AddEmbeddedImageContent( string imageContentId, IAttachmentGraphic attachmentGraphic )
        {
            // Registers the image under its content id with the box, which later resolves cid
            // links from it; GetEmbeddedImages returns these for the HTML preview.
            editorBox.AddEmbeddedImageContent( imageContentId, attachmentGraphic );
        }

        public IDictionary<string, IAttachmentGraphic> GetEmbeddedImages()
        {
            return editorBox.GetEmbeddedImages();
        }

        public void SetEmbeddedImages( IDictionary<string, IAttachmentGraphic> embeddedImages )
        {
            editorBox.SetEmbeddedImages( embeddedImages );
        }

        // Summary:
        //
        //      Handle the apparition of spellcheck warnings when submenu Format=HTML-TEXT
        //
        private void comboBoxFormat_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Checking restarts only after loading, since before that the checker does not exist.
            if ( this.IsLoaded )
            {
                this.RestartCheckSpelling();
            }
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            if ( cheatcode1.Matches( null, e ) )
            {
                Clipboard.SetText( this.GetHTML() );
            }
            else if ( cheatcode2.Matches( null, e ) )
            {
                Clipboard.SetText( this.GetXAML() );
            }
            else if ( cheatcode3.Matches( null, e ) )
            {
                Clipboard.SetText( editorBox.GetRTF() );
            }
            else if ( boldcode.Matches( null, e ) && !editorBox.IsReadOnly && !this.EditorBox.IsReadOnlyWithNavigation && this.EditorBox.Format != EditorType.Text )
            {
                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                EditingCommands.ToggleBold.Execute( null, editorBox );

                this.PostRunElementsProcessing( processedInlines );
                this.PostFontFamilyProcessing();

                editorBox.EndChange();
            }
            else if ( italiccode.Matches( null, e ) && !editorBox.IsReadOnly && !this.EditorBox.IsReadOnlyWithNavigation && this.EditorBox.Format != EditorType.Text )
            {
                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                EditingCommands.ToggleItalic.Execute( null, editorBox );

                this.PostRunElementsProcessing( processedInlines );
                this.PostFontFamilyProcessing();

                editorBox.EndChange();
            }
            else if ( underlinecode.Matches( null, e ) && !editorBox.IsReadOnly && !this.EditorBox.IsReadOnlyWithNavigation && this.EditorBox.Format != EditorType.Text )
            {
                editorBox.BeginChange();

                // We pre-process the Inlines here to make sure the RTF control isn't smart and removes it.
                IEnumerable<Run> processedInlines = this.PreRunElementsProcessing();

                EditingCommands.ToggleUnderline.Execute( null, editorBox );

                this.PostRunElementsProcessing( processedInlines );

                editorBox.EndChange();
            }
            else
            {
                base.OnKeyDown( e );
            }
        }

        /// <summary>
        /// Gestures are parsed once, when the type is initialized, and shared by every Editor.
        /// </summary>
        private static KeyGesture cheatcode1 = new KeyGestureConverter().ConvertFromString( "Ctrl+Alt+Shift+H" ) as KeyGesture;
        private static KeyGesture cheatcode2 = new KeyGestureConverter().ConvertFromString( "Ctrl+Alt+Shift+X" ) as KeyGesture;
        private static KeyGesture cheatcode3 = new KeyGestureConverter().ConvertFromString( "Ctrl+Alt+Shift+R" ) as KeyGesture;

        private static KeyGesture boldcode = new KeyGestureConverter().ConvertFromString( "Ctrl+B" ) as KeyGesture;
        private static KeyGesture italiccode = new KeyGestureConverter().ConvertFromString( "Ctrl+I" ) as KeyGesture;
        private static KeyGesture underlinecode = new KeyGestureConverter().ConvertFromString( "Ctrl+U" ) as KeyGesture;
        private void editorBox_ScrollChanged( object sender, ScrollChangedEventArgs e )
        {
            // ScrollChanged also fires when the viewport is resized, so the page width follows
            // width changes.
            UpdatePageWidth( e.ViewportWidth );
        }

        // Summary:
        //
        //      Artificially update page width in certain cases, we look for a width higher than the display size.
        private void UpdatePageWidth( double viewportWidth )
        {
            // Acts only with the trick on, a multi-line box and no explicit wrap length;
            // double.Equals treats NaN as equal to NaN, unlike ==. A 600 viewport with a table of
            // 300 and 400 wide columns and 5-wide margins gives 710, plus page padding 10 and 10,
            // so 730 becomes the width; the cap is 1,000,000.
            if ( UsePageWidthTrick && !OneLineOnly )
            {
                if ( WrapLength.Equals( double.NaN ) )
                {
                    double currentWidth = editorBox.Document.PageWidth;

                    if ( this.Format == EditorType.HTML && this.recomputeFixedSize )
                    {
                        // Only HTML content is measured; in other formats the last measured width
                        // is kept.
                        maxFixedWidth = GetFixedMaxSize( editorBox.Document.Blocks );
                        maxFixedWidth += editorBox.Document.PagePadding.Left + editorBox.Document.PagePadding.Right;
                        recomputeFixedSize = false;
                    }

                    if ( maxFixedWidth > viewportWidth )
                    {
                        viewportWidth = maxFixedWidth;
                    }

                    if ( currentWidth != viewportWidth )
                    {
                        //Arbitrary highest page width
                        if ( viewportWidth > 1000000 )
                        {
                            editorBox.Document.PageWidth = 1000000;
                        }
                        else
                        {
                            editorBox.Document.PageWidth = viewportWidth;
                        }
                    }
                }
            }
        }

        // Summary:
        //
        //      Retrieves the maximum fixed (image or table) width from the set of blocks given as a parameter.
        private double GetFixedMaxSize( BlockCollection blocks )
        {
            // Returns the widest fixed content among the blocks. A table sums absolute column
            // widths up to its first non-absolute column, keeping that partial sum; a UI container
            // uses its child's rendered width; a paragraph its widest inline UI child; a section
            // recurses. Each width gets the block's margins, borders and padding; empty or null
            // input gives 0.
            double retVal = 0;

            if ( blocks == null )
            {
                return retVal;
            }

            foreach ( Block bl in blocks )
            {
                double temp = 0;
                Table t = bl as Table;
                if ( t != null && t.Columns != null )
                {
                    foreach ( TableColumn tc in t.Columns )
                    {
                        if ( !tc.Width.IsAbsolute )
                        {
                            break;
                        }

                        temp += tc.Width.Value;
                    }

                    if ( temp > 0 )
                    {
                        temp += GetBlockNoContentSize( t );
                    }
                }

                BlockUIContainer bc = bl as BlockUIContainer;
                if ( bc != null && bc.Child != null )
                {
                    Size size = bc.Child.RenderSize;
                    temp = size.Width;
                    temp += GetBlockNoContentSize( bc );
                }

                Paragraph pr = bl as Paragraph;
                if ( pr != null && pr.Inlines != null )
                {
                    foreach ( Inline i in pr.Inlines )
                    {
                        InlineUIContainer iuc = i as InlineUIContainer;
                        if ( iuc != null && iuc.Child != null && iuc.Child.RenderSize.Width > temp )
                        {
                            temp = iuc.Child.RenderSize.Width;
                        }
                    }

                    if ( temp > 0 )
                    {
                        temp += GetBlockNoContentSize( pr );
                    }
                }

                Section section = bl as Section;
                if ( section != null )
                {
                    temp = GetFixedMaxSize( section.Blocks );

                    if ( temp > 0 )
                    {
                        temp += GetBlockNoContentSize( section );
                    }
                }

                if ( temp > retVal )
                {
                    retVal = temp;
                }
            }

            return retVal;
        }

        // Takes margin, padding and border into consideration.
        private double GetBlockNoContentSize( Block block )
        {
            // Adds the left and right margin, border and padding, skipping NaN, zero and negative
            // values. Margins of 5 and 5, borders of 1 and 1 and padding of 2 and 2 give 16.
            double retVal = 0;

            if ( !double.IsNaN( block.Margin.Left ) )
            {
                if ( block.Margin.Left > 0 )
                {
                    retVal += block.Margin.Left;
                }
            }

            if ( !double.IsNaN( block.Margin.Right ) )
            {
                if ( block.Margin.Right > 0 )
                {
                    retVal += block.Margin.Right;
                }
            }

            if ( !double.IsNaN( block.BorderThickness.Left ) )
            {
                if ( block.BorderThickness.Left > 0 )
                {
                    retVal += block.BorderThickness.Left;
                }
            }

            if ( !double.IsNaN( block.BorderThickness.Right ) )
            {
                if ( block.BorderThickness.Right > 0 )
                {
                    retVal += block.BorderThickness.Right;
                }
            }

            if ( !double.IsNaN( block.Padding.Left ) )
            {
                if ( block.Padding.Left > 0 )
                {
                    retVal += block.Padding.Left;
                }
            }

            if ( !double.IsNaN( block.Padding.Right ) )
            {
                if ( block.Padding.Right > 0 )
                {
                    retVal += block.Padding.Right;
                }
            }

            return retVal;
        }

        #region INotifyPropertyChanged Members

        [SuppressMessage( "Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "For practical reasons" )]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only from the CLR setters of this class and only when someone is subscribed.
        /// </summary>
        private void OnPropertyChanged( string info )
        {
            if ( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( info ) );
            }
        }

        #endregion

        private void editorBox_KeyDown( object sender, KeyEventArgs e )
        {
            // Shift+Tab, with or without other modifiers alongside Shift, moves focus to the
            // previous element and is marked handled so the box does not process the key; every
            // other key is left alone.
            if ( e.Key != Key.Tab || ( Keyboard.Modifiers & ModifierKeys.Shift ) != ModifierKeys.Shift )
            {
                return;
            }

            RichTextBox richTextBox = sender as RichTextBox;
            if ( richTextBox == null )
            {
                return;
            }

            this.MoveFocus( new TraversalRequest( FocusNavigationDirection.Previous ) );
            e.Handled = true;
        }

        private void me_GotFocus( object sender, KeyboardFocusChangedEventArgs e )
        {
            // When the box accepted tabs at load, it does so only while this control has focus.
            if ( editorBox != null && isAcceptsTab )
            {
                editorBox.AcceptsTab = true;
            }
        }

        private void me_LostFocus( object sender, KeyboardFocusChangedEventArgs e )
        {
            // Turning AcceptsTab off on leaving lets Tab move focus through the box when it is
            // reached from outside.
            if ( editorBox != null && isAcceptsTab )
            {
                editorBox.AcceptsTab = false;
            }
        }

        private void editorBox_Loaded( object sender, RoutedEventArgs e )
        {
            // Starts the box in the unfocused state of the same rule when it loads without
            // keyboard focus.
            RichTextBox richTextBox = sender as RichTextBox;

            if ( richTextBox != null && isAcceptsTab && !richTextBox.IsKeyboardFocused )
            {
                richTextBox.AcceptsTab = false;
            }
        }

        // We want to sort the FontFamily properly; the default sorting is all back and forth; we want clean up
        // this puppy.
        private class EditorFontFamilyComparer
            : IComparer<FontFamily>
        {
            /// <summary>
            /// Nulls sort first, and two nulls give -1 because x is checked first. Names are
            /// compared by string form with the current culture, case-aware.
            /// </summary>
            public int Compare( FontFamily x, FontFamily y )
            {
                if ( x == null )
                {
                    return -1;
                }
                if ( y == null )
                {
                    return 1;
                }

                return string.Compare( x.ToString(), y.ToString() );
            }
        }
    }
}
