namespace KDS_Android.PomocniczeKlasy
{
    /// <summary>
    /// Klasa pomocnicza informacji o danym widocznoczym obiekcie "Linijki rachunku"
    /// </summary>
    public class InfoOLinijce
    {
        /// <summary>
        /// The property adds no checks, so DaneLinijki stays null until assigned and can be
        /// replaced at any time.
        /// </summary>
        private Linijka _daneLinijki;

        /// <summary>
        /// Publiczne pole z danymi na temat linijki
        /// </summary>
        public Linijka DaneLinijki { get=> _daneLinijki; set => _daneLinijki = value; }

        /// <summary>
        /// Publiczne pole z przekazanym obiektem viewHoldera
        /// </summary>
        public ViewHolders.ViewHolderLinijkiRachunku ObiektViewHoldera { get; set; }
    }
}
