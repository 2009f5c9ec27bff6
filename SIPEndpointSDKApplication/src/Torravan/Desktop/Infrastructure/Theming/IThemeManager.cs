namespace Torravan.Desktop.Infrastructure.Theming
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Manager to handle the application Theming.
    /// </summary>
    public interface IThemeManager
    {
        /// <summary>
        /// Get all the declared Themes. This is the working collection that is shared between Selector and Decorator.
        /// Arbitrary elements can be added or removed to this collection.
        /// </summary>
        ObservableCollection<Theme> ThemeCollection { get; }

        /// <summary>
        /// Get the current active Theme.
        /// </summary>
        Theme CurrentTheme { get; }

        /// <summary>
        /// Change Theme by name.
        /// </summary>
        /// <param name="themeName">The name of the Theme.</param>
        /// <returns>Success or failure.</returns>
        bool ChangeTheme(string themeName);

        /// <summary>
        /// Change Theme by index in ThemeCollection
        /// </summary>
        /// <param name="themeIndex">The index into the Themes collection.</param>
        /// <returns>Success or failure.</returns>
        bool ChangeTheme(int themeIndex);

        /// <summary>
        /// Change Theme to given Theme.
        /// </summary>
        /// <param name="theme">The Theme to apply.</param>
        /// <returns>Success or failure.</returns>
        bool ChangeTheme(Theme theme);

        /// <summary>
        /// Request this Window to be skinned by the dynamic theming system.
        /// </summary>
        /// <param name="windowToSkin">Window object (ViewBase derived).</param>
        void Register(FrameworkElement windowToSkin);

        /// <summary>
        /// Release this Window from being used by the dynamic theming system.
        /// </summary>
        /// <param name="windowToSkin">Window object (ViewBase derived).</param>
        void Unregister(FrameworkElement windowToSkin);

        /// <summary>
        /// Reset Theme on all registered Window.
        /// </summary>
        void Reset();
    }
}
