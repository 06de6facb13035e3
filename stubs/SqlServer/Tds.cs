// Replacement of the point-of-sale's SQL Server (stand-in for Microsoft SQL Server 2019 as KDS_Android reaches it through
// System.Data.SqlClient): the TDS 7.4 protocol as far as SqlClient uses it. PRELOGIN (answered ENCRYPT_NOT_SUP, so no TLS),
// LOGIN7, SQL batches, RPC calls of stored procedures, result sets, errors, attention and reset-connection.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    /// <summary>Kind of a result column, as SQL Server would type it.</summary>
    public enum Rodzaj { Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Float, DateTime, NVarChar, NVarCharMax }

    public struct TypKolumny
    {
        public Rodzaj Rodzaj; public byte Precyzja; public byte Skala;
        public TypKolumny(Rodzaj r, byte p = 0, byte s = 0) { Rodzaj = r; Precyzja = p; Skala = s; }
    }

    /// <summary>One result set: column names, types and rows (values already of the column's .NET type or DBNull).</summary>
    public sealed class Wynik
    {
        public string[] Nazwy; public TypKolumny[] Typy; public List<object[]> Wiersze = new List<object[]>();
    }

    /// <summary>An error raised as a TDS ERROR token (number and text as SQL Server gives them).</summary>
    public sealed class BladSql : Exception
    {
        public int Numer; public byte Klasa;
        public BladSql(int numer, string tekst, byte klasa = 16) : base(tekst) { Numer = numer; Klasa = klasa; }
    }

    /// <summary>Builds the bytes of a TDS token stream (little-endian unless said otherwise).</summary>
    public sealed class Zapis
    {
        static readonly byte[] Sortowanie = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        readonly MemoryStream m = new MemoryStream();
        public int Dlugosc => (int)m.Length;
        public byte[] Bajty() => m.ToArray();
        public void B(int b) => m.WriteByte((byte)b);
        public void Bajty(byte[] b) => m.Write(b, 0, b.Length);
        public void U16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); m.Write(s); }
        public void I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); m.Write(s); }
        public void I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); m.Write(s); }
        public void Tekst(string s) => Bajty(Encoding.Unicode.GetBytes(s));
        public void BVarChar(string s) { B(s.Length); Tekst(s); }
        public void UsVarChar(string s) { U16(s.Length); Tekst(s); }

        public void Done(int token, int status, int polecenie, long wiersze)
        {
            B(token); U16(status); U16(polecenie); I64(wiersze);
        }

        public void Blad(int numer, byte klasa, string tekst, string procedura = "")
        {
            var t = new Zapis();
            // Server name is always KDS and the line number always 1, whereas SQL Server reports
            // its instance name and the line of the batch that failed.
            t.I32(numer); t.B(1); t.B(klasa); t.UsVarChar(tekst); t.BVarChar("KDS"); t.BVarChar(procedura); t.I32(1);
            B(0xAA); U16(t.Dlugosc); Bajty(t.Bajty());
        }

        public void ZmianaSrodowiska(int typ, string nowa, string stara)
        {
            var t = new Zapis();
            t.B(typ); t.BVarChar(nowa); t.BVarChar(stara);
            B(0xE3); U16(t.Dlugosc); Bajty(t.Bajty());
        }

        public void ZmianaSrodowiskaBinarna(int typ, byte[] nowa)
        {
            B(0xE3); U16(3 + nowa.Length); B(typ); B(nowa.Length); Bajty(nowa); B(0);
        }

        public void SortowanieDomyslne() => ZmianaSrodowiskaBinarna(7, Sortowanie);

        public void LoginAck(byte glowna, byte pomocnicza, int kompilacja)
        {
            var t = new Zapis();
            t.B(1); t.B(0x74); t.B(0x00); t.B(0x00); t.B(0x04); // interface SQL_TSQL, TDS 7.4 (bytes high first)
            t.BVarChar("Microsoft SQL Server"); t.B(glowna); t.B(pomocnicza); t.B(kompilacja >> 8); t.B(kompilacja);
            B(0xAD); U16(t.Dlugosc); Bajty(t.Bajty());
        }

        public void StatusPowrotu(int wartosc) { B(0x79); I32(wartosc); }

        /// <summary>COLMETADATA, ROW* and DONE of one result set.</summary>
        public void ZestawWynikow(Wynik w, bool wiecej)
        {
            B(0x81); U16(w.Nazwy.Length);
            for (int i = 0; i < w.Nazwy.Length; i++)
            {
                // Every column is declared nullable, whereas SQL Server clears this flag for NOT
                // NULL columns.
                I32(0); U16(0x0001); // user type, flags: nullable
                TypKolumny t = w.Typy[i];
                switch (t.Rodzaj)
                {
                    case Rodzaj.Bit: B(0x68); B(1); break;
                    case Rodzaj.TinyInt: B(0x26); B(1); break;
                    case Rodzaj.SmallInt: B(0x26); B(2); break;
                    case Rodzaj.Int: B(0x26); B(4); break;
                    case Rodzaj.BigInt: B(0x26); B(8); break;
                    // Decimals always take the 17-byte length here; SQL Server sizes DECIMALN at
                    // 5, 9, 13 or 17 bytes by precision.
                    case Rodzaj.Decimal: B(0x6A); B(17); B(t.Precyzja); B(t.Skala); break;
                    case Rodzaj.Float: B(0x6D); B(8); break;
                    case Rodzaj.DateTime: B(0x6F); B(8); break;
                    // Every NVarChar column reports a maximum of 8000 bytes, not the declared
                    // length SQL Server would give.
                    case Rodzaj.NVarChar: B(0xE7); U16(8000); Bajty(Sortowanie); break;
                    case Rodzaj.NVarCharMax: B(0xE7); U16(0xFFFF); Bajty(Sortowanie); break;
                }
                BVarChar(w.Nazwy[i]);
            }
            foreach (object[] r in w.Wiersze)
            {
                B(0xD1);
                for (int i = 0; i < r.Length; i++) Wartosc(w.Typy[i], r[i]);
            }
            Done(0xFD, 0x10 | (wiecej ? 0x01 : 0), 0xC1, w.Wiersze.Count);
        }

        void Wartosc(TypKolumny t, object v)
        {
            bool pusta = v == null || v is DBNull;
            switch (t.Rodzaj)
            {
                case Rodzaj.Bit: if (pusta) B(0); else { B(1); B((bool)v ? 1 : 0); } break;
                case Rodzaj.TinyInt: if (pusta) B(0); else { B(1); B((byte)v); } break;
                case Rodzaj.SmallInt: if (pusta) B(0); else { B(2); U16((short)v); } break;
                case Rodzaj.Int: if (pusta) B(0); else { B(4); I32((int)v); } break;
                case Rodzaj.BigInt: if (pusta) B(0); else { B(8); I64((long)v); } break;
                case Rodzaj.Float: if (pusta) B(0); else { B(8); I64(BitConverter.DoubleToInt64Bits((double)v)); } break;
                case Rodzaj.Decimal:
                    if (pusta) { B(0); break; }
                    decimal d = Math.Round((decimal)v, t.Skala, MidpointRounding.AwayFromZero);
                    int[] bity = decimal.GetBits(d);
                    int skala = (bity[3] >> 16) & 0xFF;
                    BigInteger mantysa = new BigInteger((uint)bity[0]) | (new BigInteger((uint)bity[1]) << 32) | (new BigInteger((uint)bity[2]) << 64);
                    mantysa *= BigInteger.Pow(10, t.Skala - skala);
                    byte[] mb = new byte[16];
                    mantysa.TryWriteBytes(mb, out _, isUnsigned: true);
                    B(17); B(d < 0 ? 0 : 1); Bajty(mb);
                    break;
                case Rodzaj.DateTime:
                    if (pusta) { B(0); break; }
                    DateTime dt = (DateTime)v;
                    TimeSpan odPoczatku = dt - new DateTime(1900, 1, 1);
                    B(8); I32((int)Math.Floor(odPoczatku.TotalDays));
                    I32((int)Math.Round(dt.TimeOfDay.Ticks / (TimeSpan.TicksPerMillisecond * 10 / 3.0)));
                    break;
                case Rodzaj.NVarChar:
                    if (pusta) { U16(0xFFFF); break; }
                    byte[] sb = Encoding.Unicode.GetBytes((string)v);
                    U16(sb.Length); Bajty(sb);
                    break;
                case Rodzaj.NVarCharMax:
                    if (pusta) { I64(-1); break; }
                    byte[] pb = Encoding.Unicode.GetBytes((string)v);
                    I64(pb.Length);
                    if (pb.Length > 0) { I32(pb.Length); Bajty(pb); }
                    I32(0);
                    break;
            }
        }
    }

    /// <summary>Reads a TDS request: the ALL_HEADERS, the text of a batch, the name and parameters of an RPC call.</summary>
    public sealed class Odczyt
    {
        readonly byte[] d; int p;
        public Odczyt(byte[] dane) { d = dane; }
        public bool Koniec => p >= d.Length;
        public byte B() => d[p++];
        public int U16() { int v = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p)); p += 2; return v; }
        public int I32() { int v = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p)); p += 4; return v; }
        public long I64() { long v = BinaryPrimitives.ReadInt64LittleEndian(d.AsSpan(p)); p += 8; return v; }
        public byte[] Bajty(int n) { byte[] b = d.AsSpan(p, n).ToArray(); p += n; return b; }
        public string Tekst(int znaki) => Encoding.Unicode.GetString(Bajty(znaki * 2));
        public byte[] BajtyOd(int przesuniecie, int n) => d.AsSpan(przesuniecie, n).ToArray();
        public string TekstOd(int przesuniecie, int znaki) => Encoding.Unicode.GetString(d, przesuniecie, znaki * 2);
        public string Reszta() => Encoding.Unicode.GetString(Bajty(d.Length - p));
        /// <summary>
        /// ALL_HEADERS, including the transaction descriptor, are skipped unread, so a request is
        /// not bound to the client's transaction as SQL Server would bind it.
        /// </summary>
        public void PominNaglowki() { if (d.Length >= 4) { int n = BinaryPrimitives.ReadInt32LittleEndian(d); if (n >= 4 && n <= d.Length) p = n; } }

        /// <summary>One RPC parameter: TYPE_INFO then value, for the types SqlClient sends for the app's parameters.</summary>
        public KeyValuePair<string, object> Parametr()
        {
            string nazwa = Tekst(B());
            // Status flags are ignored, so a parameter marked for output is treated like any
            // input.
            B(); // status flags
            byte typ = B();
            object v;
            switch (typ)
            {
                case 0x26: // INTN
                    { B(); int n = B(); v = n == 0 ? DBNull.Value : n == 1 ? (object)(long)B() : n == 2 ? (short)U16() : n == 4 ? I32() : (object)I64(); break; }
                case 0x68: // BITN
                    { B(); int n = B(); v = n == 0 ? DBNull.Value : (object)(B() != 0); break; }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                    {
                        B(); B(); byte skala = B(); int n = B();
                        if (n == 0) { v = DBNull.Value; break; }
                        bool dodatnia = B() == 1;
                        BigInteger m = new BigInteger(Bajty(n - 1), isUnsigned: true);
                        decimal wartosc = (decimal)m;
                        for (int i = 0; i < skala; i++) wartosc /= 10;
                        v = dodatnia ? wartosc : -wartosc;
                        break;
                    }
                case 0x6D: // FLTN
                    { B(); int n = B(); v = n == 0 ? DBNull.Value : n == 4 ? (double)BitConverter.Int32BitsToSingle(I32()) : (object)BitConverter.Int64BitsToDouble(I64()); break; }
                case 0x6F: // DATETIMN
                    {
                        B(); int n = B();
                        if (n == 0) v = DBNull.Value;
                        else if (n == 4) { int dni = U16(); int minuty = U16(); v = new DateTime(1900, 1, 1).AddDays(dni).AddMinutes(minuty); }
                        else { int dni = I32(); uint tyk = (uint)I32(); v = new DateTime(1900, 1, 1).AddDays(dni).AddTicks((long)Math.Round(tyk * (TimeSpan.TicksPerMillisecond * 10 / 3.0))); }
                        break;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                    {
                        int maks = U16(); Bajty(5);
                        // The five collation bytes are skipped, and VARCHAR and CHAR are always
                        // decoded as Latin1, whereas SQL Server uses the code page of the
                        // collation sent.
                        Encoding kod = typ == 0xE7 || typ == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                        if (maks == 0xFFFF)
                        {
                            long calosc = I64();
                            if (calosc == -1) { v = DBNull.Value; break; }
                            var bufor = new MemoryStream();
                            for (int n = I32(); n != 0; n = I32()) bufor.Write(Bajty(n));
                            v = kod.GetString(bufor.ToArray());
                        }
                        else { int n = U16(); v = n == 0xFFFF ? DBNull.Value : (object)kod.GetString(Bajty(n)); }
                        break;
                    }
                default:
                    throw new BladSql(8016, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Parameter " + nazwa + ": data type 0x" + typ.ToString("X2") + " is not supported by this server.");
            }
            return new KeyValuePair<string, object>(nazwa, v);
        }
    }

    /// <summary>Packets of one connection: reads whole messages, writes a token stream split into packets.</summary>
    public sealed class Pakiety
    {
        readonly Stream s;
        public int Rozmiar = 4096;
        public int Spid;
        public Pakiety(Stream strumien, int spid) { s = strumien; Spid = spid; }

        /// <summary>Reads one message; returns null when the client has gone. status = status byte of its first packet.</summary>
        public byte[] Czytaj(out int typ, out int status)
        {
            typ = 0; status = 0;
            var dane = new MemoryStream();
            byte[] naglowek = new byte[8];
            bool pierwszy = true;
            while (true)
            {
                if (!CzytajDokladnie(naglowek, 8)) return null;
                int dlugosc = BinaryPrimitives.ReadUInt16BigEndian(naglowek.AsSpan(2));
                if (pierwszy) { typ = naglowek[0]; status = naglowek[1]; pierwszy = false; }
                byte[] tresc = new byte[Math.Max(0, dlugosc - 8)];
                if (!CzytajDokladnie(tresc, tresc.Length)) return null;
                dane.Write(tresc);
                if ((naglowek[1] & 0x01) != 0) return dane.ToArray();
            }
        }

        bool CzytajDokladnie(byte[] b, int n)
        {
            int p = 0;
            while (p < n) { int k = s.Read(b, p, n - p); if (k <= 0) return false; p += k; }
            return true;
        }

        public void Wyslij(int typ, byte[] dane)
        {
            int p = 0, nr = 1, porcja = Rozmiar - 8;
            do
            {
                int n = Math.Min(porcja, dane.Length - p);
                byte[] pakiet = new byte[n + 8];
                pakiet[0] = (byte)typ; pakiet[1] = (byte)(p + n >= dane.Length ? 1 : 0);
                BinaryPrimitives.WriteUInt16BigEndian(pakiet.AsSpan(2), (ushort)(n + 8));
                BinaryPrimitives.WriteUInt16BigEndian(pakiet.AsSpan(4), (ushort)Spid);
                pakiet[6] = (byte)nr++;
                Array.Copy(dane, p, pakiet, 8, n);
                s.Write(pakiet, 0, pakiet.Length);
                p += n;
            } while (p < dane.Length);
            s.Flush();
        }
    }
}
