/*
 * One history entry: the operation kind, a long line identifier, and a previous decimal and byte
 * value. All four are supplied by the constructor and stay publicly settable.
 */
using System;

namespace KDS_Android
{
    public class HistoriaWykonanaOperacja
    {
        public EnumRodzajOperacjiHistorycznej Rodzaj { get; set; }
        public long DSLID { get; set; }
		public decimal StaraWaga { get; set; }
		public Byte StareDLSID { get; set; }

		public HistoriaWykonanaOperacja(EnumRodzajOperacjiHistorycznej rodzaj, long dslid, decimal staraWaga, Byte stareDLSID)
		{
			this.Rodzaj = rodzaj;
			DSLID = dslid;
			StaraWaga = staraWaga;
			StareDLSID = stareDLSID;
		}
    }
}
