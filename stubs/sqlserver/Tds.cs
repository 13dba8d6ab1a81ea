// SQL Server stand-in for this project (own code, not SQL Server).
// The TDS 7.4 side: packets, PRELOGIN/LOGIN7, request dispatch, RPC parameter decoding, token writing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    // Column kinds of result sets and how they go over the wire.
    enum Kind { Int, Bit, Float, Decimal, Money, DateTime, Guid, NVarChar, VarBinary }

    class Column
    {
        public string Name;
        public Kind Kind;
        public int Size = 4;   // byte size of Int columns
        public byte Scale;     // Decimal columns
    }

    // Builds one response message (a sequence of tokens) in memory.
    class TdsOut
    {
        public MemoryStream Buf = new MemoryStream();
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        public void U8(int v) { Buf.WriteByte((byte)v); }
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) { Buf.Write(b, 0, b.Length); }
        public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        void WithLength(int token, Action<TdsOut> body)
        {
            var t = new TdsOut();
            body(t);
            U8(token);
            U16((int)t.Buf.Length);
            t.Buf.WriteTo(Buf);
        }

        public void Done(int token, int status, int curCmd, long count)
        {
            U8(token); U16(status); U16(curCmd); I64(count);
        }

        public void ReturnStatus(int value) { U8(0x79); I32(value); }

        public void Error(int number, string message, string proc)
        {
            WithLength(0xAA, t =>
            {
                // The state is always 1 and the class always 16, and the line number written below
                // is always 1. SQL Server reports the real severity, state and line of each error.
                t.I32(number); t.U8(1); t.U8(16);
                t.U16(message.Length); t.Bytes(Encoding.Unicode.GetBytes(message));
                t.BVarChar("STANDIN"); t.BVarChar(proc ?? ""); t.I32(1);
            });
        }

        public void EnvString(int type, string newValue, string oldValue)
        {
            WithLength(0xE3, t => { t.U8(type); t.BVarChar(newValue); t.BVarChar(oldValue); });
        }

        public void EnvBytes(int type, byte[] newValue, byte[] oldValue)
        {
            WithLength(0xE3, t => { t.U8(type); t.U8(newValue.Length); t.Bytes(newValue); t.U8(oldValue.Length); t.Bytes(oldValue); });
        }

        public void EnvCollation() { EnvBytes(7, Collation, new byte[0]); }

        public void LoginAck()
        {
            WithLength(0xAD, t =>
            {
                t.U8(1); t.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 11, 0, 0x08, 0x34 });
            });
        }

        public void ColMetadata(List<Column> cols)
        {
            U8(0x81); U16(cols.Count);
            foreach (Column c in cols)
            {
                I32(0); U16(0x0009); // user type; flags: nullable, updatable unknown
                switch (c.Kind)
                {
                    case Kind.Int: U8(0x26); U8(c.Size); break;
                    case Kind.Bit: U8(0x68); U8(1); break;
                    case Kind.Float: U8(0x6D); U8(8); break;
                    case Kind.Decimal: U8(0x6A); U8(17); U8(38); U8(c.Scale); break;
                    case Kind.Money: U8(0x6E); U8(8); break;
                    case Kind.DateTime: U8(0x6F); U8(8); break;
                    case Kind.Guid: U8(0x24); U8(16); break;
                    case Kind.NVarChar: U8(0xE7); U16(0xFFFF); Bytes(Collation); break;
                    case Kind.VarBinary: U8(0xA5); U16(0xFFFF); break;
                }
                BVarChar(c.Name);
            }
        }

        public void Row(List<Column> cols, object[] row)
        {
            U8(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i], row[i]);
        }

        void Value(Column c, object v)
        {
            bool plp = c.Kind == Kind.NVarChar || c.Kind == Kind.VarBinary;
            if (v == null) { if (plp) I64(-1); else U8(0); return; }
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            switch (c.Kind)
            {
                case Kind.Int:
                    long l = v is bool ? ((bool)v ? 1 : 0) : Convert.ToInt64(v, inv);
                    U8(c.Size);
                    for (int i = 0; i < c.Size; i++) U8((int)(l >> (8 * i)));
                    break;
                case Kind.Bit:
                    U8(1); U8(v is bool ? ((bool)v ? 1 : 0) : (Convert.ToInt64(v, inv) != 0 ? 1 : 0));
                    break;
                case Kind.Float:
                    U8(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v, inv)));
                    break;
                case Kind.Decimal:
                {
                    decimal d = Math.Round(Convert.ToDecimal(v, inv), c.Scale, MidpointRounding.AwayFromZero);
                    decimal scaled = Math.Abs(d);
                    for (int i = 0; i < c.Scale; i++) scaled *= 10;
                    int[] bits = decimal.GetBits(decimal.Truncate(scaled));
                    U8(17); U8(d < 0 ? 0 : 1); I32(bits[0]); I32(bits[1]); I32(bits[2]); I32(0);
                    break;
                }
                case Kind.Money:
                {
                    long m = (long)Math.Round(Convert.ToDecimal(v, inv) * 10000m);
                    U8(8); I32((int)(m >> 32)); I32((int)m);
                    break;
                }
                case Kind.DateTime:
                {
                    DateTime t = v is DateTime ? (DateTime)v : DateTime.Parse(Convert.ToString(v, inv), inv);
                    int days = (int)(t.Date - Base1900).TotalDays;
                    long ticks = (long)Math.Round(t.TimeOfDay.Ticks / 10000.0 * 0.3);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    U8(8); I32(days); I32((int)ticks);
                    break;
                }
                case Kind.Guid:
                    Guid g = v is Guid ? (Guid)v : v is byte[] ? new Guid((byte[])v) : new Guid(Convert.ToString(v, inv));
                    U8(16); Bytes(g.ToByteArray());
                    break;
                default:
                {
                    byte[] b;
                    if (c.Kind == Kind.VarBinary) b = v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv));
                    else if (v is DateTime) b = Encoding.Unicode.GetBytes(((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", inv));
                    else if (v is byte[]) b = Encoding.Unicode.GetBytes(Encoding.UTF8.GetString((byte[])v));
                    else b = Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
                    I64(b.Length);
                    if (b.Length > 0) { I32(b.Length); Bytes(b); }
                    I32(0);
                    break;
                }
            }
        }
    }

    // Reads the payload of a request message.
    class Rd
    {
        readonly byte[] b;
        public int P;
        public Rd(byte[] data, int pos) { b = data; P = pos; }
        public bool More { get { return P < b.Length; } }
        public byte Peek() { return b[P]; }
        public int U8() { return b[P++]; }
        public int U16() { int v = b[P] | (b[P + 1] << 8); P += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(b, P); P += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(b, P); P += 8; return v; }
        public byte[] Take(int n) { var r = new byte[n]; Buffer.BlockCopy(b, P, r, 0, n); P += n; return r; }
        public string Uni(int chars) { string s = Encoding.Unicode.GetString(b, P, chars * 2); P += chars * 2; return s; }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        // TYPE_INFO followed by the value, as SqlClient sends RPC parameters. NULL gives null.
        public object TypedValue()
        {
            int type = U8();
            int maxLen = 0, scale = 0;
            bool text = false, plp = false;
            switch (type)
            {
                case 0x1F: return null;
                case 0x30: return (byte)U8();
                case 0x32: return U8() != 0;
                case 0x34: return (short)U16();
                case 0x38: return I32();
                case 0x7F: return I64();
                case 0x3B: return (double)BitConverter.ToSingle(Take(4), 0);
                case 0x3E: return BitConverter.ToDouble(Take(8), 0);
                case 0x3A: return FixedValue(0x6F, 4);
                case 0x3D: return FixedValue(0x6F, 8);
                case 0x3C: return FixedValue(0x6E, 8);
                case 0x7A: return FixedValue(0x6E, 4);
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    U8(); break;
                case 0x6A: case 0x6C:
                    U8(); U8(); scale = U8(); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B:
                    scale = U8(); break;
                case 0xA5: case 0xAD:
                    maxLen = U16(); plp = maxLen == 0xFFFF; break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    maxLen = U16(); plp = maxLen == 0xFFFF; Take(5); text = true; break;
                case 0x22:
                    I32(); break;
                case 0x23: case 0x63:
                    I32(); Take(5); text = true; break;
                case 0xF1:
                    if (U8() != 0) throw new NotSupportedException("xml schema parameters");
                    plp = true; text = true; type = 0xE7; break;
                // Types with no case here fail the RPC call, including sql_variant and
                // table-valued parameters, which SQL Server accepts.
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
            byte[] data;
            if (plp)
            {
                long total = I64();
                if (total == -1) return null;
                var ms = new MemoryStream();
                for (int n = I32(); n != 0; n = I32()) ms.Write(Take(n), 0, n);
                data = ms.ToArray();
            }
            else if (type == 0x22 || type == 0x23 || type == 0x63)
            {
                int n = I32();
                if (n == -1) return null;
                data = Take(n);
            }
            else if (maxLen > 0)
            {
                int n = U16();
                if (n == 0xFFFF) return null;
                data = Take(n);
            }
            else
            {
                int n = U8();
                if (n == 0) return null;
                data = Take(n);
            }
            if (text)
                return type == 0xE7 || type == 0xEF || type == 0x63 ? Encoding.Unicode.GetString(data) : Latin1(data);
            if (type == 0xA5 || type == 0xAD || type == 0x22) return data;
            return Decode(type, data, scale);
        }

        object FixedValue(int nullableType, int len) { return Decode(nullableType, Take(len), 0); }

        static string Latin1(byte[] data)
        {
            try { return Encoding.GetEncoding(1252).GetString(data); }
            catch (Exception) { return Encoding.UTF8.GetString(data); }
        }

        static object Decode(int type, byte[] d, int scale)
        {
            switch (type)
            {
                case 0x26:
                    if (d.Length == 1) return d[0];
                    if (d.Length == 2) return BitConverter.ToInt16(d, 0);
                    if (d.Length == 4) return BitConverter.ToInt32(d, 0);
                    return BitConverter.ToInt64(d, 0);
                case 0x68: return d[0] != 0;
                case 0x6D: return d.Length == 4 ? BitConverter.ToSingle(d, 0) : BitConverter.ToDouble(d, 0);
                case 0x6E:
                    if (d.Length == 4) return BitConverter.ToInt32(d, 0) / 10000m;
                    return (((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4)) / 10000m;
                case 0x6F:
                    if (d.Length == 4) return Base1900.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                    return Base1900.AddDays(BitConverter.ToInt32(d, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, 4) * (10000000 / 300.0)));
                case 0x24: return new Guid(d);
                case 0x6A: case 0x6C:
                {
                    var mag = new int[3];
                    for (int i = 1; i < d.Length && i <= 12; i++) mag[(i - 1) / 4] |= d[i] << (8 * ((i - 1) % 4));
                    return new decimal(mag[0], mag[1], mag[2], d[0] == 0, (byte)scale);
                }
                case 0x28: return new DateTime(1, 1, 1).AddDays(Int24(d, 0));
                case 0x29: return new DateTime(1, 1, 1).Add(Time(d, d.Length, scale));
                case 0x2A: case 0x2B:
                {
                    int timeLen = type == 0x2A ? d.Length - 3 : d.Length - 5;
                    DateTime t = new DateTime(1, 1, 1).AddDays(Int24(d, timeLen)).Add(Time(d, timeLen, scale));
                    if (type == 0x2B) t = t.AddMinutes(BitConverter.ToInt16(d, timeLen + 3));
                    return t;
                }
            }
            throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }

        static int Int24(byte[] d, int p) { return d[p] | (d[p + 1] << 8) | (d[p + 2] << 16); }

        static TimeSpan Time(byte[] d, int len, int scale)
        {
            long units = 0;
            for (int i = 0; i < len; i++) units |= (long)d[i] << (8 * i);
            for (int i = scale; i < 7; i++) units *= 10;
            return new TimeSpan(units);
        }
    }

    // One client connection: reads request messages and answers them.
    class TdsConnection
    {
        readonly TcpClient client;
        readonly int spid;
        readonly string dbPath;
        NetworkStream net;
        int packetSize = 4096, negotiated;
        Engine engine;

        public TdsConnection(TcpClient client, int spid, string dbPath)
        {
            this.client = client; this.spid = spid; this.dbPath = dbPath;
        }

        public void Run()
        {
            try
            {
                net = client.GetStream();
                while (true)
                {
                    int type, status;
                    byte[] msg = ReadMessage(out type, out status);
                    if (msg == null) break;
                    var o = new TdsOut();
                    if (engine != null)
                    {
                        engine.Out = o;
                        if ((status & 0x18) != 0) engine.ResetConnection();
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(o); break;
                        case 0x10: Login(msg, o); break;
                        case 0x01: engine.Batch(Encoding.Unicode.GetString(msg, HeadersLength(msg), msg.Length - HeadersLength(msg))); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E:
                        {
                            var r = new Rd(msg, HeadersLength(msg));
                            engine.TransactionRequest(r.U16());
                            break;
                        }
                        case 0x06: o.Done(0xFD, 0x20, 0, 0); break;
                        default:
                            o.Error(50000, "Unsupported TDS message type " + type + ".", null);
                            o.Done(0xFD, 0x02, 0, 0);
                            break;
                    }
                    if (o.Buf.Length > 0) Send(o.Buf.ToArray());
                    if (negotiated > 0) { packetSize = negotiated; negotiated = 0; }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (Exception e) { Console.Error.WriteLine("connection " + spid + ": " + e); }
            finally
            {
                if (engine != null) engine.Dispose();
                client.Close();
            }
        }

        static int HeadersLength(byte[] msg) { return msg.Length >= 4 ? BitConverter.ToInt32(msg, 0) : 0; }

        byte[] ReadMessage(out int type, out int status)
        {
            var ms = new MemoryStream();
            var h = new byte[8];
            type = 0; status = -1;
            while (true)
            {
                if (!ReadExact(h, 8)) return null;
                type = h[0];
                if (status < 0) status = h[1];
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!ReadExact(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool ReadExact(byte[] b, int n)
        {
            for (int got = 0; got < n;)
            {
                int k = net.Read(b, got, n - got);
                if (k <= 0) return false;
                got += k;
            }
            return true;
        }

        void Send(byte[] data)
        {
            int chunk = packetSize - 8, id = 1;
            for (int pos = 0; pos < data.Length || pos == 0; pos += chunk)
            {
                int n = Math.Min(chunk, data.Length - pos);
                bool last = pos + n >= data.Length;
                var p = new byte[n + 8];
                p[0] = 4; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = (byte)(spid >> 8); p[5] = (byte)spid; p[6] = (byte)id++; p[7] = 0;
                Buffer.BlockCopy(data, pos, p, 8, n);
                net.Write(p, 0, p.Length);
                if (last) break;
            }
            net.Flush();
        }

        static void PreLogin(TdsOut o)
        {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            int[][] opts = { new[] { 0, 6 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 0 }, new[] { 4, 1 } };
            int offset = opts.Length * 5 + 1;
            foreach (int[] op in opts)
            {
                o.U8(op[0]); o.U8(offset >> 8); o.U8(offset); o.U8(0); o.U8(op[1]);
                offset += op[1];
            }
            o.U8(0xFF);
            o.Bytes(new byte[] { 11, 0, 0x08, 0x34, 0, 0 });
            // ENCRYPTION is answered as not supported, so no TLS handshake ever follows. A real
            // SQL Server can offer or require encryption at this point.
            o.U8(2); o.U8(0); o.U8(0);
        }

        /// <summary>
        /// Login never checks the user name, the password or the requested database, so every
        /// LOGIN7 succeeds. SQL Server authenticates the login and fails it when the database
        /// cannot be opened.
        /// </summary>
        void Login(byte[] msg, TdsOut o)
        {
            int requested = BitConverter.ToInt32(msg, 8);
            int dbOffset = BitConverter.ToUInt16(msg, 68), dbChars = BitConverter.ToUInt16(msg, 70);
            string database = dbChars > 0 ? Encoding.Unicode.GetString(msg, dbOffset, dbChars * 2) : "master";
            engine = new Engine(Engine.Open(dbPath, false)) { Out = o, OwnsConnection = true };
            o.EnvString(1, database, "master");
            o.EnvCollation();
            o.EnvString(2, "us_english", "");
            o.LoginAck();
            int size = requested >= 512 && requested <= 32767 ? requested : 4096;
            o.EnvString(4, size.ToString(), "4096");
            o.Done(0xFD, 0, 0, 0);
            negotiated = size;
        }

        void Rpc(byte[] msg)
        {
            var r = new Rd(msg, HeadersLength(msg));
            while (r.More)
            {
                int nameLen = r.U16(), procId = 0;
                string name = null;
                if (nameLen == 0xFFFF) procId = r.U16(); else name = r.Uni(nameLen);
                r.U16(); // option flags
                var pars = new List<KeyValuePair<string, object>>();
                string error = null;
                try
                {
                    while (r.More && r.Peek() != 0x80 && r.Peek() != 0xFF && r.Peek() != 0xFE)
                    {
                        string pn = r.Uni(r.U8());
                        r.U8(); // status flags
                        pars.Add(new KeyValuePair<string, object>(pn, r.TypedValue()));
                    }
                }
                catch (Exception e) { error = e.Message; }
                if (error != null)
                {
                    engine.Out.Error(50000, error, name);
                    engine.Out.Done(0xFE, 0x02, 0, 0);
                    return;
                }
                if (r.More) r.U8(); // batch separator
                engine.Rpc(procId, name, pars, r.More);
            }
        }
    }
}
