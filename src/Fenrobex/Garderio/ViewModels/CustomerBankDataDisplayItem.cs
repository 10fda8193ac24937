/*
 * Represents one node of a tree of customer bank data with three levels: bank, product and event.
 * The Create overloads build each level, and product creation also builds its event children.
 * Clone makes a deep copy of a node and its subtree, and MemberId is read back out of the Id text.
 * Only Id and IsExpanded raise change notifications; the other properties are plain.
 */
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Models.CustomerData;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenrobex.Garderio.ViewModels
{
    public class CustomerBankDataDisplayItem : BaseModel
    {
        string _id = "";
        public string Id 
        { 
            get => _id; 
            set => Set(nameof(Id), ref _id, value);
        }

        public string Title { get; set; } = "";

        public string Description { get; set; } = "";

        public string DetailText1 { get; set; } = "";

        public string DetailText2 { get; set; } = "";

        /// <summary>
        /// Returns the text before the first "|", or the whole Id when there is none. For example,
        /// "M1|12" gives "M1", and an event Id such as "M1__345" is returned whole.
        /// </summary>
        public string MemberId
        {
            get
            {
                var separatorIndex = Id.IndexOf("|");
                if (separatorIndex >= 0)
                {
                    return Id.Substring(0, separatorIndex);
                }

                return Id;
            }
        }

        public bool HasChildren { get; set; }

        public bool HasDetailedData { get; set; }

        public ClientProductListItemType ItemType { get; set; } = ClientProductListItemType.Bank;

        bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(nameof(IsExpanded), ref _isExpanded, value);
        }

        /// <summary>
        /// Computed from ItemType; the empty setter discards any assigned value, so assigning it in
        /// Clone has no effect.
        /// </summary>
        public int ItemTypeInt
        {
            get => (int)ItemType;
            set { }
        }

        public bool IsBank
        {
            get => ItemType == ClientProductListItemType.Bank;
            set { }
        }

        public MvvmHelpers.ObservableRangeCollection<CustomerBankDataDisplayItem> Children { get; set; }

        /// <summary>
        /// Copies the scalar fields and always gives the clone a new Children collection. Unless
        /// noChildren is set, each child is cloned with default arguments, so the copy goes to full
        /// depth; that path needs Children to be non-null.
        /// </summary>
        public CustomerBankDataDisplayItem Clone(bool noChildren = false)
        {
            var clone = new CustomerBankDataDisplayItem
            {
                Title = Title,
                Description = Description,
                HasChildren = HasChildren,
                IsExpanded = IsExpanded,
                ItemType = ItemType,
                Id = Id,
                DetailText1 = DetailText1,
                DetailText2 = DetailText2,
                HasDetailedData = HasDetailedData,
                IsBank = IsBank,
                ItemTypeInt = ItemTypeInt,
                Children = new ObservableRangeCollection<CustomerBankDataDisplayItem>()
            };

            if (!noChildren)
            {
                clone.Children.AddRange(Children.Select(x => x.Clone()));
            }

            return clone;
        }

        public static CustomerBankDataDisplayItem Create(Models.CustomerData.Bank bank)
        {
            // A bank node is marked as having children even though its Children collection starts
            // empty.
            return new CustomerBankDataDisplayItem { Id = bank.Tag, Title = "", Description = bank.Description, HasChildren = true, ItemType = ClientProductListItemType.Bank, Children = new ObservableRangeCollection<CustomerBankDataDisplayItem>() };
        }

        public static CustomerBankDataDisplayItem Create(Models.CustomerData.BankProduct product)
        {
            var prod = new CustomerBankDataDisplayItem
            {
                Id = $"{product.MemberCode}|{product.SequenceId}",
                Title = product.TypeDescriptionShort,
                HasChildren = product.AllEventsCount > 0,
                ItemType = ClientProductListItemType.Product
            };

            prod.Children = new ObservableRangeCollection<CustomerBankDataDisplayItem>();
            
            // Events are mapped only when AllEventsCount is above zero; the method group Create
            // resolves to the Event overload.
            if(prod.HasChildren)
            {
                prod.Children.ReplaceRange(product.Events.Events.Select(Create));
            }
            
            prod.Description = product.ProductDescription;

            // When ProductDescription is empty, the text is built as "od dd. MM. yyyy > status
            // events". Installment amount, currency, period, maturity and type are appended only
            // when InstallmentType is set.
            if(string.IsNullOrEmpty(prod.Description))
            {
                prod.Description = $"od {product.ProductConclusionDate:dd. MM. yyyy}" + $" > {product.StatusDiction} {product.EventsDiction}";
                
                if(!String.IsNullOrEmpty(product.InstallmentType))
                {
                    prod.Description += $" > {product.InstallmentAmount} {product.CurrencyTag}, {product.RepaymentPeriod} mes. > do {product.MaturityDate:dd. MM. yyyy}";

                    var instType = product.InstallmentTypeTag;

                    // Cuts the tag before the first "(" only when both parentheses are present; "X
                    // (Y)" becomes "X " with its trailing space kept.
                    if(instType.Contains("(") && instType.Contains(")"))
                    {
                        instType = instType.Substring(0, instType.IndexOf("("));
                    }

                    prod.Description += $" > {instType}";
                }
            }

            return prod;
        }

        public static CustomerBankDataDisplayItem Create(Models.CustomerData.Event bankEvent)
        {
            return new CustomerBankDataDisplayItem
            {
                Id = $"{bankEvent.MemberCode}__{new Random().Next(1000)}",
                Children = new ObservableRangeCollection<CustomerBankDataDisplayItem>(),
                Title = bankEvent.TypeId,
                HasChildren = false, 
                ItemType = ClientProductListItemType.Event, 
                Description = String.IsNullOrEmpty(bankEvent.EventDescription) ? $"{bankEvent.Date:dd. MM. yyyy}" + $" > {bankEvent.TypeDescription}" : bankEvent.EventDescription
            };
        }
    }
}
