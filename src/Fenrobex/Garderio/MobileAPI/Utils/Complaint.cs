/*
 * Holds only auto-properties and no behaviour, so callers fill and read the values directly. Its
 * int properties, such as id_posel, tip_napake, drzava and postna_stevilka, default to 0 when not
 * set, and its string properties default to null.
 */
namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class Complaint
    {
        public string stevilka_zahtevka_prikaz { get; set; }
        public string stevilka_zahtevka { get; set; }
        public string ime { get; set; }
        public string priimek { get; set; }
        public string clanica { get; set; }
        public int id_posel { get; set; }
        public int tip_napake { get; set; }
        public int namen { get; set; }
        public string opis { get; set; }
        public string file_name { get; set; }
        public string file_data_b64 {  get; set; }
        public int drzava { get; set; }
        public string ulica { get; set; }
        public string ulica2 { get; set; }
        public string hisna_stevilka { get; set; }
        public int postna_stevilka { get; set; }
        public string kraj_poste { get; set; }
        public string telefon { get; set; }
        public string email { get; set; }
        public string obvestilo_posta_dn { get; set; }
        public string obvestilo_email_dn { get; set; }
        public string clanica_posel_xml { get; set; }

    }
}
