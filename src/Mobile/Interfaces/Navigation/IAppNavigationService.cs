/*
 * Navigation contract: pages are registered under AppPages keys with Configure, and a
 * NavigationPage is supplied through Initialize.
 */
using System;
using System.Threading.Tasks;
using Fenrobex.Garderio.Enums;
using Xamarin.Forms;

namespace Mobile.Interfaces.Navigation
{
    public interface IAppNavigationService
    {
        /// <summary>
        /// addAsCustomRootPage marks the page that PopToCustomRoot returns to.
        /// </summary>
        void Configure(AppPages pageKey, Type pageType, bool addAsCustomRootPage = false);

        void Initialize(NavigationPage page);

        Task GoBack();


        /// <summary>
        /// Overloads accept either an enum key or a string key, each with or without a parameter
        /// object.
        /// </summary>
        Task NavigateTo(AppPages pageKey);

        Task NavigateTo(AppPages pageKey, object parameter);

        Task NavigateTo(string pageKey);

        Task NavigateTo(string pageKey, object parameter);


        Task PopToRoot();
        Task PopToCustomRoot();
        void HideMenu();

        void RemoveMiddlePages();
    }
}
