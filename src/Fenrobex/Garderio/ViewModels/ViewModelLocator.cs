/*
 * Exposes one property per page view model for binding, and each property goes through Get. Get
 * registers the type in SimpleIoc on first request and returns the container's instance. Every
 * returned instance is recorded, so Cleanup resets exactly the view models that have been handed
 * out. SimpleIoc keeps one instance per type by default, so repeated reads of a property return
 * the same object.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using System.Collections.Generic;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// One shared instance of each view model, created on first use from SimpleIoc.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// A HashSet, so an instance read many times is stored once and cleaned once.
        /// </summary>
        private readonly HashSet<ViewModelBase> _created = new HashSet<ViewModelBase>();

        public MainViewModel MainViewModel => Get<MainViewModel>();
        public MenuViewModel MenuViewModel => Get<MenuViewModel>();
        public FirstViewModel FirstViewModel => Get<FirstViewModel>();
        public UIControlsViewModel UIControlsViewModel => Get<UIControlsViewModel>();
        public ActivationStartViewModel ActivationStartViewModel => Get<ActivationStartViewModel>();
        public ActivationScanQRCodeViewModel ActivationScanQRCodeViewModel => Get<ActivationScanQRCodeViewModel>();
        public ActivationEnterCodeViewModel ActivationEnterCodeViewModel => Get<ActivationEnterCodeViewModel>();
        public ActivationEnterPasswordViewModel ActivationEnterPasswordViewModel => Get<ActivationEnterPasswordViewModel>();
        public LoginViewModel LoginViewModel => Get<LoginViewModel>();
        public LoginSuccessViewModel LoginSuccessViewModel => Get<LoginSuccessViewModel>();
        public LogoutViewModel LogoutViewModel => Get<LogoutViewModel>();
        public DeactivateViewModel DeactivateViewModel => Get<DeactivateViewModel>();
        public ChangePasswordViewModel ChangePasswordViewModel => Get<ChangePasswordViewModel>();
        public AboutViewModel AboutViewModel => Get<AboutViewModel>();
        public ClientDetailsViewModel ClientDetailsViewModel => Get<ClientDetailsViewModel>();
        public ClientDataViewSearchViewModel ClientDataViewSearchViewModel => Get<ClientDataViewSearchViewModel>();
        public ChangeDataRequestViewModel ChangeDataRequestViewModel => Get<ChangeDataRequestViewModel>();
        public PrintPDFViewModel PrintPDFViewModel => Get<PrintPDFViewModel>();
        public UserManualViewModel UserManualViewModel => Get<UserManualViewModel>();
        public ContactDataViewModel ContactDataViewModel => Get<ContactDataViewModel>();

        private T Get<T>() where T : ViewModelBase
        {
            // Registers on demand, so no view model needs to be listed in advance; the check keeps
            // registration to once per type.
            if (!SimpleIoc.Default.IsRegistered<T>())
                SimpleIoc.Default.Register<T>();

            // SimpleIoc resolves constructor parameters such as IAppNavigationService, so they
            // must be registered there before the first read.
            var viewModel = SimpleIoc.Default.GetInstance<T>();
            _created.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Resets every view model handed out so far.
        /// </summary>
        public void Cleanup()
        {
            // Reaches only instances handed out through these properties; a view model never read
            // here is not cleaned.
            foreach (var viewModel in _created)
                viewModel.Cleanup();
        }
    }
}
