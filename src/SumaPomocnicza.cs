/*
 * Carries one summed dish entry: its name, a formatted count, its serving order, the ingredients
 * as text and the line IDs it covers. ToString writes the entry as JSON-like text, and FromString
 * reads that text back with regular expressions. The two methods therefore depend on the same
 * field names and quoting.
 */
namespace KDS_Android
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public class SumaPomocnicza
    {
        /// <summary>
        /// The count is stored as text already formatted by Wyswietlanie, so FromString has to
        /// parse that text back into a decimal.
        /// </summary>
        public SumaPomocnicza(decimal p_liczbaObiektow, string p_nazwaObiektu, int Kolejnosc, string p_Skladniki, List<long> dsls)
        {
            DSLIDS = dsls;
            LiczbaObiektow = Wyswietlanie.IloscWPostaciString(p_liczbaObiektow, true);
            NazwaObiektu = p_nazwaObiektu;
            KolejnoscPodawania = Kolejnosc;
            Skladniki = p_Skladniki;
        }
        public string NazwaObiektu { get; set; }
        public string LiczbaObiektow { get; set; }
        public int KolejnoscPodawania { get; set; }
        public string Skladniki { get; set; }
        public List<long> DSLIDS { get; set; }

        /// <summary>
        /// Values are written without escaping. A name "Zupa", order 2 and DSLIDS 5 and 7 produce
        /// text containing "NazwaObiektu": "Zupa", "KolejnoscPodawania": 2 and "DSLIDS": [5, 7].
        /// DSLIDS must not be null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("{ ");
            sb.AppendFormat("\"NazwaObiektu\": \"{0}\", ", NazwaObiektu);
            sb.AppendFormat("\"LiczbaObiektow\": \"{0}\", ", LiczbaObiektow);
            sb.AppendFormat("\"KolejnoscPodawania\": {0}, ", KolejnoscPodawania);
            sb.AppendFormat("\"Skladniki\": \"{0}\", ", Skladniki);
            sb.Append("\"DSLIDS\": [");

            for (int i = 0; i < DSLIDS.Count; i++)
            {
                sb.Append(DSLIDS[i]);
                if (i < DSLIDS.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append("]");
            sb.Append(" }");

            return sb.ToString();
        }

        public static SumaPomocnicza FromString(string jsonString)
        {
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                throw new ArgumentException("Input string is null or empty.");
            }

            // Each string pattern stops at the next double quote, so a value that contains one is
            // cut short. KolejnoscPodawania matches digits only, so a negative number makes the
            // match fail and raises FormatException.
            Match nazwaObiektuMatch = Regex.Match(jsonString, @"""NazwaObiektu"":\s*""([^""]*)""");
            Match LiczbaObiektowMatch = Regex.Match(jsonString, @"""LiczbaObiektow"":\s*""([^""]*)""");
            Match kolejnoscPodawaniaMatch = Regex.Match(jsonString, @"""KolejnoscPodawania"":\s*(\d+)");
            Match skladnikiMatch = Regex.Match(jsonString, @"""Skladniki"":\s*""([^""]*)""");
            Match dslidsMatch = Regex.Match(jsonString, @"""DSLIDS"":\s*\[(.*?)\]");

            if (!nazwaObiektuMatch.Success || !LiczbaObiektowMatch.Success || !kolejnoscPodawaniaMatch.Success || !skladnikiMatch.Success || !dslidsMatch.Success)
            {
                throw new FormatException("Input string is not in the expected format.");
            }

            string nazwaObiektu = nazwaObiektuMatch.Groups[1].Value;
            string LiczbaObiektow = LiczbaObiektowMatch.Groups[1].Value;

            int kolejnoscPodawania = int.Parse(kolejnoscPodawaniaMatch.Groups[1].Value);
            string skladniki = skladnikiMatch.Groups[1].Value;
            string dslidsString = dslidsMatch.Groups[1].Value;
            List<long> dslids = new List<long>();

            // Empty brackets give an empty list, and entries that do not parse as long are skipped
            // without an error.
            if (!string.IsNullOrWhiteSpace(dslidsString))
            {
                string[] dslidsArray = dslidsString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string dslid in dslidsArray)
                {
                    if (long.TryParse(dslid.Trim(), out long parsedDSLID))
                    {
                        dslids.Add(parsedDSLID);
                    }
                }
            }
            // decimal.TryParse uses the current culture, and count text that does not parse
            // becomes 0 instead of failing.
            if (!decimal.TryParse(LiczbaObiektow, out decimal parsedLiczbaObiektow))
            {
                parsedLiczbaObiektow = 0;
            }

            return new SumaPomocnicza(parsedLiczbaObiektow, nazwaObiektu,
                         kolejnoscPodawania,
                         skladniki, dslids);
        }
    }
};
