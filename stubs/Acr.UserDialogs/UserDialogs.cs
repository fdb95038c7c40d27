// Stand-in for Acr.UserDialogs: the dialog contract the app calls, and the phone's headless implementation.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Clear
    }

    public class AlertConfig
    {
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
    }

    public enum DialogKind
    {
        Alert,
        Confirm,
        Toast,
        Loading
    }

    /// <summary>One dialog the user was shown; Answer is the button taken for a confirm.</summary>
    public class ShownDialog
    {
        public DialogKind Kind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public IReadOnlyList<string> Buttons { get; set; }
        public bool? Answer { get; set; }

        public override string ToString()
        {
            string text = $"{Kind}: {(Title == null ? "" : "[" + Title + "] ")}{Message}";
            if (Buttons != null && Buttons.Count > 0)
            {
                text += " (" + string.Join(" / ", Buttons) + ")";
            }
            return Answer == null ? text : text + " -> " + (Answer.Value ? Buttons[0] : Buttons[1]);
        }
    }

    /// <summary>
    /// There is no screen: every dialog is recorded (Log, Shown) so the phone host can print it and tests can
    /// read it. Alerts and confirms are answered with OK at once.
    /// Safe to call from any thread.
    /// </summary>
    public class UserDialogsStandIn : IUserDialogs
    {
        private readonly object _gate = new object();
        private readonly List<ShownDialog> _log = new List<ShownDialog>();
        private string _loadingText;

        /// <summary>Raised after a dialog is recorded, on the caller's thread.</summary>
        public event EventHandler<ShownDialog> Shown;

        public IReadOnlyList<ShownDialog> Log
        {
            get
            {
                lock (_gate)
                {
                    return _log.ToArray();
                }
            }
        }

        /// <summary>The loading text shown now, null when no loading indicator is up.</summary>
        public string LoadingText
        {
            get
            {
                lock (_gate)
                {
                    return _loadingText;
                }
            }
        }

        public bool IsLoading => LoadingText != null;

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Record(DialogKind.Alert, title, message, null, okText ?? "OK");
            return new Closer();
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            return AlertAsync(config.Message, null, config.OkText, cancelToken);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            // Always returns true with no user choice, whereas in the library the result is false
            // when the user taps cancel.
            Record(DialogKind.Confirm, title, message, true, okText ?? "OK", cancelText ?? "Cancel");
            return Task.FromResult(true);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(config.Message, null, config.OkText, config.CancelText, cancelToken);
        }

        /// <summary>
        /// maskType is ignored here, whereas the library uses it for the overlay behind the
        /// indicator.
        /// </summary>
        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            string text = title ?? string.Empty;
            lock (_gate)
            {
                _loadingText = text;
            }
            Record(DialogKind.Loading, null, text, null);
        }

        public void HideLoading()
        {
            lock (_gate)
            {
                if (_loadingText == null)
                {
                    return;
                }
                _loadingText = null;
            }
        }

        /// <summary>
        /// dismissTimer is ignored, and nothing is ever dismissed.
        /// </summary>
        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            Record(DialogKind.Toast, null, title, null);
            return new Closer();
        }

        private void Record(DialogKind kind, string title, string message, bool? answer, params string[] buttons)
        {
            var dialog = new ShownDialog { Kind = kind, Title = title, Message = message, Buttons = buttons, Answer = answer };
            lock (_gate)
            {
                _log.Add(dialog);
            }
            Shown?.Invoke(this, dialog);
        }

        /// <summary>Closing a dialog that is already answered does nothing.</summary>
        private sealed class Closer : IDisposable
        {
            /// <summary>
            /// The library's returned disposable closes its dialog or toast, but here it does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
