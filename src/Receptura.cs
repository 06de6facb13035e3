/*
 * Holds one ingredient of a recipe and formats its fields for display through PobierzNazwe. The
 * portion count is not stored and is fetched through SQLDostep by REL_RENID on each request.
 */
namespace KDS_Android
{
    public class Receptura
    {
        public int ART_IDSkladnika { get; set; }
        public string ART_Nazwa { get; set; }
        public double REL_IloscJMZ { get; set; }
        public string JemNazwa { get; set; }
        public int REL_RENID { get; set; }

        /// <summary>
        /// REL_IloscJMZ is a double, and it is cast to decimal before formatting. A failed portion
        /// lookup shows "-", and enum values without a case give an empty string.
        /// </summary>
        public string PobierzNazwe(EnumPozycjeReceptura EPR)
        {
            switch (EPR)
            {
                case EnumPozycjeReceptura.ART_NazwaSkladnika:
                    return ART_Nazwa;
                case EnumPozycjeReceptura.ART_JMZ:
                    return JemNazwa;
                case EnumPozycjeReceptura.ART_Ilosc:
                    return Wyswietlanie.IloscWPostaciString((decimal)REL_IloscJMZ, true);
                case EnumPozycjeReceptura.ART_IloscPorcji:
                    try
                    {
                        return SQLDostep.PobierzIloscPorcjiPoRENID(REL_RENID);
                    }
                    catch (System.Exception)
                    {
                        return "-";
                    }
            }
            return string.Empty;
        }

        public Receptura() { }
        /// <summary>
        /// Sets only four properties, so REL_RENID stays 0.
        /// </summary>
        public Receptura(int testid, string testnazwa, double testilosc, string testJMZ)
        {
            ART_IDSkladnika = testid;
            ART_Nazwa = testnazwa;
            REL_IloscJMZ = testilosc;
            JemNazwa = testJMZ;
        }
    }
}
