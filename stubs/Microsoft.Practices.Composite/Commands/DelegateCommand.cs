// Stub of the composite framework's DelegateCommand<T> (Microsoft.Practices.Composite.Wpf.Commands,
// later .Presentation.Commands): an ICommand that calls the given execute / can-execute methods.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Composite.Wpf.Commands
{
  public class DelegateCommand<T> : ICommand
  {
    readonly Action<T> executeMethod;
    readonly Func<T, bool> canExecuteMethod;

    public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null)
    {
    }

    public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
    {
      if (executeMethod == null && canExecuteMethod == null) throw new ArgumentNullException("executeMethod");
      this.executeMethod = executeMethod;
      this.canExecuteMethod = canExecuteMethod;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(T parameter)
    {
      return canExecuteMethod == null || canExecuteMethod(parameter);
    }

    public void Execute(T parameter)
    {
      if (executeMethod != null) executeMethod(parameter);
    }

    public void RaiseCanExecuteChanged()
    {
      var handler = CanExecuteChanged;
      if (handler != null) handler(this, EventArgs.Empty);
    }

    bool ICommand.CanExecute(object parameter) { return CanExecute((T)parameter); }
    void ICommand.Execute(object parameter) { Execute((T)parameter); }
  }
}

namespace Microsoft.Practices.Composite.Presentation.Commands
{
  /// <summary>The later name of the Wpf DelegateCommand.</summary>
  public class DelegateCommand<T> : Microsoft.Practices.Composite.Wpf.Commands.DelegateCommand<T>
  {
    public DelegateCommand(Action<T> executeMethod) : base(executeMethod) { }
    public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod) { }
  }
}
