/*
 * Lets subscribers observe configuration value changes through two events: one raised before a
 * change and one after it. Each event keeps a multicast delegate that ignores duplicate
 * subscriptions. Adding, removing, invoking and state logging all take one private lock.
 * ChangeConfigurationPropertyArguments carries the key, the old and new values and an Accepted
 * flag that a handler can clear with Decline. Its CreateIfChanged returns null when the values
 * count as equal.
 */
using Torravan.Platform.Commons.Logging;
using System;
using System.Linq;
using System.Text;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    public class ChangeConfigurationPropertyArguments : EventArgs
    {
        public string Key { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
        /// <summary>
        /// Set to true by the constructor; Decline is the only way to clear it, and nothing sets it
        /// back.
        /// </summary>
        public bool Accepted { get; private set; }

        private ChangeConfigurationPropertyArguments(string key, object oldValue, object newValue)
        {
            Key = key;
            OldValue = oldValue;
            NewValue = newValue;
            Accepted = true;
        }

        public void Decline()
        {
            Accepted = false;
        }

        /// <summary>
        /// Null old and null new, or an old value that Equals the new one, give null; any other
        /// pair gives arguments. Example: 5 to 5 gives null, while null to 5 and 5 to null both
        /// give arguments. The old value's Equals decides, so a boxed int 5 and a long 5 count as
        /// changed.
        /// </summary>
        internal static ChangeConfigurationPropertyArguments CreateIfChanged(string key, object oldValue, object newValue)
        {
            if (oldValue == null && newValue != null)
                return new ChangeConfigurationPropertyArguments(key, oldValue, newValue);

            if (oldValue == null)
                return null;

            if (oldValue.Equals(newValue))
                return null;

            return new ChangeConfigurationPropertyArguments(key, oldValue, newValue);
        }
    }

    public class ChangePropertyHandler : AbstractLogEnabled
    {
        public delegate void OnPropertyChanged(object sender, ChangeConfigurationPropertyArguments args);

        private OnPropertyChanged BeforePropertyChangedHandler { get; set; }
        private OnPropertyChanged AfterPropertyChangedHandler { get; set; }

        /// <summary>
        /// Under the lock, appends the count of each event's subscribers and each one's
        /// Target.Method name. It writes the text at debug level when the logger allows and returns
        /// the same builder. A static handler has a null Target and prints as '.Name'.
        /// </summary>
        internal StringBuilder LogCurrentState(ILogger logger, string key, StringBuilder sb)
        {
            sb.AppendLine("\nLogging ChangePropertyHandler state for key=['" + key + "']");
            lock (_lockObject)
            {
                sb.AppendFormat("Count of handlers (before change)= [{0}]\n",
                    BeforePropertyChangedHandler == null ? 0 : BeforePropertyChangedHandler.GetInvocationList().Length);
                if (BeforePropertyChangedHandler != null)
                {
                    var delegates = BeforePropertyChangedHandler.GetInvocationList();
                    for (int i = 0; i < delegates.Length; i++)
                    {
                        sb.AppendFormat("BeforePropertyChanged Handler [{0}] Name= ['{1}']\n", (i + 1), delegates[i].Target + "." + delegates[i].Method.Name);
                    }
                }

                sb.AppendFormat("Count of handlers (after change)= [{0}]\n",
                    AfterPropertyChangedHandler == null ? 0 : AfterPropertyChangedHandler.GetInvocationList().Length);
                if (AfterPropertyChangedHandler != null)
                {
                    var delegates = AfterPropertyChangedHandler.GetInvocationList();
                    for (int i = 0; i < delegates.Length; i++)
                    {
                        sb.AppendFormat("AfterPropertyChanged Handler [{0}] Name= ['{1}']\n", (i + 1), delegates[i].Target + "." + delegates[i].Method.Name);
                    }
                }
            }
            sb.AppendLine("");

            if (logger != null && logger.IsDebugEnabled)
            {
                logger.Debug(sb.ToString());
            }

            return sb;
        }

        public event OnPropertyChanged BeforePropertyChange
        {
            add
            {
                lock (_lockObject)
                {
                    // Delegates compare equal when they have the same method and target, so a
                    // repeated add is ignored and a single remove unsubscribes the handler.
                    if (BeforePropertyChangedHandler != null && BeforePropertyChangedHandler.GetInvocationList().Contains(value))
                        return;
                    BeforePropertyChangedHandler += value;
                }
            }
            remove
            {
                lock (_lockObject)
                {
                    // Removing a handler that is not subscribed leaves the list unchanged.
                    BeforePropertyChangedHandler -= value;
                }
            }
        }

        public event OnPropertyChanged AfterPropertyChange
        {
            add
            {
                lock (_lockObject)
                {
                    if (AfterPropertyChangedHandler != null && AfterPropertyChangedHandler.GetInvocationList().Contains(value))
                        return;
                    AfterPropertyChangedHandler += value;
                }
            }
            remove
            {
                lock (_lockObject)
                {
                    AfterPropertyChangedHandler -= value;
                }
            }
        }

        internal void InvokeBeforeChanged(object sender, ChangeConfigurationPropertyArguments args)
        {
            // Handlers run while the lock is held, so another thread that subscribes or
            // unsubscribes waits until they finish. The same thread may re-enter, because Monitor
            // locks are reentrant.
            lock (_lockObject)
            {
                if (BeforePropertyChangedHandler != null)
                {
                    // A throwing handler ends the multicast call, so later handlers in the list
                    // are skipped for this change; the exception is logged, not rethrown.
                    try
                    {
                        BeforePropertyChangedHandler(sender, args);
                    }
                    catch (Exception ex)
                    {
                        if (Logger != null && Logger.IsErrorEnabled)
                        {
                            Logger.Error(
                                string.Format(
                                    "OnChange PropertyHandler (Key=[{0}], OldValue=[{1}], NewValue=[{2}]) raised an exception: ",
                                    args.Key, args.OldValue, args.NewValue), ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same locking and exception rules as InvokeBeforeChanged, for the
        /// after-change event.
        /// </summary>
        internal void InvokeAfterChanged(object sender, ChangeConfigurationPropertyArguments args)
        {
            lock (_lockObject)
            {
                if (AfterPropertyChangedHandler != null)
                {
                    try
                    {
                        AfterPropertyChangedHandler(sender, args);
                    }
                    catch (Exception ex)
                    {
                        if (Logger != null && Logger.IsErrorEnabled)
                        {
                            Logger.Error(
                                string.Format(
                                    "OnChanged PropertyHandler (Key=[{0}], OldValue=[{1}], NewValue=[{2}]) raised an exception: ",
                                    args.Key, args.OldValue, args.NewValue), ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The one lock shared by subscription, removal, invocation and LogCurrentState.
        /// </summary>
        private readonly object _lockObject = new object();
    }
}
