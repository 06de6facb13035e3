/*
 * Holds one component linked to an order line and loads it from a DataRow. NazwaSkladnika renders
 * it as a single display line, with a "+" or "-" mark for added or removed components and,
 * depending on a shared setting, its content amount. Clone gives an independent object with the
 * same six property values.
 */
namespace KDS_Android
{
    using System;
    using System.Data;

    public class Skladnik
    {
        /// <summary>
        /// Wartość DSL_ID zgodna z kluczem, do którego należy skladnik
        /// </summary>
        public long DSL_DSLIDPowiazana { get; set; }

        /// <summary>
        /// Nazwa artykułu będącego składnikiem
        /// </summary>
        public string ART_Nazwa { get; set; }

        /// <summary>
        /// zawiera ilość Jednostek Miary Smaku
        /// </summary>
        public decimal DSL_Ilosc { get; set; }

        /// <summary>
        /// JMS jednostka miary smaki wskazana przez ART_ID
        /// </summary>
        public string JMS { get; set; }

        /// <summary>
        /// liczba jednostek miary zawartości
        /// </summary>
        public decimal DSL_Zawartosc { get; set; }

        /// <summary>
        /// Wskazuje rodzaj składnika
        /// </summary>
        public EnumRodzajSkladnika  DSL_DLTID { get; set; }

        /// <summary>
        /// Returns false when a column is missing or a value fails to convert, and properties
        /// assigned before the failure keep their values. Null numeric columns become 0, and null
        /// string columns become null through the as cast.
        /// </summary>
        public bool FromDataRow(DataRow row)
        {
            try
            {
                this.DSL_DSLIDPowiazana = row["DSL_DSLIDPowiazana"] is DBNull ? 0 : Convert.ToInt64(row["DSL_DSLIDPowiazana"]);
                this.ART_Nazwa = row["ART_Nazwa"] as string;
                this.DSL_Ilosc = row["DSL_Ilosc"] is DBNull ? 0 : Convert.ToDecimal(row["DSL_Ilosc"]);
                this.JMS = row["JMS"] as string;
                this.DSL_Zawartosc = row["DSL_Zawartosc"] is DBNull ? 0 : Convert.ToDecimal(row["DSL_Zawartosc"]);
                // A null or unrecognised DSL_DLTID falls to default and leaves the property
                // unchanged. A fresh object then keeps the enum's default value, and a reused one
                // keeps its previous kind.
                switch((row["DSL_DLTID"] is DBNull) ? (int)EnumRodzajSkladnika.Niezdefiniowany : Convert.ToInt32(row["DSL_DLTID"]) )
                {
                    case (int)EnumRodzajSkladnika.Glowny:
                        this.DSL_DLTID = EnumRodzajSkladnika.Glowny;
                        break;
                    case (int)EnumRodzajSkladnika.Standardowy:
                        this.DSL_DLTID = EnumRodzajSkladnika.Standardowy;
                        break;
                    case (int)EnumRodzajSkladnika.Dodany:
                        this.DSL_DLTID = EnumRodzajSkladnika.Dodany;
                        break;
                    case (int)EnumRodzajSkladnika.Odjety:
                        this.DSL_DLTID = EnumRodzajSkladnika.Odjety;
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only added and removed components get a visible mark; main, standard and unknown kinds
        /// give an empty prefix.
        /// </summary>
        public String RodzajSkladnikaNazwa()
        {
            switch (this.DSL_DLTID)
            {
                case EnumRodzajSkladnika.Glowny:
                    return string.Empty;
                case EnumRodzajSkladnika.Standardowy:
                    return string.Empty;
                case EnumRodzajSkladnika.Dodany:
                    return "+";
                case EnumRodzajSkladnika.Odjety:
                    return "-";
                default:
                    return string.Empty;
            }
        }

        public string NazwaSkladnika()
        {
            // The parts are always joined with single spaces, so an empty prefix still leaves a
            // leading space. The content amount is appended only while
            // Biezace.CzyPokazywacZawartoscSkladnika is set.
            string Nazwa = RodzajSkladnikaNazwa() + " " + 
                this.ART_Nazwa + " " + 
                Wyswietlanie.IloscWPostaciString(this.DSL_Ilosc, true) + " " +
                this.JMS;
            if( Biezace.CzyPokazywacZawartoscSkladnika)
            {
                Nazwa += " " + Wyswietlanie.IloscWPostaciString(this.DSL_Zawartosc, true);
            }
            return Nazwa;
        }

        public Skladnik Clone()
        {
            // Copies every property into a new object, so later assignments to either object's
            // properties do not affect the other.
            return new Skladnik
            {
                DSL_DSLIDPowiazana = this.DSL_DSLIDPowiazana,
                ART_Nazwa = this.ART_Nazwa,
                DSL_Ilosc = this.DSL_Ilosc,
                JMS = this.JMS,
                DSL_Zawartosc = this.DSL_Zawartosc,
                DSL_DLTID = this.DSL_DLTID
            };
        }
    }
}
