namespace KDS_Android.PomocniczeKlasy
{
    /// <summary>
    /// Klasa pomocnicza informacji o danym widocznoczym obiekcie "Rachunek"
    /// </summary>
    public class InfoOrachunku
    {
        /// <summary>
        /// Publiczne pole z przekazanym obiektem viewHoldera
        /// </summary>
        public ViewHolders.ViewHolderRachunekGlowny ObiektViewHolder { get; set; }
        /// <summary>
        /// Publiczne pole z danymi na temat rachunku
        /// </summary>
        public Rachunek Rachunek { get; set; }
    }
}
