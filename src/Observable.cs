/*
 * Supplies the binding plumbing for the view models. ObservableObject raises PropertyChanged by
 * name and, in DEBUG builds, checks that the name is a real public property. RelayCommand turns
 * delegates into an ICommand.
 */
using System;
using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;

namespace EdgeProgrammerOne
{
    // Observable Class
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without DEBUG, so the
        /// check costs nothing in release.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public virtual void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                // This property defaults to false, so an unknown name goes to Debug.Fail unless a
                // subclass overrides it.
                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        public virtual void RaisePropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);
            OnPropertyChanged(propertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    // Relay Class
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            // Without a predicate the command can always execute.
            return _canExecute == null ? true : _canExecute(parameters);
        }

        public event EventHandler CanExecuteChanged
        {
            // WPF's CommandManager raises RequerySuggested on its own triggers, so bound controls
            // re-query CanExecute without this class raising the event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameters)
        {
            _execute(parameters);
        }
    }
}
