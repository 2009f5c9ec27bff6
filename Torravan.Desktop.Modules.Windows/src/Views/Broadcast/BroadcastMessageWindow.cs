using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Window showing one broadcast message: its subject, sender, date and body.
    /// </summary>
    public class BroadcastMessageWindow : Window, IBroadcastMessageWindow
    {
        /// <summary>
        /// The parts of the message shown when the "broadcast.message-content" option names none.
        /// </summary>
        public static readonly string[] defaultProperties = { "Sender", "Priority", "Date", "Subject", "Body" };

        public BroadcastMessageWindow(IBroadcastMessageModelView model)
        {
            Model = model;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxWidth = 600;
            var panel = new StackPanel { Margin = new Thickness(6) };
            foreach (var property in WindowsOptions.Default.BroadcastMessageMessageContent(defaultProperties))
            {
                var text = new TextBlock { TextWrapping = TextWrapping.Wrap };
                text.SetBinding(TextBlock.TextProperty, "Item." + (property == "Priority" ? "PriorityLabel" : property));
                panel.Children.Add(text);
            }
            var close = new Button { Content = "Close", HorizontalAlignment = HorizontalAlignment.Right, IsCancel = true };
            close.SetBinding(Button.CommandProperty, "CloseBroadcastMessageCommand");
            close.SetBinding(Button.CommandParameterProperty, "Item.Id");
            panel.Children.Add(close);
            Content = panel;
            SetBinding(TitleProperty, "Item.Subject");
            SetBinding(BorderBrushProperty, "PriorityColor");
        }

        public IBroadcastMessageModelView Model
        {
            get { return DataContext as IBroadcastMessageModelView; }
            set { DataContext = value; }
        }

        public string WindowUid { get; set; }

        public IDictionary<string, string> PossibleCustomData { get; set; }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            object item;
            if (context != null && context.TryGetValue("Item", out item)) Model.Item = item as IBroadcastMessageItem;
            Model.Initialize();
        }

        public void Destroy()
        {
            Model.Release();
            Close();
        }
    }

    /// <summary>
    /// The message a broadcast window shows, the colour of its priority and the command closing
    /// it through the "BroadcastMessageClose" chain.
    /// </summary>
    internal class BroadcastMessageModelView : IBroadcastMessageModelView
    {
        private IBroadcastMessageItem item;
        private SolidColorBrush priorityColor;

        public BroadcastMessageModelView(IUnityContainer container)
        {
            CloseBroadcastMessageCommand = new DelegateCommand<object>(id =>
                container.Resolve<ICommandManager>().GetChainOfCommandByName("BroadcastMessageClose").Execute(new Dictionary<string, object> { { "CommandParameter", id } }));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IBroadcastMessageItem Item
        {
            get { return item; }
            set { item = value; OnPropertyChanged("Item"); }
        }

        public SolidColorBrush PriorityColor
        {
            get { return priorityColor; }
            set { priorityColor = value; OnPropertyChanged("PriorityColor"); }
        }

        public ICommand CloseBroadcastMessageCommand { get; private set; }

        public void Initialize()
        {
            if (item != null) PriorityColor = item.PriorityColor;
        }

        public void Release()
        {
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
