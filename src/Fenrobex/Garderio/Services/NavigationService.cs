using Fenrobex.Garderio.Enums;
using Mobile.Interfaces.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenrobex.Garderio.Services
{
    /// <summary>
    /// Navigation inside the detail NavigationPage of MainPage. Custom root pages are the pages a
    /// cancelled flow returns to.
    /// </summary>
    public class NavigationService : IAppNavigationService
    {
        private readonly Dictionary<AppPages, Type> _pages = new Dictionary<AppPages, Type>();
        private readonly List<Type> _customRootPages = new List<Type>();
        private NavigationPage _navigation;

        public void Configure(AppPages pageKey, Type pageType, bool addAsCustomRootPage = false)
        {
            _pages[pageKey] = pageType;
            if (addAsCustomRootPage)
                _customRootPages.Add(pageType);
        }

        public void Initialize(NavigationPage page)
        {
            _navigation = page;
        }

        public async Task GoBack()
        {
            await _navigation.PopAsync();
        }

        public Task NavigateTo(AppPages pageKey)
        {
            return NavigateTo(pageKey, null);
        }

        public async Task NavigateTo(AppPages pageKey, object parameter)
        {
            if (!_pages.TryGetValue(pageKey, out var pageType))
                throw new ArgumentException($"Stran {pageKey} ni nastavljena.", nameof(pageKey));

            // A page whose constructor takes one argument gets the parameter, null when none is
            // given.
            var ctor = pageType.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1)
                       ?? pageType.GetConstructor(Type.EmptyTypes);
            var args = ctor.GetParameters().Length == 1 ? new[] { parameter } : new object[0];

            await _navigation.PushAsync((Page)ctor.Invoke(args));
        }

        public Task NavigateTo(string pageKey)
        {
            return NavigateTo(pageKey, null);
        }

        public Task NavigateTo(string pageKey, object parameter)
        {
            return NavigateTo(EnumParser.ParseEnum<AppPages>(pageKey), parameter);
        }

        public async Task PopToRoot()
        {
            await _navigation.PopToRootAsync();
        }

        /// <summary>
        /// Pops until the current page is a custom root page or the root itself.
        /// </summary>
        public async Task PopToCustomRoot()
        {
            while (_navigation.Navigation.NavigationStack.Count > 1 && !_customRootPages.Contains(_navigation.CurrentPage.GetType()))
            {
                await _navigation.PopAsync();
            }
        }

        public void HideMenu()
        {
            if (App.MasterDetailPage != null)
                App.MasterDetailPage.IsPresented = false;
        }

        /// <summary>
        /// Keeps only the root and the current page.
        /// </summary>
        public void RemoveMiddlePages()
        {
            var stack = _navigation.Navigation.NavigationStack.ToList();
            for (int i = 1; i < stack.Count - 1; i++)
            {
                _navigation.Navigation.RemovePage(stack[i]);
            }
        }
    }
}
