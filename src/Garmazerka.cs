/*
 * Plain mutable record of eight values, each property backed by its own private field. It can be
 * filled one property at a time after the parameterless constructor, or all at once through the
 * full constructor.
 */
namespace KDS_Android
{
    public class Garmazerka
    {
		// Klasa przechowuje informację na temat wyborów modyfikatorów przy zamówieniu garmażerki

		private short m_SXA_SSGID;

		public short SXA_SSGID
		{
			get { return m_SXA_SSGID; }
			set { m_SXA_SSGID = value; }
		}

		private int m_SXA_ARTID;

		public int SXA_ARTID
		{
			get { return m_SXA_ARTID; }
			set { m_SXA_ARTID = value; }
		}

		/// <summary>
		/// Decimal rather than integer, so fractional quantities are kept exactly.
		/// </summary>
		private decimal m_SXA_Ilosc;

		public decimal SXA_Ilosc
		{
			get { return m_SXA_Ilosc; }
			set { m_SXA_Ilosc = value; }
		}

		private bool m_SXA_CzyWybrany;

		public bool SXA_CzyWybrany
		{
			get { return m_SXA_CzyWybrany; }
			set { m_SXA_CzyWybrany = value; }
		}

		/// <summary>
		/// Starts as string.Empty, so an object from the parameterless constructor reads an empty
		/// name rather than null. The full constructor can still assign null.
		/// </summary>
		private string m_ART_Nazwa = string.Empty;

		public string ART_Nazwa
		{
			get { return m_ART_Nazwa; }
			set { m_ART_Nazwa = value; }
		}

		private int m_ART_Nr;

		public int ART_Nr
		{
			get { return m_ART_Nr; }
			set { m_ART_Nr = value; }
		}

		private int m_KAR_Nr;

		public int KAR_Nr
		{
			get { return m_KAR_Nr; }
			set { m_KAR_Nr = value; }
		}

		private string m_KAT_Nazwa = string.Empty;

		public string KAT_Nazwa
		{
			get { return m_KAT_Nazwa; }
			set { m_KAT_Nazwa = value; }
		}

		public Garmazerka()
		{ }

		/// <summary>
		/// Each argument is assigned through its property, in the same order as the fields are
		/// declared.
		/// </summary>
		public Garmazerka(short sXA_SSGID, int sXA_ARTID, decimal sXA_Ilosc, bool sXA_CzyWybrany, string aRT_Nazwa, int aRT_Nr, int kAR_Nr, string kAT_Nazwa)
		{
			SXA_SSGID = sXA_SSGID;
			SXA_ARTID = sXA_ARTID;
			SXA_Ilosc = sXA_Ilosc;
			SXA_CzyWybrany = sXA_CzyWybrany;
			ART_Nazwa = aRT_Nazwa;
			ART_Nr = aRT_Nr;
			KAR_Nr = kAR_Nr;
			KAT_Nazwa = kAT_Nazwa;
		}
	}
}
