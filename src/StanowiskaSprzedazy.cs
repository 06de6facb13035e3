/*
 * Holds the ID and name of a sales station and fills them from a DataRow. A null row, missing
 * columns or database nulls leave 0 and an empty string.
 */
namespace KDS_Android
{
    using System;
    using System.Data;

    public class StanowiskaSprzedazy
    {
        public int SSP_ID { get; set; }
        public string SSP_Nazwa { get; set; }

        internal void FromDataRow(DataRow r)
        {
            // Resetting first means a reused object does not keep values from an earlier row when
            // the new row lacks a column. A non-numeric SSP_ID still throws a conversion exception
            // to the caller.
            SSP_ID = 0;
            SSP_Nazwa = string.Empty;

            if (r == null)
            {
                return;
            }

            // Check if "SSP_ID" column exists and initialize SSP_ID
            if (r.Table.Columns.Contains("SSP_ID") && r["SSP_ID"] != DBNull.Value)
            {
                SSP_ID = Convert.ToInt32(r["SSP_ID"]);
            }

            // Check if "SSP_Nazwa" column exists and initialize SSP_Nazwa
            if (r.Table.Columns.Contains("SSP_Nazwa") && r["SSP_Nazwa"] != DBNull.Value)
            {
                SSP_Nazwa = r["SSP_Nazwa"].ToString();
            }
        }
    }
}
