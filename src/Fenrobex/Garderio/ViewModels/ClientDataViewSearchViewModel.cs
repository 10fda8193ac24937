/*
 * Lists client data views for a date range. Initialize sets the range to the last month up to
 * today, shows the filter section and runs GetDataCommand. That command collapses the filter,
 * fetches views from MobileAPI on a background thread and replaces ClientViewsList.
 * ToggleSectionCommand shows or hides the filter. Both handlers share the IsBusy guard, so a
 * command is ignored while another is running.
 */
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ClientDataViewSearchViewModel : BaseViewModel
    {
        DateTime _dateFrom;
        public DateTime DateFrom 
        { 
            get => _dateFrom;
            set => Set(nameof(DateFrom), ref _dateFrom, value);
        }

        DateTime _dateTo;
        public DateTime DateTo
        {
            get => _dateTo;
            set => Set(nameof(DateTo), ref _dateTo, value);
        }

        bool _isFilterVisible;
        public bool IsFilterVisible
        {
            get => _isFilterVisible;
            set => Set(nameof(IsFilterVisible), ref _isFilterVisible, value);
        }

        ObservableRangeCollection<ClientDataView> _clientViewsList = new ObservableRangeCollection<ClientDataView>();
        public ObservableRangeCollection<ClientDataView> ClientViewsList
        {
            get => _clientViewsList;
            set => Set(nameof(ClientViewsList), ref _clientViewsList, value);
        }

        public ICommand GetDataCommand { get; }

        public ICommand ToggleSectionCommand { get; }

        public ClientDataViewSearchViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "PREGLED VPOGLEDOV";
            GetDataCommand = new Command(GetDataCommand_OnExecuteAsync);
            ToggleSectionCommand = new Command(ToggleSectionCommand_OnExecuteAsync);
        }

        /// <summary>
        /// AddMonths clamps to the end of a shorter month, so starting from a 31st the range may
        /// begin on the 28th, 29th or 30th.
        /// </summary>
        private void InitFilters()
        {
            DateFrom = DateTime.Today.AddMonths(-1);
            DateTo = DateTime.Today;
        }

        public override async Task Initialize(object parameter = null)
        {
            try
            {
                InitFilters();
                IsFilterVisible = true;
                // Execute starts the async void handler, and Initialize does not wait for the
                // fetch to finish; errors in the fetch are handled inside that handler.
                GetDataCommand.Execute(null);

                await base.Initialize(parameter);
            }
            catch (Exception e)
            {
                await SvcLocator.ExceptionService.HandleException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ToggleSectionCommand_OnExecuteAsync(object showOrHide)
        {
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                // Null does nothing and "toggle" flips the section. Any other value shows it only
                // if its text is exactly "true"; the comparison is case-sensitive, so "false" or
                // "True" hides it.
                switch (showOrHide?.ToString())
                {
                    case null:
                        break;
                    case "toggle":
                        IsFilterVisible = !IsFilterVisible;
                        break;
                    default:
                        IsFilterVisible = System.Convert.ToString(showOrHide) == "true";
                        break;
                }
            }
            catch (Exception e)
            {
                await SvcLocator.ExceptionService.HandleException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void GetDataCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                // Without a connection it returns early; finally still clears IsBusy and the list
                // keeps its old contents.
                if(!CheckInternetConnection()) { return; }

                if (IsFilterVisible) { IsFilterVisible = false; }

                // Task.Run keeps the synchronous API call off the UI thread; after the await, the
                // mapped result replaces the whole list.
                var clientViewResult = await Task.Run(() => SvcLocator.MobileAPI.GetViewList(App.UserProfileData.Cookie, DateFrom, DateTo));

                ClientViewsList.ReplaceRange(MobileAPIMapper.ToClientDataView(clientViewResult));
            }
            catch (Exception e)
            {
                await SvcLocator.ExceptionService.HandleException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Restores the same defaults as Initialize but fetches nothing, so the list stays empty
        /// until the next load.
        /// </summary>
        public override void Cleanup()
        {
            InitFilters();
            IsFilterVisible = true;
            ClientViewsList?.Clear();
            base.Cleanup();
        }
    }
}
