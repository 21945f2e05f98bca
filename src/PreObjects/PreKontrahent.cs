namespace PreObjects
{
    /// <summary>
    /// A customer, the buyer of a sales document.
    /// </summary>
    public class PreKontrahent
    {
        /// <summary>
        /// The customer's symbol.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// The customer's name.
        /// </summary>
        public string Nazwa { get; set; }

        /// <summary>
        /// The town.
        /// </summary>
        public string Miejscowosc { get; set; }

        /// <summary>
        /// The postal code.
        /// </summary>
        public string KodPocztowy { get; set; }

        /// <summary>
        /// The street.
        /// </summary>
        public string Ulica { get; set; }

        /// <summary>
        /// The tax identification number (NIP).
        /// </summary>
        public string NIP { get; set; }
    }
}
