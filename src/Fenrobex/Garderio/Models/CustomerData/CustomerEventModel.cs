/*
 * Maps a customer product reply to objects through XmlSerializer. Response holds Header and Body,
 * Body holds POIZVEDBA_KOMITENTA, which lists POSEL products, and each product carries a Dogodki
 * block of POSLOVNI_DOGODEK events. CustomerBanks and Bank map a separate document, a "root" list
 * of BANKA entries. Most values stay strings as received, dates become DateTime, and a few counts
 * and flags become int. BankProduct adds computed display text, which XmlSerializer skips because
 * those properties have no setter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    /// <summary>
    /// One POSLOVNI_DOGODEK event. DATUM_DOGODKA and DATUM_VNOSA_GARDERIO are non-nullable, so a
    /// missing element leaves DateTime.MinValue and an empty one makes deserialization fail.
    /// ZNESEK, OBROK and ODPLACILNA_DOBA stay strings, so no number format is enforced here.
    /// </summary>
    [XmlRootAttribute(ElementName = "POSLOVNI_DOGODEK")]
    public class Event
    {
        [XmlElementAttribute(ElementName = "TIP_POSLOVNEGA_DOGODKA")]
        public string TypeId { get; set; }
        [XmlElementAttribute(ElementName = "TIP_POSLOVNEGA_DOGODKA_OPIS")]
        public string TypeDescription { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_DOGODKA")]
        public DateTime Date { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_VNOSA_GARDERIO")]
        public DateTime DateInsertGarderio { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA")]
        public string MemberCode { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA_OPIS")]
        public string MemberDescription { get; set; }
        [XmlElementAttribute(ElementName = "RAZLOG_PREKLICA")]
        public string CancelReason { get; set; }
        [XmlElementAttribute(ElementName = "NEGATIVEN")]
        public string Negative { get; set; }
        [XmlElementAttribute(ElementName = "STORNACIJA")]
        public string Stornation { get; set; }
        [XmlElementAttribute(ElementName = "VALUTA")]
        public string Currency { get; set; }
        [XmlElementAttribute(ElementName = "VALUTA_OZN")]
        public string CurrencyTag { get; set; }
        [XmlElementAttribute(ElementName = "ZNESEK")]
        public string Amount { get; set; }
        [XmlElementAttribute(ElementName = "OBROK")]
        public string Installment { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_OBROKA")]
        public string InstallmentType { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_OBROKA_OZN")]
        public string InstallmentTypeTag { get; set; }
        [XmlElementAttribute(ElementName = "ODPLACILNA_DOBA")]
        public string RepaymentPeriod { get; set; }
        /// <summary>
        /// Nullable, so an absent element leaves null rather than DateTime.MinValue.
        /// </summary>
        [XmlElementAttribute(ElementName = "DATUM_ZAPADLOSTI")]
        public DateTime? DueDate { get; set; }
        [XmlElementAttribute(ElementName = "STORNIRAN")]
        public string EventStornated { get; set; }
        [XmlElementAttribute(ElementName = "SORT_COL")]
        public string SortColumnName { get; set; }
        [XmlElementAttribute(ElementName = "POSLOVNI_DOGODEK_OPIS")]
        public string EventDescription { get; set; }
    }

    [XmlRootAttribute(ElementName = "Dogodki")]
    public class ProductEvents
    {
        [XmlElementAttribute(ElementName = "POSLOVNI_DOGODEK")]
        public List<Event> Events { get; set; }
    }

    /// <summary>
    /// One POSEL product. The two event counts and the IsStorno and IsActive flags parse to int, so
    /// their elements must hold whole numbers or the whole document fails to load.
    /// </summary>
    [XmlRootAttribute(ElementName = "POSEL")]
    public class BankProduct
    {
        [XmlElementAttribute(ElementName = "OZNAKA_POSLA")]
        public string Tag { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_POSLA")]
        public string Type { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_POSLA_OPIS_KRATKI")]
        public string TypeDescriptionShort { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_POSLA_OPIS")]
        public string TypeDescription { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA")]
        public string MemberCode { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA_OPIS")]
        public string MemberDescription { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_SKLENITVE_POSLA")]
        public DateTime ProductConclusionDate { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_VNOSA")]
        public DateTime InsertDate { get; set; }
        [XmlElementAttribute(ElementName = "VALUTA")]
        public string Currency { get; set; }
        [XmlElementAttribute(ElementName = "VALUTA_OZN")]
        public string CurrencyTag { get; set; }
        /// <summary>
        /// Reads ZNESEK, the same element that Event maps to Amount.
        /// </summary>
        [XmlElementAttribute(ElementName = "ZNESEK")]
        public string InstallmentAmount { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_OBROKA")]
        public string InstallmentType { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_OBROKA_OZN")]
        public string InstallmentTypeTag { get; set; }
        [XmlElementAttribute(ElementName = "ODPLACILNA_DOBA")]
        public string RepaymentPeriod { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_ZAPADLOSTI")]
        public DateTime? MaturityDate { get; set; }
        [XmlElementAttribute(ElementName = "ST_DOGODKOV_VSI")]
        public int AllEventsCount { get; set; }
        [XmlElementAttribute(ElementName = "ST_DOGODKOV_NEGATIVNI")]
        public int NegEventsCount { get; set; }
        [XmlElementAttribute(ElementName = "UKINITEV_DATUM")]
        public DateTime? AbortDate { get; set; }
        [XmlElementAttribute(ElementName = "POSEL_PREKLICAN")]
        public int IsStorno { get; set; }
        [XmlElementAttribute(ElementName = "POSEL_AKTIVEN")]
        public int IsActive { get; set; }
        [XmlElementAttribute(ElementName = "POSEL_OPIS")]
        public string ProductDescription { get; set; }
        [XmlElementAttribute(ElementName = "Dogodki")]
        public ProductEvents Events { get; set; }

        /// <summary>
        /// A count of 1 or more gives "z dogodki"; 0 or less gives "brez dogodkov".
        /// </summary>
        public string EventsDiction => AllEventsCount >= 1 ? "z dogodki" : "brez dogodkov";
        /// <summary>
        /// IsStorno takes precedence: IsStorno 1 gives "storniran" whatever IsActive holds.
        /// Otherwise IsActive 1 gives "aktiven", and any other value, such as 0 or 2, gives
        /// "neaktiven".
        /// </summary>
        public string StatusDiction => IsStorno == 1 ? "storniran" : IsActive == 1 ? "aktiven" : "neaktiven";
        /// <summary>
        /// Has no XML attribute, so XmlSerializer maps it to an element of the same name; when the
        /// reply lacks that element it stays 0 after parsing.
        /// </summary>
        public int SequenceId { get; set; }
    }

    [XmlRootAttribute(ElementName = "POIZVEDBA_KOMITENTA")]
    public class BankProducts
    {
        [XmlElementAttribute(ElementName = "POSEL")]
        public List<BankProduct> Products { get; set; }
    }

    [XmlRootAttribute(ElementName = "Body")]
    public class BankProductsResponseBody
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA_KOMITENTA")]
        public BankProducts Data { get; set; }
    }

    [XmlRootAttribute(ElementName = "Header")]
    public class BankProductsResponseHeader
    {
        [XmlElementAttribute(ElementName = "ResponseType")]
        public string ResponseType { get; set; }
        [XmlElementAttribute(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }
        [XmlElementAttribute(ElementName = "ID_POIZVEDBA")]
        public string RequestId { get; set; }
    }

    /// <summary>
    /// Shares the element names Response, Header and Body with RequestListResponse, so only the
    /// type handed to XmlSerializer decides which model a document is read into.
    /// </summary>
    [XmlRootAttribute(ElementName = "Response")]
    public class BankProductsResponse
    {
        [XmlElementAttribute(ElementName = "Header")]
        public BankProductsResponseHeader Header { get; set; }
        [XmlElementAttribute(ElementName = "Body")]
        public BankProductsResponseBody Body { get; set; }
    }

    /// <summary>
    /// Uses the same "root" element name as ComplaintDataNew. Each BANKA child gives a Bank whose
    /// Tag comes from SIFRA and whose Description comes from OPIS.
    /// </summary>
    [XmlRootAttribute(ElementName = "root")]
    public class CustomerBanks
    {
        [XmlElementAttribute(ElementName = "BANKA")]
        public List<Bank> Banks { get; set; }
    }

    [XmlRootAttribute(ElementName = "BANKA")]
    public class Bank
    {
        [XmlElementAttribute(ElementName = "SIFRA")]
        public string Tag { get; set; }
        [XmlElementAttribute(ElementName = "OPIS")]
        public string Description { get; set; }
    }
}
