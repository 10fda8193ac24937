/*
 * Drives a form for filing a correction request. Initialize fetches a request number and the
 * member list from MobileAPI. Picking a member refills Products, and the user then chooses a
 * product and an error type and enters a description and an email. Every input setter that changes
 * a value re-evaluates ConfirmCommand, whose can-execute check is ValidateInput. On confirm the
 * inputs become a Complaint that is submitted. The user then sees the display number, the page
 * navigates back, and Cleanup resets all state for the next use.
 */
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Services;
using Mobile.Core.Validation;
using Mobile.Interfaces.Navigation;
using MvvmHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ChangeDataRequestViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned once in the constructor; the setters below cast it to Command to call
        /// ChangeCanExecute, so it must stay a Xamarin.Forms Command.
        /// </summary>
        public ICommand ConfirmCommand { get; }

        private ComplaintErrorType _selectedComplaintErrorType;
        public ComplaintErrorType SelectedComplaintErrorType
        {
            get => _selectedComplaintErrorType;
            set
            {
                // Set returns true only when the value actually changed, so the button state is
                // re-checked only on real edits.
                if (Set(nameof(SelectedComplaintErrorType), ref _selectedComplaintErrorType, value))
                {
                    (ConfirmCommand as Command).ChangeCanExecute();
                }
            }
        }
        private string _description;
        public string Description 
        {
            get => _description;
            set
            {
                if (Set(nameof(Description), ref _description, value))
                {
                    (ConfirmCommand as Command).ChangeCanExecute();
                }
            }
        }
        private string _emailAddress;
        public string EmailAddress 
        {
            get => _emailAddress; 
            set
            {
                if (Set(nameof(EmailAddress), ref _emailAddress, value))
                {
                    (ConfirmCommand as Command).ChangeCanExecute();
                }
            }
        }

        private ObservableRangeCollection<Member> _members = new ObservableRangeCollection<Member>();
        public ObservableRangeCollection<Member> Members 
        {
            get => _members;
            set => Set(nameof(Members), ref _members, value);
        }

        private ObservableRangeCollection<Product> _products = new ObservableRangeCollection<Product>();
        public ObservableRangeCollection<Product> Products 
        {
            get => _products;
            set => Set(nameof(Products), ref _products, value); 
        }

        private Member _selectedMember;
        public Member SelectedMember
        {
            get => _selectedMember;
            set
            {
                // When the member changes, Products is replaced with that member's products plus
                // one extra entry with Id -101, and any earlier product choice is cleared. For
                // example, a member with products 5 and 7 yields the list 5, 7, -101. A null
                // member stops after Set and leaves Products as it was.
                if (Set(nameof(SelectedMember), ref _selectedMember, value))
                {
                    if (value is null) { return; }

                    Products.ReplaceRange(value.Products);

                    // Skips the extra entry if the member's own list already holds Id -101, so it
                    // never appears twice.
                    if (!Products.Any(x => x.Id == -101))
                    {
                        Products.Add(new Product
                        {
                            Id = -101,
                            Description = "Matični podatki",
                            Tag = ""                        
                        });
                    }

                    // Clearing the product stops a product of the previous member from staying
                    // selected under the new one.
                    SelectedProduct = null;
                    (ConfirmCommand as Command).ChangeCanExecute();
                }
            }
        }

        private Product _selectedProduct;
        public Product SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (Set(nameof(SelectedProduct), ref _selectedProduct, value))
                {
                    (ConfirmCommand as Command).ChangeCanExecute();
                }
            }
        }

        /// <summary>
        /// Both request numbers come from GetComplaintNew in Initialize and are sent back unchanged
        /// with the complaint; only the display form is shown to the user.
        /// </summary>
        string _requestId;
        public string RequestId
        {
            get => _requestId;
            set => Set(nameof(RequestId), ref _requestId, value);
        }

        string _requestIdDisplay;
        public string RequestIdDisplay
        {
            get => _requestIdDisplay;
            set => Set(nameof(RequestIdDisplay), ref _requestIdDisplay, value);
        }

        public ChangeDataRequestViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "ZAHTEVEK ZA POPRAVEK";

            // The execute delegate starts the async void handler, and ValidateInput decides
            // whether the button is enabled.
            ConfirmCommand = new Command((obj) => ConfirmCommand_OnExecuteAsync(obj), (obj) => ValidateInput());
        }

        public async override Task Initialize(object parameter = null)
        {
            try
            {
                IsBusy = true;

                // With no connection it returns at once; finally still clears IsBusy.
                // GetComplaintNew is called synchronously here, and base.Initialize runs only if
                // every step succeeds.
                if(!CheckInternetConnection()) { return; }

                var complaintMembersProducts = SvcLocator.MobileAPI.GetComplaintNew(App.UserProfileData.Cookie);

                RequestId = complaintMembersProducts.stevilka_zahtevka;
                RequestIdDisplay = complaintMembersProducts.stevilka_zahtevka_prikaz;

                // The member and product list arrives as XML in clanica_posel_xml and is parsed by
                // the mapper before filling Members.
                var model = Data.MobileAPI.MobileAPIMapper.ToComplaintMembersAndProductsData(complaintMembersProducts.clanica_posel_xml);

                Members.ReplaceRange(model.Members);

                await base.Initialize(parameter);
            }
            catch (Exception ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void ConfirmCommand_OnExecuteAsync(object obj)
        {
            // Ignores repeated taps while a submission is still running.
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                // Failed checks are thrown so the catch below hands them to ExceptionService, and
                // nothing is submitted.
                if (!ValidateInput()) { throw new Exception("Prosimo vpišite vse podatke!"); }

                // The email format is checked only here, not in ValidateInput, so the button can
                // be enabled with a malformed address.
                if (!EmailValidator.IsValid(EmailAddress)) { throw new Exception("E-pošta ni v pravilni obliki!"); }

                var complaint = new MobileAPI.Utils.Complaint
                {
                    ime = App.UserProfileData.LoginData.NAZIV,
                    priimek = "",      
                    clanica = SelectedMember?.Code,
                    id_posel = SelectedProduct.Id == -101 ? -1 : SelectedProduct.Id,
                    tip_napake = SelectedComplaintErrorType.Id,
                    namen = -1,
                    opis = Description,
                    drzava = 705,
                    email = EmailAddress,
                    obvestilo_email_dn = "D",
                    obvestilo_posta_dn = "N",
                    stevilka_zahtevka = RequestId,
                    stevilka_zahtevka_prikaz = RequestIdDisplay, 
                };

                // If AddComplaint throws, no alert, navigation or Cleanup happens and the form
                // keeps its inputs.
                SvcLocator.MobileAPI.AddComplaint(App.UserProfileData.Cookie, complaint);

                await SvcLocator.DialogService.DisplayAlert(Title, $"Zahtevek je uspešno oddan. Vodimo ga pod št.: {RequestIdDisplay}.", "Zapri");   

                await navigationService.GoBack();

                // Cleanup runs after going back, so the next opening starts empty.
                Cleanup();
            }
            catch (Exception ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Passes only with non-blank description and email, an error type whose Id is not
        /// negative, and both a member and a product. An error type with Id -1 therefore keeps the
        /// button disabled.
        /// </summary>
        private bool ValidateInput()
        {
            if(string.IsNullOrWhiteSpace(Description) || string.IsNullOrWhiteSpace(EmailAddress)) { return false; }
            if((SelectedComplaintErrorType is null) || (SelectedComplaintErrorType.Id < 0)) { return false; }
            if((SelectedMember is null) || (SelectedProduct is null)) { return false; }

            return true;
        }

        public override void Cleanup()
        {
            // Collections are cleared before SelectedMember is set to null. The null member then
            // returns early and does not refill Products. The error type is reset to the first
            // ComplaintErrorTypes entry, which enables submission only if its Id is not negative.
            App.ExecuteInTryCatch(() =>
            {
                Members.Clear();
                Products.Clear();
                SelectedMember = null;
                SelectedProduct = null;
                RequestId = "";
                RequestIdDisplay = "";
                Description = "";
                EmailAddress = "";
                SelectedComplaintErrorType = CodePages.ComplaintErrorTypes.First();

                base.Cleanup();
            });
        }
    }
}
