// Stand-in for Prism (Prism.Forms): navigation service bound to one page (or to the application when unbound).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal class PageNavigationService : INavigationService
    {
        private readonly UnityContainerExtension _container;

        public PageNavigationService(UnityContainerExtension container, Element element)
        {
            _container = container;
            Element = element;
        }

        // The page (or view inside a page) this service acts for; null means the application.
        internal Element Element { get; set; }

        private static Application App => Application.Current;

        private Page BoundPage
        {
            get
            {
                for (var e = Element; e != null; e = e.Parent)
                {
                    if (e is Page page)
                    {
                        return page;
                    }
                }
                return null;
            }
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                var navParams = Prepare(parameters, NavigationMode.New);
                // Each segment is used whole as a registered page name. Prism also parses
                // "?key=value" query strings in segments into parameters; here such a segment
                // fails the name lookup, and the call returns an unsuccessful result.
                var segments = (name ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (segments.Count == 0)
                {
                    throw new ArgumentException("The navigation path is empty.", nameof(name));
                }
                // Nothing here asks the page being left whether it may be left. Prism first
                // consults IConfirmNavigation and IConfirmNavigationAsync on the page and its view
                // model, and either can cancel the navigation.
                var previous = VisibleLeaf(true);
                var created = new List<Page>();
                var removed = new List<Page>();
                Page removeFromNavigationPage = null;
                var absolute = name.StartsWith("/", StringComparison.Ordinal);
                var from = absolute ? null : (BoundPage ?? VisibleLeaf(false));

                if (segments[0] == "..")
                {
                    // The calling page is removed and the rest of the path goes on from where it was.
                    segments.RemoveAt(0);
                    if (from?.Parent is NavigationPage callerNav && callerNav.Navigation.NavigationStack.Count > 1)
                    {
                        removeFromNavigationPage = from;
                    }
                    else if (from != null && IsModal(TopAncestor(from)))
                    {
                        var modal = TopAncestor(from);
                        removed.Add(modal);
                        await PopModal(modal, animated);
                        from = VisibleLeaf(false);
                    }
                    else
                    {
                        from = null;
                    }
                }

                while (segments.Count > 0)
                {
                    if (typeof(PopupPage).IsAssignableFrom(_container.GetPageType(segments[0])))
                    {
                        var popup = (PopupPage)CreatePage(segments[0], created, navParams);
                        segments.RemoveAt(0);
                        await PopupNavigation.Instance.PushAsync(popup, animated);
                        from = popup;
                        continue;
                    }
                    if (from is PopupPage)
                    {
                        // Leaving a popup flow for a page: the popups are closed first.
                        foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse().ToList())
                        {
                            removed.Add(popup);
                            await PopupNavigation.Instance.RemovePageAsync(popup, animated);
                        }
                        from = VisibleLeaf(false);
                    }
                    var tree = BuildTree(segments, created, navParams);
                    if (from == null)
                    {
                        while (App.MainPage != null && App.MainPage.Navigation.ModalStack.Count > 0)
                        {
                            removed.Add(await App.MainPage.Navigation.PopModalAsync(false));
                        }
                        if (App.MainPage != null)
                        {
                            removed.Add(App.MainPage);
                        }
                        App.MainPage = tree;
                    }
                    else if (from is FlyoutPage flyout && useModalNavigation != true)
                    {
                        if (flyout.Detail != null)
                        {
                            removed.Add(flyout.Detail);
                        }
                        flyout.Detail = tree;
                        flyout.IsPresented = false;
                    }
                    else if (useModalNavigation != true && !(tree is FlyoutPage) && (from as NavigationPage ?? from.Parent as NavigationPage) is NavigationPage nav)
                    {
                        await nav.PushAsync(tree, animated);
                    }
                    else
                    {
                        await from.Navigation.PushModalAsync(tree, animated);
                    }
                    from = Leaf(tree);
                }

                if (removeFromNavigationPage != null)
                {
                    ((NavigationPage)removeFromNavigationPage.Parent).Navigation.RemovePage(removeFromNavigationPage);
                    removed.Add(removeFromNavigationPage);
                }
                if (previous != null && !created.Contains(previous))
                {
                    Invoke<INavigatedAware>(previous, a => a.OnNavigatedFrom(navParams));
                }
                foreach (var page in created)
                {
                    Invoke<INavigatedAware>(page, a => a.OnNavigatedTo(navParams));
                }
                removed.ForEach(Destroy);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                var navParams = Prepare(parameters, NavigationMode.Back);
                var page = BoundPage ?? VisibleLeaf(true);
                Page popped;
                if (page is PopupPage popup && PopupNavigation.Instance.PopupStack.Contains(popup))
                {
                    await PopupNavigation.Instance.RemovePageAsync(popup, animated);
                    popped = popup;
                }
                else if (useModalNavigation != true && page?.Parent is NavigationPage nav && nav.Navigation.NavigationStack.Count > 1)
                {
                    if (nav.CurrentPage == page)
                    {
                        await nav.PopAsync(animated);
                    }
                    else
                    {
                        nav.Navigation.RemovePage(page);
                    }
                    popped = page;
                }
                else if (page != null && IsModal(TopAncestor(page)))
                {
                    popped = TopAncestor(page);
                    await PopModal(popped, animated);
                }
                else
                {
                    throw new InvalidOperationException("There is no page to go back from.");
                }
                Invoke<INavigatedAware>(Leaf(popped), a => a.OnNavigatedFrom(navParams));
                var revealed = VisibleLeaf(popped is PopupPage);
                if (revealed != null)
                {
                    Invoke<INavigatedAware>(revealed, a => a.OnNavigatedTo(navParams));
                }
                Destroy(popped);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        private static NavigationParameters Prepare(INavigationParameters parameters, NavigationMode mode)
        {
            if (!(parameters is NavigationParameters navParams))
            {
                navParams = new NavigationParameters();
                foreach (var entry in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
                {
                    navParams.Add(entry.Key, entry.Value);
                }
            }
            navParams.InternalParameters[NavigationParameters.NavigationModeKey] = mode;
            return navParams;
        }

        // Creates the page for the first segment; a FlyoutPage takes the next segments as its Detail,
        // a NavigationPage takes them as its stack. Segments after a plain page are left in the list.
        private Page BuildTree(List<string> segments, List<Page> created, NavigationParameters navParams)
        {
            var page = CreatePage(segments[0], created, navParams);
            segments.RemoveAt(0);
            if (page is FlyoutPage flyout && segments.Count > 0 && !IsPopup(segments[0]))
            {
                flyout.Detail = BuildTree(segments, created, navParams);
            }
            else if (page is NavigationPage nav)
            {
                while (segments.Count > 0 && !IsPopup(segments[0]) && !typeof(FlyoutPage).IsAssignableFrom(_container.GetPageType(segments[0])))
                {
                    nav.PushAsync(BuildTree(segments, created, navParams), false);
                }
            }
            return page;
        }

        private bool IsPopup(string segment) => typeof(PopupPage).IsAssignableFrom(_container.GetPageType(segment));

        private Page CreatePage(string segment, List<Page> created, NavigationParameters navParams)
        {
            var type = _container.GetPageType(segment);
            Page page;
            if (typeof(NavigationPage).IsAssignableFrom(type))
            {
                page = (Page)Activator.CreateInstance(type);
            }
            else
            {
                var service = new PageNavigationService(_container, null);
                page = (Page)_container.Resolve(type, service);
                service.Element = page;
                if (ViewModelLocator.GetAutowireViewModel(page) == null)
                {
                    ViewModelLocator.SetAutowireViewModel(page, true);
                }
            }
            created.Add(page);
            Invoke<IInitialize>(page, i => i.Initialize(navParams));
            return page;
        }

        private static Page TopAncestor(Page page)
        {
            Element e = page;
            while (e.Parent is Page parent)
            {
                e = parent;
            }
            return (Page)e;
        }

        private static bool IsModal(Page root) => App.MainPage != null && App.MainPage.Navigation.ModalStack.Contains(root);

        private static async Task PopModal(Page modal, bool animated)
        {
            var stack = App.MainPage.Navigation.ModalStack;
            if (stack[stack.Count - 1] != modal)
            {
                throw new InvalidOperationException("Only the topmost modal page can be removed.");
            }
            await App.MainPage.Navigation.PopModalAsync(animated);
        }

        // The page the user sees: top popup (when asked), else the top modal or main page, drilled down to its leaf.
        private static Page VisibleLeaf(bool includePopups)
        {
            if (includePopups && PopupNavigation.Instance.PopupStack.Count > 0)
            {
                return PopupNavigation.Instance.PopupStack[PopupNavigation.Instance.PopupStack.Count - 1];
            }
            var main = App?.MainPage;
            if (main == null)
            {
                return null;
            }
            var modals = main.Navigation.ModalStack;
            return Leaf(modals.Count > 0 ? modals[modals.Count - 1] : main);
        }

        private static Page Leaf(Page page)
        {
            switch (page)
            {
                case NavigationPage nav when nav.CurrentPage != null:
                    return Leaf(nav.CurrentPage);
                case FlyoutPage flyout when flyout.Detail != null:
                    return Leaf(flyout.Detail);
                case TabbedPage tabbed when tabbed.CurrentPage != null:
                    return Leaf(tabbed.CurrentPage);
                default:
                    return page;
            }
        }

        // Calls the hook on the page, then on its own view model (not one inherited from a parent page).
        private static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page is T p)
            {
                action(p);
            }
            if (page.IsSet(BindableObject.BindingContextProperty) && page.BindingContext is T vm && !ReferenceEquals(vm, page))
            {
                action(vm);
            }
        }

        private static void Destroy(Page page)
        {
            // Only navigation stacks and flyout parts are destroyed recursively. Prism also
            // destroys each child of a TabbedPage, while here a TabbedPage's tabs get no Destroy
            // call.
            switch (page)
            {
                case NavigationPage nav:
                    nav.Navigation.NavigationStack.Reverse().ToList().ForEach(Destroy);
                    break;
                case FlyoutPage flyout:
                    if (flyout.Detail != null)
                    {
                        Destroy(flyout.Detail);
                    }
                    if (flyout.Flyout != null)
                    {
                        Destroy(flyout.Flyout);
                    }
                    break;
            }
            Invoke<IDestructible>(page, d => d.Destroy());
            page.BindingContext = null;
        }
    }
}
