// Stand-in for Rg.Plugins.Popup: the one popup stack of the app, shared by Instance and DI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    /// <summary>
    /// Keeps the stack and calls the pages' appearing/disappearing hooks on the main thread; a push or pop
    /// completes once that is done (no animation headless).
    /// </summary>
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                {
                    return _stack.ToArray();
                }
            }
        }

        /// <summary>
        /// The animate argument is ignored and no page is drawn: a push only records the page and
        /// runs its appearing hook. Rg.Plugins.Popup shows the page over the current one through
        /// the platform and animates it when animate is true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (_stack.Contains(page))
                {
                    return Task.FromException(new InvalidOperationException("The page is already on the popup stack"));
                }
                _stack.Add(page);
            }
            return OnMainThread(page.SendAppearing);
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_stack)
            {
                page = _stack.LastOrDefault();
            }
            return page == null
                ? Task.FromException(new InvalidOperationException("There is no page in the popup stack"))
                : RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (page == null || !_stack.Remove(page))
                {
                    return Task.FromException(new InvalidOperationException("The page has not been pushed yet or has been removed already"));
                }
            }
            return OnMainThread(page.SendDisappearing);
        }

        private Task OnMainThread(Action hook)
        {
            if (!Device.IsInvokeRequired)
            {
                hook();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(hook);
        }
    }
}
