/*
 * Log entry holding text, time and type. ToString renders it as one formatted line.
 */
using System;

namespace KDS_Android
{
    public class LOG
    {
		public string Kontent
		{
			get;
			set;
		}

		public DateTime Czas
		{
			get;
			set;
		}

		public EnumTypLog Typ {
			get;
			set;
		}
		public LOG()
		{
			this.Czas = DateTime.Now;
		}

		public LOG(string kontent, DateTime czas, EnumTypLog typ)
		{
			this.Kontent = kontent;
			this.Czas = czas;
			// Any time before year 2024 is replaced by the current time. For example,
			// default(DateTime) has year 1, so it becomes DateTime.Now.
			if(czas.Year<2024)
			{
				this.Czas = DateTime.Now;
			}
			this.Typ = typ;
		}

		public override string ToString()
		{
			// The trailing newline lets concatenated entries each occupy their own line.
			return $"Typ: {Typ}, Czas: {Czas:dd-MM-yyyy HH:mm:ss}, Kontent: {Kontent}" + Environment.NewLine;
		}
	}
}
