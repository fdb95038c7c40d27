// Stand-in for Xamarin.CommunityToolkit: AsyncCommand and AsyncCommand<T>, ICommands that run a Task.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>Shared body: counts running executions and blocks re-entry unless multiple executions are allowed.</summary>
    public abstract class BaseAsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<object, bool> _canExecute;
        private readonly Action<Exception> _onException;
        private readonly bool _continueOnCapturedContext;
        private readonly bool _allowsMultipleExecutions;
        private int _executionCount;

        protected BaseAsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute, Action<Exception> onException,
            bool continueOnCapturedContext, bool allowsMultipleExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? (_ => true);
            _onException = onException;
            _continueOnCapturedContext = continueOnCapturedContext;
            _allowsMultipleExecutions = allowsMultipleExecutions;
        }

        /// <summary>
        /// Handlers are held by an ordinary event, so a subscribed view stays referenced by the
        /// command, whereas the toolkit keeps them in a weak event manager. There is also no public
        /// RaiseCanExecuteChanged here, so this event is raised only when a single-execution
        /// command starts or stops.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return (_allowsMultipleExecutions || Volatile.Read(ref _executionCount) == 0) && _canExecute(parameter);
        }

        /// <summary>Does not check CanExecute; a failure comes back as a faulted Task.</summary>
        protected async Task Run(T parameter)
        {
            Changed(Interlocked.Increment(ref _executionCount) == 1);
            try
            {
                await _execute(parameter).ConfigureAwait(_continueOnCapturedContext);
            }
            finally
            {
                Changed(Interlocked.Decrement(ref _executionCount) == 0);
            }
        }

        /// <summary>Checks the parameter's type at once, then runs fire-and-forget.</summary>
        public void Execute(object parameter)
        {
            if (parameter is T value)
            {
                Fire(value);
            }
            else if (parameter == null && default(T) == null)
            {
                Fire(default);
            }
            else
            {
                // A parameter of the wrong type gives an ArgumentException here, whereas the
                // toolkit throws its own InvalidCommandParameterException.
                throw new ArgumentException($"Command parameter must be of type {typeof(T).FullName}", nameof(parameter));
            }
        }

        /// <summary>Without onException a failure is rethrown from async void.</summary>
        private async void Fire(T parameter)
        {
            try
            {
                await Run(parameter).ConfigureAwait(_continueOnCapturedContext);
            }
            catch (Exception ex) when (_onException != null)
            {
                _onException(ex);
            }
        }

        private void Changed(bool edge)
        {
            // Only a single-execution command changes its CanExecute when it starts or stops.
            if (_allowsMultipleExecutions || !edge || CanExecuteChanged == null)
            {
                return;
            }

            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
            }
            else
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class AsyncCommand : BaseAsyncCommand<object>
    {
        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(Wrap(execute), canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        public Task ExecuteAsync() => Run(null);

        private static Func<object, Task> Wrap(Func<Task> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
            return _ => execute();
        }
    }

    public class AsyncCommand<T> : BaseAsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(execute, canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        public AsyncCommand(Func<T, Task> execute, Func<bool> canExecute, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        public Task ExecuteAsync(T parameter) => Run(parameter);
    }
}
