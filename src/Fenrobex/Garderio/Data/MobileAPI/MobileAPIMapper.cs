/*
 * Turns XML text from the mobile API into the app's model objects, one static method per response
 * kind, each going through Serializer.DeserializeXML. Every method except ToLoginResponse catches
 * any exception, passes it to ExceptionService.HandleException and then returns its fallback
 * value: null, or for the request list the list built so far. Some methods also reshape the
 * result, either by sorting it newest first or by numbering the items. No state is kept between
 * calls, so the methods can be called in any order.
 */
using Mobile.Core.Serialization;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Models.ClientDataViews;
using static Fenrobex.Garderio.Services.SvcLocator;
using System.Collections.Generic;
using System.Linq;
using Fenrobex.Garderio.Models.CustomerData;
using Fenrobex.Garderio.Models.CustomerViews;

namespace Fenrobex.Garderio.Data.MobileAPI
{
    public static class MobileAPIMapper
    {
        /// <summary>
        /// There is no try/catch here, so a deserialization failure propagates to the caller
        /// instead of going to ExceptionService.
        /// </summary>
        public static LoginResponse ToLoginResponse(ResponseValue response)
        {
            return Serializer.DeserializeXML<LoginResponse>(response.GetResponseData(""));
        }

        /// <summary>
        /// Returns the views sorted newest first, or null if deserializing or mapping fails.
        /// </summary>
        public static List<ClientDataView> ToClientDataView(string clientDataViewsXML)
        {
            List<ClientDataView> result = null;
            try
            {
                var response =
                    Serializer.DeserializeXML<ClientDataViewsResponse>(clientDataViewsXML);

                // Each POIZVEDBA element becomes one ClientDataView. For example, views dated 3
                // May, 1 June and 10 April come out in the order 1 June, 3 May, 10 April.
                result = response.POIZVEDBA.Select(ClientDataView.Create)
                    .OrderByDescending(x => x.ViewDate).ToList();
            }
            catch (System.Exception e)
            {
                ExceptionService
                    .HandleException(e, true, true);
            }

            return result;
        }

        /// <summary>
        /// Returns only the Body part of the response, so the Header is dropped. The result is null
        /// if the XML has no Body or deserialization fails.
        /// </summary>
        public static CustomerDataResponseBody ToCustomerData(string customerDataResponseXML)
        {
            CustomerDataResponseBody result = null;
            try
            {
                var customerData =
                    Serializer.DeserializeXML<CustomerDataResponse>(customerDataResponseXML);

                result = customerData?.Body;
            }
            catch (System.Exception e)
            {
                ExceptionService
                    .HandleException(e, true, true);
            }

            return result;
        }

        /// <summary>
        /// Merges four request groups into one list. The list starts empty rather than null, so
        /// callers always get a list back.
        /// </summary>
        public static List<RequestDisplayItem> ToRequestListResponse(string content)
        {
            var result = new List<RequestDisplayItem>();
            try
            {
                var response =
                    Serializer.DeserializeXML<RequestListResponse>(content);

                // A group is skipped when either its container or its POIZVEDBA list is missing.
                // This lets a response that holds only some of the four groups still map.
                if (response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_CLANIC != null && response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_CLANIC.POIZVEDBA != null)
                {
                    result.AddRange(response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_CLANIC.POIZVEDBA.Select(RequestDisplayItem.Create));
                };

                if (response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_DDK != null && response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_DDK.POIZVEDBA != null)
                {
                    result.AddRange(response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_DDK.POIZVEDBA.Select(RequestDisplayItem.Create));
                };

                if (response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_FENROBEX_GARDERIO != null && response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_FENROBEX_GARDERIO.POIZVEDBA != null)
                {
                    result.AddRange(response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_FENROBEX_GARDERIO.POIZVEDBA.Select(RequestDisplayItem.Create));
                };

                if (response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_ZAKONSKI_UPRAVICENEC != null && response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_ZAKONSKI_UPRAVICENEC.POIZVEDBA != null)
                {
                    result.AddRange(response.Body.POIZVEDBA_KOMITENTA.POIZVEDBE_ZAKONSKI_UPRAVICENEC.POIZVEDBA.Select(RequestDisplayItem.Create));
                };

                // OrderByDescending is a stable sort, so requests with equal dates keep the group
                // order in which they were added: CLANIC, DDK, FENROBEX_GARDERIO, then
                // ZAKONSKI_UPRAVICENEC.
                return result.OrderByDescending(x => x.Date).ToList();
            }
            catch (System.Exception e)
            {
                ExceptionService
                    .HandleException(e, true, true);
            }

            // Reached only after an exception. The list may then hold the groups added before the
            // failure, unsorted.
            return result;
        }

        public static CustomerBanks ToCustomerBankList(string bankListXML)
        {
            CustomerBanks result = null;
            try
            {
                result =
                    Serializer.DeserializeXML<CustomerBanks>(bankListXML);
            }
            catch (System.Exception e)
            {
                ExceptionService
                    .HandleException(e, true, true);
            }

            return result;
        }

        public static List<BankProduct> ToBankProductList(string productListXML)
        {
            List<BankProduct> result = null;
            try
            {
                var response =
                    Serializer.DeserializeXML<BankProductsResponse>(productListXML);

                // The null-conditional chain yields null when any of Body, Data or Products is
                // absent, and no exception is raised in that case.
                result = response?.Body?.Data?.Products;

                // Numbers the products by list position. The captured counter is post-incremented,
                // so three products get SequenceId 0, 1 and 2.
                var sequenceCounter = 0;
                result?.ForEach(x => x.SequenceId = sequenceCounter++);
            }
            catch (System.Exception e)
            {
                ExceptionService
                    .HandleException(e, true, true);
            }

            return result;
        }

        public static List<ClientDataView> ToCustomerViewRequests(string clientDataViewRequestXML)
        {
            return null;
        }

        public static ComplaintDataNew ToComplaintMembersAndProductsData(string xmlData)
        {
            ComplaintDataNew complaintData = null;

            try
            {
                complaintData = Serializer.DeserializeXML<ComplaintDataNew>(xmlData);

                return complaintData;
            }
            catch (System.Exception e)
            {
                ExceptionService.HandleException(e, true, true);
            }

            return complaintData;
        }
    }
}
