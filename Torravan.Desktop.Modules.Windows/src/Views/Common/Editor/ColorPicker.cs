using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    /// <summary>
    /// Drop-down of the named colors; picking one sets SelectedColor and raises
    /// SelectedColorChanged.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        private Color selectedColor = Colors.Black;

        public event Action<Color> SelectedColorChanged;

        public ColorPicker()
        {
            foreach (var property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                var color = (Color)property.GetValue(null, null);
                Items.Add(new ComboBoxItem { Tag = color, ToolTip = property.Name, Content = new Rectangle { Width = 16, Height = 12, Fill = new SolidColorBrush(color) } });
            }
        }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                SelectedItem = Items.Cast<ComboBoxItem>().FirstOrDefault(item => (Color)item.Tag == value);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var item = SelectedItem as ComboBoxItem;
            if (item == null || (Color)item.Tag == selectedColor) return;
            selectedColor = (Color)item.Tag;
            var handler = SelectedColorChanged;
            if (handler != null) handler(selectedColor);
        }
    }
}
