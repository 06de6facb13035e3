/*
 * Describes one time-window exception for an STA_ID. The window runs from a start day to an end
 * day of the week, numbered 1 for Monday to 7 for Sunday, with start and end times stored as
 * "HH:mm" strings. ToString and FromString turn it into, and back from, a seven-field
 * comma-separated line. CreateSpans has to parse the two times before CzyStosujemyWyjatek tests
 * whether a given moment falls inside the window. Windows that wrap past Sunday are handled too.
 */
using System;

namespace KDS_Android
{
    // Wyjatki
    public class Wyjatek
    {
        /// <summary>
        /// Set only by CreateSpans. Until it runs both stay zero, and CzyStosujemyWyjatek then
        /// treats them as midnight.
        /// </summary>
        private TimeSpan SpanStart;
        private TimeSpan SpanEnd;

        private int p_ID;
        private int sta_id;
        private string nazwa_PSZ = string.Empty;
        private string godzina_Od = string.Empty;
        private string godzina_Do = string.Empty;
        private Int16 dzien_Od; //Poniedzialek = 1
        private Int16 dzien_Do;// Niedziela = 7

        public Wyjatek()
        {
        }
        /// <summary>
        /// Leaves ID at zero and does not parse the times, so CreateSpans must still be called.
        /// </summary>
        public Wyjatek(int STA_ID, string nazwa_PSZ, string godzina_Od, string godzina_Do, Int16 dzien_Od, Int16 dzien_Do)
        {
            this.STA_ID = STA_ID;
            this.nazwa_PSZ = nazwa_PSZ;
            this.godzina_Od = godzina_Od;
            this.godzina_Do = godzina_Do;
            this.dzien_Od = dzien_Od;
            this.dzien_Do = dzien_Do;
        }

        public int ID
        {
            get { return p_ID; }
            set { p_ID = value; }
        }

        public int STA_ID
        {
            get { return sta_id; }
            set { sta_id = value; }
        }
        public string Nazwa_PSZ
        {
            get
            {
                return nazwa_PSZ;
            }
            set
            {
                nazwa_PSZ = value;
            }
        }
        public string Godzina_Od
        {
            get
            {
                return godzina_Od;
            }
            set
            {
                godzina_Od = value;
            }
        }
        public string Godzina_Do
        {
            get
            {
                return godzina_Do;
            }
            set
            {
                godzina_Do = value;
            }
        }
        public Int16 Dzien_Od
        {
            get
            {
                return dzien_Od;
            }
            set
            {
                dzien_Od = value;
            }
        }
        public Int16 Dzien_Do
        {
            get
            {
                return dzien_Do;
            }
            set
            {
                dzien_Do = value;
            }
        }
        /// <summary>
        /// The field order must match FromString. A comma inside Nazwa_PSZ produces more than seven
        /// columns, and FromString then returns false.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6}", ID, STA_ID, Nazwa_PSZ, Godzina_Od, Godzina_Do, Dzien_Od, Dzien_Do);
        }
        /// <summary>
        /// Writes straight into the fields, so a false result can leave the earlier columns already
        /// overwritten. Example: "5,2,Bar,08:00,16:00,1,5" gives ID 5, STA_ID 2, Monday to Friday,
        /// 08:00 to 16:00.
        /// </summary>
        public bool FromString(string data)
        {
            if (string.IsNullOrEmpty(data))
                return false;
            string[] cols = data.Split(',');
            if (cols == null || cols.Length != 7)
                return false;
            if (!int.TryParse(cols[0], out p_ID))
                return false;
            if (!int.TryParse(cols[1], out sta_id))
                return false;
            Nazwa_PSZ = cols[2];
            Godzina_Od = cols[3];
            Godzina_Do = cols[4];
            if (!Int16.TryParse(cols[5], out dzien_Od))
                return false;
            if (!Int16.TryParse(cols[6], out dzien_Do))
                return false;
            return true;
        }
        /// <summary>
        /// Od poniedziałku = 1 do niedzieli = 7
        /// </summary>
        /// <param name="CurrentTime"></param>
        /// <returns></returns>
        public bool CzyStosujemyWyjatek(DateTime CurrentTime)
        {
            // DayOfWeek numbers Sunday as 0. Mapping it to 7 matches the stored numbering of
            // Monday 1 through Sunday 7.
            Int16 dzisieraj = (Int16)(CurrentTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)CurrentTime.DayOfWeek);
            // This is a wrap-around window. For example, dzien_Od 5 and dzien_Do 1 cover Friday
            // through Monday, and the next test rejects days 2 to 4.
            if (dzien_Od > dzien_Do)
            {
                if(dzien_Do < dzisieraj && dzisieraj < dzien_Od)
                {
                    //	Odwrócony: Początek (_dzien_Od) jest później w tygodniu niż koniec (_dzien_Do), np. od piątku do poniedziałku.
                    // Sprawdzamy czy dzisiejszy dzień jest w tym zakresie; jeśli nie, wyjątek nie ma zastosowania.
                    return false;
                }
                // On the last day the window ends at SpanEnd, and on the first day it starts at
                // SpanStart. With Friday 18:00 to Monday 06:00, Monday 07:00 and Friday 17:00
                // fail, while any Saturday time passes.
                if(dzien_Do == dzisieraj && CurrentTime.TimeOfDay > SpanEnd)
                {
                    return false;
                }
                if (dzien_Od == dzisieraj && CurrentTime.TimeOfDay < SpanStart)
                {
                    return false;
                }
            }
            else
            {
                // Equal days also land here. With both days set to 3, the exception applies only
                // on Wednesday, from SpanStart to SpanEnd.
                if(dzien_Od > dzisieraj || dzisieraj > dzien_Do)
                {
                    //	Standardowy: Początek (_dzien_Od) jest wcześniej w tygodniu niż koniec (_dzien_Do), np. od poniedziałku do piątku.
                    //	Sprawdzamy czy dzisiejszy dzień jest w tym zakresie.
                    return false;
                }
                if (dzien_Od == dzisieraj && CurrentTime.TimeOfDay < SpanStart)
                {
                    return false;
                }
                if (dzien_Do == dzisieraj && CurrentTime.TimeOfDay > SpanEnd)
                {
                    return false;
                }
            }
            // Both ends are inclusive, so a time exactly at SpanStart or SpanEnd still applies.
            return true;
        }
        /// <summary>
        /// "08:30" becomes 8 h 30 min, and seconds are always 0. The method returns false when a
        /// string is null, lacks a colon or has a part that is not a number. A failed start time
        /// returns before SpanEnd is touched.
        /// </summary>
        public bool CreateSpans()
        {
            try
            {
                string[] godz_od = Godzina_Od.Split(':');
                SpanStart = new TimeSpan(Int32.Parse(godz_od[0]), Int32.Parse(godz_od[1]), 0);
            }
            catch (Exception ex)
            {
                return false;
            }
            try
            {
                string[] godz_do = Godzina_Do.Split(':');
                SpanEnd = new TimeSpan(Int32.Parse(godz_do[0]), Int32.Parse(godz_do[1]), 0);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
    }
}
