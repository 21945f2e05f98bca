using System;

namespace PreObjects
{
    /// <summary>
    /// A sales document exported to EPP: an FS invoice, or a KFS correction when BruttoRazem is negative.
    /// </summary>
    public class PreDokument
    {
        /// <summary>
        /// The document number.
        /// </summary>
        public string NumerDokumentu { get; set; }

        /// <summary>
        /// The number of the document a KFS corrects.
        /// </summary>
        public string NumerDokumentuKorygowanego { get; set; }

        /// <summary>
        /// The document date.
        /// </summary>
        public DateTime? Data { get; set; }

        /// <summary>
        /// The date of the document a KFS corrects.
        /// </summary>
        public DateTime? DataKorygowanego { get; set; }

        /// <summary>
        /// The date the delivery was completed.
        /// </summary>
        public DateTime? DataZakonczeniaDostawy { get; set; }

        /// <summary>
        /// The net total.
        /// </summary>
        public decimal NettoRazem { get; set; }

        /// <summary>
        /// The VAT total.
        /// </summary>
        public decimal VatRazem { get; set; }

        /// <summary>
        /// The gross total; a negative one makes the document a KFS.
        /// </summary>
        public decimal BruttoRazem { get; set; }

        /// <summary>
        /// The VAT rate in percent, such as 23.
        /// </summary>
        public int StawkaVAT { get; set; }

        /// <summary>
        /// The payment form; "Karta" (a card) in any letter case fills the payment identifier.
        /// </summary>
        public string PlatnoscForma { get; set; }

        /// <summary>
        /// The payment term in days after Data.
        /// </summary>
        public int PlatnoscTermin { get; set; }
    }
}
