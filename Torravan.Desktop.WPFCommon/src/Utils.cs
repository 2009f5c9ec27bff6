using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Reflection;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// All the non-class specific static methods required are added to this class.  
    /// In future, the code can be partitioned into further classes.  
    /// </summary>
    public static class Utils
    {
        public static System.Drawing.Icon GetIcon(Uri uri)
        {
            // uri must name a WPF resource or content file that Application.GetResourceStream can
            // reach.
            using (Stream serverCertificateFileStream = Application.GetResourceStream(uri).Stream)
            {
                return new System.Drawing.Icon(serverCertificateFileStream);
            }
        }

        /// <summary>
        /// Retreive a requested type of Parent relative to the provide dependency object
        /// </summary>
        /// <typeparam name="T">Type of the parent to retreive</typeparam>
        /// <param name="dependencyObject">Relative point at which to start looking for a Parent of specified type</param>
        /// <returns>Parent of specified type</returns>
        public static T FindAncestor<T>(DependencyObject dependencyObject) where T : class
        {
            // Starts at the parent, so the object itself is never returned. Only visual parents
            // are followed, and null comes back when none is a T.
            DependencyObject target = dependencyObject;
            do
            {
                target = VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }

        /// <summary>
        /// This method loops recursively through each child in the visual tree
        /// looking for an object of the type required.
        /// </summary>
        /// <typeparam name="childItem">type of visual child required</typeparam>
        /// <param name="obj">Visualizable item in which to look for the child</param>
        /// <returns>Requested child item</returns>
        /// <seealso cref="http://msdn.microsoft.com/en-us/library/ms742806.aspx"/>
        public static childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // Depth-first in child order: each child is tested, then its subtree, before the next
            // sibling.
            if (obj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// This method loops recursively through each child in the visual tree
        /// looking for and object of the type specified.
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <seealso cref="http://msdn.microsoft.com/en-us/library/ms742806.aspx"/>
        public static IList<childItem> FindVisualChildren<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Returns null only for a null root. A match is not descended into, so a T nested
            // inside another T is left out.
            if (obj == null) return null;
            List<childItem> listItems = new List<childItem>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    listItems.Add(child as childItem);
                }
                else 
                {
                    IList<childItem> children = FindVisualChildren<childItem>(child);
                    if (children != null && children.Count() > 0)
                    {
                        listItems.AddRange(children);
                    }
                }
            }
            return listItems;
        }

        public static T FindParent<T>(DependencyObject child) where T : DependencyObject 
        {
            if (child == null) return default(T);

            // Starts at the parent, so child itself is never tested. Falls back to the logical
            // parent when there is no visual parent.
            DependencyObject parentObject =
                 System.Windows.Media.VisualTreeHelper.GetParent(child) ??
                 (child as FrameworkElement).Parent;
            if(parentObject == null)return default(T);
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            return FindParent<T>(parentObject);
        }
        /// <summary>
        /// Finds the nearest ancestor that is both a T and named name. A T with another name does
        /// not stop the walk.
        /// </summary>
        public static T FindParentByName<T>(DependencyObject child, string name) where T : DependencyObject
        {
            if (child == null) return null;
            DependencyObject parentObject =
                 System.Windows.Media.VisualTreeHelper.GetParent(child) ??
                 (child as FrameworkElement).Parent;
            if (parentObject == null) return null;
            T parent = parentObject as T;
            if (parent != null)
            {
                var elementName = parent.GetValue(FrameworkElement.NameProperty) as string;
                if (elementName == name)
                {
                    return parent;
                }
                return FindParentByName<T>(parentObject, name);
            }
            return FindParentByName<T>(parentObject, name);
        }

        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            if (parent != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    DependencyObject currentChild = VisualTreeHelper.GetChild(parent, i);
                    ContentControl ctr = currentChild as ContentControl; 
                    // The name is checked before the type, so the first element named name at this
                    // level is returned as T.
                    var elementName = currentChild.GetValue(FrameworkElement.NameProperty) as string;
                    if (elementName == name)
                    {
                        return currentChild as T;
                    }
                    // For a ContentControl, its Content is searched as well. When the Content
                    // carries the name, the ContentControl itself is returned, not the Content.
                    if (ctr != null && ctr.Content != null)
                    {
                        FrameworkElement fe = ctr.Content as FrameworkElement;
                        if (fe != null && fe.Name == name)
                        {
                            return currentChild as T;
                        }
                        DependencyObject childDepObj = ctr.Content as DependencyObject;
                        var foundInContent = FindVisualChildByName<T>(childDepObj, name);
                        if (foundInContent != null)
                        {
                            return foundInContent;
                        }
                    }
                    T childOfChild = FindVisualChildByName<T>(currentChild, name);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return default(T);
        }
        /// <summary>
        /// Analyses the given object instance and returns true if its type implements an interface with a given name.
        /// </summary>
        /// <param name="wnd">Object to be analyzed.</param>
        /// <param name="interfaceName">Name of the interface.</param>
        /// <param name="fullName">True if we are looking for entire name of the interface including namespaces. False if only last segment</param>
        /// <returns>True if the interface was found or false otherwise.</returns>
        public static bool IsTypeInterface(DependencyObject wnd, string interfaceName, bool fullName)
        {
            // GetInterfaces includes interfaces inherited from base types and other interfaces.
            // Names compare ordinally and case-sensitively, and a generic interface's Name carries
            // its arity, e.g. "IList`1".
            Type[] types = wnd.GetType().GetInterfaces();
            foreach (Type t in types)
            {
                if (fullName)
                {
                    if (t.FullName == interfaceName) return true;
                }
                else
                {
                    if (t.Name == interfaceName) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Execute the single / chainofcommand provided. Since typically IChainOfCommands are typically
        /// asynchronously, this method will disable the control , if one is provided, until the action
        /// method is complete.  In other words, pass the control to disable and the action method to enable 
        /// on completion
        /// </summary>
        /// <param name="chainOfCommand"></param>
        /// <param name="parameters"></param>
        public static void ExecuteAsynchronousCommand(IChainOfCommand chainOfCommand, IDictionary<string, object> parameters)
        {
            ExecuteAsynchronousCommand(chainOfCommand, parameters, null, null);
        }

        public static void ExecuteAsynchronousCommand(IChainOfCommand chainOfCommand, IDictionary<string, object> parameters, UIElement control)
        {
            ExecuteAsynchronousCommand(chainOfCommand, parameters, control, null);
        }

        /// <summary>
        /// An already-disabled control is read as a run still in flight, so the call is dropped
        /// with a warning and repeated triggers do not start a second run. The control is disabled
        /// before BeginExecute and re-enabled in the callback even if EndExecute or action throws.
        /// action is called straight from the callback, with no dispatcher switch.
        /// </summary>
        public static void ExecuteAsynchronousCommand(IChainOfCommand chainOfCommand, IDictionary<string, object> parameters, UIElement control, Action action)
        {
            if (control != null)
            {
                if (!control.IsEnabled)
                {
                    // The logger is resolved only on this path.
                    ILogger logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ExecuteAsynchronousCommand");
                    if (logger.IsWarnEnabled)
                    {
                        logger.WarnFormat("Aborting Chain of Command {0}, control is already disabled", chainOfCommand.Name);
                    }
                    return;
                }
                control.IsEnabled = false;
            }
            chainOfCommand.BeginExecute(parameters, new AsyncCallback(ChainOfCommandBeginExecuteAsyncCallback), new BeginExecuteParameters { ChainOfCommand = chainOfCommand, Control = control, Action = action });
        }

        private static void ChainOfCommandBeginExecuteAsyncCallback(IAsyncResult ar)
        {
            BeginExecuteParameters parameters = ar.AsyncState as BeginExecuteParameters;
            // Only state built by ExecuteAsynchronousCommand is handled. Any other state returns
            // without EndExecute.
            if (parameters == null)
            {
                return;
            }
            try
            {
                // If EndExecute throws, action is skipped, and the exception leaves the callback
                // after the control is re-enabled.
                parameters.ChainOfCommand.EndExecute(ar);
                if (parameters.Action != null)
                {
                    parameters.Action();
                }
            }
            finally
            {
                if (parameters.Control != null)
                {
                    EnableControlEndExecuteAsynchronousCommand(parameters.Control);
                }
            }
        }

        private static void EnableControlEndExecuteAsynchronousCommand(UIElement control)
        {
            if (Application.Current == null)return;
            // Off the UI thread, this re-posts itself at Send, the highest priority, so the second
            // call runs on the dispatcher thread and enables the control there. This relies on the
            // control belonging to the application's dispatcher.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, (Action<UIElement>)EnableControlEndExecuteAsynchronousCommand, control);
            }
            else
            {
                control.IsEnabled = true;
            }
        }

        /// <summary>
        /// Refine the content based on the supported characters to remove any errant 
        /// characters which may cause an error.
        /// </summary>
        /// <param name="content">string to be applied to the pattern</param>
        /// <param name="supportedCharacters">Characters supported in the control.  Typically
        /// adapted from the DN format provided by the capabilities</param>
        /// <returns></returns>
        public static string CleanContent(string content, string supportedCharacters)
        {
            // Keeps only characters found in supportedCharacters, in their original order.
            // Example: "a-1 b" with "ab1" gives "a1b". A null or empty supportedCharacters is
            // returned as is, instead of content.
            if (string.IsNullOrEmpty(supportedCharacters)) return supportedCharacters;
            if (string.IsNullOrEmpty(content)) return content;

            char[] characterContent = content.ToCharArray();
            StringBuilder refinedContent = new StringBuilder();
            for (int i = 0; i < content.Length; i++)
            {
                char c = characterContent[i];
                if (supportedCharacters.IndexOf(c) >= 0)
                {
                    refinedContent.Append(c);
                }
            }

            return refinedContent.ToString();
        }

        /// <summary>
        /// Async execution may require the parameters for the action passed along with the associated control.
        /// This class is used to correlate all the parameters into the Async state object.
        /// </summary>
        public class BeginExecuteParameters
        {
            public IChainOfCommand ChainOfCommand { get; set; }
            public UIElement Control { get; set; }
            public Action Action { get; set; }
        }

        /// <summary>
        /// Returns null for anything that does not convert to a KeyGesture. "Ctrl+S" and "F5"
        /// convert, while a bare letter such as "A" fails, since KeyGesture needs a modifier for
        /// it. Parsing uses the current culture.
        /// </summary>
        public static KeyGesture ConvertKeyGesture(string keyGesture)
        {
            try
            {
                KeyGestureConverter kgc = new KeyGestureConverter();
                return kgc.ConvertFromString(keyGesture) as KeyGesture;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Gets the first child in a WPF visual objects hierarchy of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="referenceVisual"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(this Visual referenceVisual) where T : Visual
        {
            // Searches depth-first like FindVisualChild. When nothing matches, child may end on a
            // non-T value, which the final cast turns into null.
            Visual child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(referenceVisual); i++)
            {
                child = VisualTreeHelper.GetChild(referenceVisual, i) as Visual;
                if (child != null && child is T)
                {
                    break;
                }
                else if (child != null)
                {
                    child = GetVisualChild<T>(child);
                    if (child != null && child is T)
                    {
                        break;
                    }
                }
            }
            return child as T;
        }
    }
}
