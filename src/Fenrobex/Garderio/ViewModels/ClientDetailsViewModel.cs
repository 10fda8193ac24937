/*
 * Loads the signed-in user's credit data. Initialize fetches the customer record and, only when it
 * has a tax number, the lender list; each request passes App.UserProfileData.Cookie, and
 * MobileAPIMapper turns the answers into models. The lender tree is kept as one flat observable
 * list: expanding a row inserts its children right after it, folding removes the deeper rows below
 * it, and a lender's products are fetched on its first expansion. The inquiry list is fetched each
 * time it is opened, every command is ignored while IsBusy is set, and Cleanup resets all state
 * for the next user.
 */
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Models.CustomerData;
using Fenrobex.Garderio.Models.CustomerViews;
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;
using MvvmHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// The user's master data, bankruptcies, lenders with their products and events, and the
    /// inquiries made about the user.
    /// </summary>
    public class ClientDetailsViewModel : BaseViewModel
    {
        const string NoDataComment = "Za komitenta v sistemu Garderio ni podatkov.";

        /// <summary>
        /// True from construction and at the start of every reload; it turns false only after the
        /// requests in Initialize finish without an exception.
        /// </summary>
        bool _isInitializing = true;
        public bool IsInitializing
        {
            get => _isInitializing;
            set => Set(nameof(IsInitializing), ref _isInitializing, value);
        }

        /// <summary>
        /// Both sections start open; ToggleSectionCommand flips them and Cleanup reopens them.
        /// </summary>
        bool _isCustomerDataVisible = true;
        public bool IsCustomerDataVisible
        {
            get => _isCustomerDataVisible;
            set => Set(nameof(IsCustomerDataVisible), ref _isCustomerDataVisible, value);
        }

        bool _isCustomerBankListVisible = true;
        public bool IsCustomerBankListVisible
        {
            get => _isCustomerBankListVisible;
            set => Set(nameof(IsCustomerBankListVisible), ref _isCustomerBankListVisible, value);
        }

        /// <summary>
        /// Starts false; the inquiries are fetched only when the user opens this section.
        /// </summary>
        bool _isCustomerViewRequestListVisible;
        public bool IsCustomerViewRequestListVisible
        {
            get => _isCustomerViewRequestListVisible;
            set => Set(nameof(IsCustomerViewRequestListVisible), ref _isCustomerViewRequestListVisible, value);
        }

        Models.CustomerData.CustomerData _customerData;
        public Models.CustomerData.CustomerData CustomerData
        {
            get => _customerData;
            set => Set(nameof(CustomerData), ref _customerData, value);
        }

        bool _isCustomerDataInGarderio;
        public bool IsCustomerDataInGarderio
        {
            get => _isCustomerDataInGarderio;
            set => Set(nameof(IsCustomerDataInGarderio), ref _isCustomerDataInGarderio, value);
        }

        string _noCustomerDataInGarderioComment = "";
        public string NoCustomerDataInGarderioComment
        {
            get => _noCustomerDataInGarderioComment;
            set => Set(nameof(NoCustomerDataInGarderioComment), ref _noCustomerDataInGarderioComment, value);
        }

        bool _isCustomerBankrupt;
        public bool IsCustomerBankrupt
        {
            get => _isCustomerBankrupt;
            set => Set(nameof(IsCustomerBankrupt), ref _isCustomerBankrupt, value);
        }

        /// <summary>
        /// The collections are filled with ReplaceRange and Clear rather than replaced, so bindings
        /// to the same instances keep seeing updates; ReplaceRange sends one notification for the
        /// whole batch.
        /// </summary>
        ObservableRangeCollection<CustomerBankruptcy> _customerBankruptcies = new ObservableRangeCollection<CustomerBankruptcy>();
        public ObservableRangeCollection<CustomerBankruptcy> CustomerBankruptcies
        {
            get => _customerBankruptcies;
            set => Set(nameof(CustomerBankruptcies), ref _customerBankruptcies, value);
        }

        /// <summary>
        /// Flat list of rows: the lenders, each expanded row followed by its shown descendants.
        /// </summary>
        ObservableRangeCollection<CustomerBankDataDisplayItem> _customerBankDisplayData = new ObservableRangeCollection<CustomerBankDataDisplayItem>();
        public ObservableRangeCollection<CustomerBankDataDisplayItem> CustomerBankDisplayData
        {
            get => _customerBankDisplayData;
            set => Set(nameof(CustomerBankDisplayData), ref _customerBankDisplayData, value);
        }

        ObservableRangeCollection<RequestDisplayItem> _customerRequestsList = new ObservableRangeCollection<RequestDisplayItem>();
        public ObservableRangeCollection<RequestDisplayItem> CustomerRequestsList
        {
            get => _customerRequestsList;
            set => Set(nameof(CustomerRequestsList), ref _customerRequestsList, value);
        }

        public ICommand ExpandCommand { get; }

        public ICommand ToggleSectionCommand { get; }

        public ICommand LoadRequestListCommand { get; }

        public ClientDetailsViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "POIZVEDBA O POSAMEZNIKU";
            ExpandCommand = new Command(ExpandCommand_OnExecuteAsync);
            ToggleSectionCommand = new Command(ToggleSectionCommand_OnExecute);
            LoadRequestListCommand = new Command(LoadRequestListCommand_OnExecuteAsync);
        }

        /// <summary>
        /// Reloads the data on every appearance; the page stays hidden until the load succeeds.
        /// </summary>
        public override async Task Initialize(object parameter = null)
        {
            try
            {
                IsInitializing = true;
                IsBusy = true;
                // The inquiry list is hidden and emptied first, so a reload never shows an earlier
                // answer.
                IsCustomerViewRequestListVisible = false;
                CustomerRequestsList.Clear();

                // Offline, the method returns with IsInitializing still true, so the content stays
                // hidden; finally still clears IsBusy.
                if (!CheckInternetConnection(true)) { return; }

                var customerDataXML = await Task.Run(() => SvcLocator.MobileAPI.GetCustomerData(App.UserProfileData.Cookie));
                var body = MobileAPIMapper.ToCustomerData(customerDataXML);
                // A missing body, inquiry or customer gives a null customer here instead of an
                // exception.
                var customer = body?.CustomerInquiry?.Customer;

                // Without KOMITENT (or its tax number) the customer has no data in Garderio, and
                // only the comment is shown.
                CustomerData = customer;
                // A null customer gives false here, and the default comment below, because
                // customer?.RemarkDescription is then null.
                IsCustomerDataInGarderio = !string.IsNullOrEmpty(customer?.TaxNumber);
                // The server's remark replaces the default text only when it has non-blank
                // content; whitespace alone counts as no remark.
                NoCustomerDataInGarderioComment = string.IsNullOrWhiteSpace(customer?.RemarkDescription) ? NoDataComment : customer.RemarkDescription;

                // A missing list becomes an empty sequence, so the count is 0 and
                // IsCustomerBankrupt is false.
                CustomerBankruptcies.ReplaceRange(body?.CustomerBankruptcies?.List ?? Enumerable.Empty<CustomerBankruptcy>());
                IsCustomerBankrupt = CustomerBankruptcies.Count > 0;

                // Cleared before the check, so a customer without data never shows lenders from an
                // earlier load.
                CustomerBankDisplayData.Clear();
                if (IsCustomerDataInGarderio)
                {
                    var bankListXML = await Task.Run(() => SvcLocator.MobileAPI.GetBankList(App.UserProfileData.Cookie));
                    var banks = MobileAPIMapper.ToCustomerBankList(bankListXML)?.Banks;

                    // Each lender becomes a top-level row; its products are fetched later, on
                    // first expansion.
                    if (banks != null) { CustomerBankDisplayData.ReplaceRange(banks.Select(CustomerBankDataDisplayItem.Create)); }
                }

                // Reached only when every request succeeded; an exception jumps to catch and
                // leaves the page hidden.
                IsInitializing = false;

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

        /// <summary>
        /// Tapped row: an expanded one folds, a folded one shows its children; a lender's products
        /// are loaded on its first expansion.
        /// </summary>
        async void ExpandCommand_OnExecuteAsync(object obj)
        {
            // Taps are dropped while any load or fold is running, including a second tap on the
            // same row; rows without children are ignored.
            if (IsBusy) { return; }
            if (!(obj is CustomerBankDataDisplayItem item) || !item.HasChildren) { return; }

            try
            {
                IsBusy = true;

                // Folding needs no network; the return still passes through finally, which resets
                // IsBusy.
                if (item.IsExpanded)
                {
                    Fold(item);
                    return;
                }

                // An empty Children list marks a lender whose products were never loaded; once
                // they are loaded, the cached children are reused on later expansions, but a
                // lender that returned no products is asked again on every tap.
                if (item.IsBank && item.Children.Count == 0)
                {
                    if (!CheckInternetConnection(true)) { return; }

                    var productListXML = await Task.Run(() => SvcLocator.MobileAPI.GetProductList(App.UserProfileData.Cookie, item.Id));
                    var products = MobileAPIMapper.ToBankProductList(productListXML);

                    if (products != null) { item.Children.ReplaceRange(products.Select(CustomerBankDataDisplayItem.Create)); }
                }

                // The index is looked up after the await; a row no longer in the list is left
                // folded and unchanged.
                var index = CustomerBankDisplayData.IndexOf(item);
                if (index < 0) { return; }

                // Direct children go right below the parent, in order: for a parent at index 3
                // with two children, they land at 4 and 5, and the rows that followed shift down
                // by two.
                foreach (var child in item.Children)
                {
                    CustomerBankDisplayData.Insert(++index, child);
                }

                // Marked expanded only after the insertion, so a failed product load leaves the
                // row folded and the next tap tries again.
                item.IsExpanded = true;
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
        /// Removes the rows below the item that are of a deeper level (its shown descendants) and
        /// folds them, so they show folded when the item is expanded again.
        /// </summary>
        void Fold(CustomerBankDataDisplayItem item)
        {
            // The loop removes consecutive rows after the item whose ItemType compares greater.
            // For a lender at index 2, followed by a product at 3, an event at 4 and the next
            // lender at 5, rows 3 and 4 are removed and the loop stops at the lender.
            var index = CustomerBankDisplayData.IndexOf(item);

            // index >= 0 makes an item that is not in the list a no-op, apart from clearing its
            // own flag.
            while (index >= 0 && index + 1 < CustomerBankDisplayData.Count && CustomerBankDisplayData[index + 1].ItemType > item.ItemType)
            {
                CustomerBankDisplayData[index + 1].IsExpanded = false;
                CustomerBankDisplayData.RemoveAt(index + 1);
            }

            item.IsExpanded = false;
        }

        /// <summary>
        /// The parameter names the section header: "data" or "products".
        /// </summary>
        void ToggleSectionCommand_OnExecute(object section)
        {
            if (IsBusy) { return; }

            // Convert.ToString turns a null parameter into an empty string, and any value other
            // than the two cases falls through with no change.
            switch (System.Convert.ToString(section))
            {
                case "data":
                    IsCustomerDataVisible = !IsCustomerDataVisible;
                    break;
                case "products":
                    IsCustomerBankListVisible = !IsCustomerBankListVisible;
                    break;
            }
        }

        /// <summary>
        /// Folds the inquiries when shown; otherwise loads them (the mapper merges the four groups,
        /// newest first) and shows them.
        /// </summary>
        async void LoadRequestListCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy) { return; }

            // A tap on the open section only hides it; opening it again fetches the inquiries
            // anew, because nothing marks them as loaded.
            if (IsCustomerViewRequestListVisible)
            {
                IsCustomerViewRequestListVisible = false;
                return;
            }

            try
            {
                IsBusy = true;

                if (!CheckInternetConnection(true)) { return; }

                var requestListXML = await Task.Run(() => SvcLocator.MobileAPI.GetRequestList(App.UserProfileData.Cookie));

                // The section becomes visible only after the mapped items have replaced the old
                // ones; on failure it stays hidden.
                CustomerRequestsList.ReplaceRange(MobileAPIMapper.ToRequestListResponse(requestListXML));
                IsCustomerViewRequestListVisible = true;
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
        /// Drops the user's data and restores the open sections, so the next session starts fresh.
        /// </summary>
        public override void Cleanup()
        {
            // IsInitializing returns to true, so the next load starts hidden, as on a fresh
            // instance.
            IsInitializing = true;
            CustomerData = null;
            IsCustomerDataInGarderio = false;
            NoCustomerDataInGarderioComment = "";
            // The null-conditional calls allow for a collection that was set to null through its
            // public setter.
            CustomerBankruptcies?.Clear();
            IsCustomerBankrupt = false;
            CustomerBankDisplayData?.Clear();
            CustomerRequestsList?.Clear();
            IsCustomerDataVisible = true;
            IsCustomerBankListVisible = true;
            IsCustomerViewRequestListVisible = false;
            // Called last, after all the user's data is cleared, so the MvvmLight base class can
            // do its own cleanup.
            base.Cleanup();
        }
    }
}
