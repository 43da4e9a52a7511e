// Stand-in for Microsoft SQL Server: the TDS 7.4 side of one client connection (PRELOGIN without
// encryption, LOGIN7, SQL batches, RPC sp_executesql, transaction-manager requests).
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsSession
{
    private const int PacketSize = 4096;
    private static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    private readonly Server _server;
    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private TSqlEngine _engine;
    private long _transaction;

    public TdsSession(Server server, TcpClient client)
    {
        _server = server;
        _client = client;
        _stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, body) = Receive();
                if (type < 0) break;
                var w = new Writer();
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: Login(body, w); break;
                    case 0x01: Batch(Encoding.Unicode.GetString(body, HeadersLength(body), body.Length - HeadersLength(body)), null, w); break;
                    case 0x03: Rpc(body, w); break;
                    case 0x0E: Transaction(body, w); break;
                    case 0x06: w.Done(0xFD, 0x20, 0); break;
                    default: continue;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        finally
        {
            _engine?.Connection.Dispose();
            _client.Dispose();
        }
    }

    private (int, byte[]) Receive()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        int type;
        while (true)
        {
            if (!ReadExactly(header)) return (-1, null);
            type = header[0];
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!ReadExactly(body)) return (-1, null);
            message.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        return (type, message.ToArray());
    }

    private bool ReadExactly(byte[] buffer)
    {
        try { _stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    private void Send(byte[] message)
    {
        byte id = 1;
        for (int offset = 0; offset < message.Length || offset == 0; offset += PacketSize - 8)
        {
            int length = Math.Min(PacketSize - 8, message.Length - offset);
            var packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(offset + length >= message.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = id++;
            Array.Copy(message, offset, packet, 8, length);
            _stream.Write(packet);
            if (message.Length == 0) break;
        }
    }

    private static int HeadersLength(byte[] body) => body.Length >= 4 ? (int)BinaryPrimitives.ReadUInt32LittleEndian(body) : 0;

    private static void PreLogin(Writer w)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator.
        byte[][] values = [[16, 0, 0x10, 0x00, 0, 0], [0x02], [0x00], [], [0x00]];
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.Byte((byte)i);
            w.UInt16BE((ushort)offset);
            w.UInt16BE((ushort)values[i].Length);
            offset += values[i].Length;
        }
        w.Byte(0xFF);
        foreach (var v in values) w.Bytes(v);
    }

    private void Login(byte[] body, Writer w)
    {
        // Only the database name is read from LOGIN7. User name and password are ignored, so any
        // credentials open an existing database, whereas SQL Server authenticates the login.
        int ibDatabase = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(68));
        int cchDatabase = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(70));
        var database = cchDatabase == 0 ? "master" : Encoding.Unicode.GetString(body, ibDatabase, cchDatabase * 2);
        if (!_server.Exists(database))
        {
            w.Error(4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            w.Error(18456, 14, "Login failed for user.");
            w.Done(0xFD, 0x02, 0);
            return;
        }
        _engine = new TSqlEngine(_server, database);
        w.EnvChange(1, database, "master");
        w.EnvChangeBytes(7, Collation, []);
        // The packet size is fixed at 4096 whatever size the client asks for in LOGIN7.
        w.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
        var name = "Microsoft SQL Server";
        w.Byte(0xAD);
        w.UInt16((ushort)(1 + 4 + 1 + name.Length * 2 + 4));
        w.Byte(1);
        w.Bytes([0x74, 0x00, 0x00, 0x04]);
        w.BVarChar(name);
        w.Bytes([16, 0, 0x10, 0x00]);
        w.Done(0xFD, 0, 0);
    }

    private void Transaction(byte[] body, Writer w)
    {
        // Only begin (5), commit (7) and rollback (8) act on the SQLite connection, and begin's
        // isolation level is not read. Other requests get a plain DONE and change nothing.
        int request = BinaryPrimitives.ReadUInt16LittleEndian(body.AsSpan(HeadersLength(body)));
        var descriptor = new byte[8];
        if (request == 5)
        {
            Execute("BEGIN");
            BinaryPrimitives.WriteInt64LittleEndian(descriptor, ++_transaction);
            w.EnvChangeBytes(8, descriptor, []);
        }
        else if (request is 7 or 8)
        {
            Execute(request == 7 ? "COMMIT" : "ROLLBACK");
            BinaryPrimitives.WriteInt64LittleEndian(descriptor, _transaction);
            w.EnvChangeBytes(request == 7 ? (byte)9 : (byte)10, [], descriptor);
        }
        w.Done(0xFD, 0, 0);
    }

    private void Execute(string sql)
    {
        using var cmd = _engine.Connection.CreateCommand();
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }

    private void Rpc(byte[] body, Writer w)
    {
        var r = new Reader(body, HeadersLength(body));
        int nameLength = r.UInt16();
        // The procedure name or id is read and dropped, so every RPC runs as sp_executesql would.
        // The first parameter is the SQL text, the second (the declarations) is skipped at 708,
        // and the rest are bound by name.
        if (nameLength == 0xFFFF) r.UInt16();
        else r.Unicode(nameLength);
        r.UInt16();
        var values = new List<(string Name, object Value)>();
        while (r.Position < body.Length)
        {
            var name = r.Unicode(r.Byte());
            r.Byte();
            values.Add((name, r.Value()));
        }
        var parameters = values.Skip(2).ToDictionary(v => v.Name, v => v.Value);
        Batch((string)values[0].Value, parameters, w);
    }

    private void Batch(string sql, Dictionary<string, object> parameters, Writer w)
    {
        bool rpc = parameters != null;
        List<StatementResult> results;
        try { results = _engine.Execute(sql, parameters ?? []); }
        catch (Exception e) { results = [new StatementResult { Error = e.Message }]; }
        for (int i = 0; i < results.Count; i++)
        {
            var result = results[i];
            bool last = i == results.Count - 1 && !rpc;
            ushort more = (ushort)(last ? 0 : 0x01);
            if (result.Error != null)
            {
                // Every failure is reported as error 50000 with severity 16, not with the number
                // SQL Server would give, and its message is SQLite's.
                w.Error(50000, 16, result.Error);
                w.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)(more | 0x02), 0);
                continue;
            }
            if (result.Columns != null) w.ResultSet(result);
            w.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)(more | (result.Count >= 0 ? 0x10 : 0)), Math.Max(result.Count, 0));
        }
        if (rpc)
        {
            // The return status is always 0, and no output parameter values are sent back.
            w.Byte(0x79);
            w.Int32(0);
            w.Done(0xFE, 0, 0);
        }
        else if (results.Count == 0) w.Done(0xFD, 0, 0);
    }

    /// <summary>Reads RPC parameter values by their TYPE_INFO.</summary>
    private sealed class Reader(byte[] data, int position)
    {
        public int Position = position;
        private ReadOnlySpan<byte> Take(int n) { var s = data.AsSpan(Position, n); Position += n; return s; }
        public byte Byte() => data[Position++];
        public int UInt16() => BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
        public string Unicode(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

        private static long Integer(ReadOnlySpan<byte> s) => s.Length switch
        {
            1 => s[0],
            2 => BinaryPrimitives.ReadInt16LittleEndian(s),
            4 => BinaryPrimitives.ReadInt32LittleEndian(s),
            _ => BinaryPrimitives.ReadInt64LittleEndian(s),
        };

        private static long Unsigned(ReadOnlySpan<byte> s)
        {
            long v = 0;
            for (int i = s.Length - 1; i >= 0; i--) v = v << 8 | s[i];
            return v;
        }

        private byte[] Plp()
        {
            if (BinaryPrimitives.ReadUInt64LittleEndian(Take(8)) == ulong.MaxValue) return null;
            var buffer = new MemoryStream();
            for (int chunk; (chunk = (int)BinaryPrimitives.ReadUInt32LittleEndian(Take(4))) > 0;) buffer.Write(Take(chunk));
            return buffer.ToArray();
        }

        private byte[] Variable(bool collation)
        {
            int max = UInt16();
            if (collation) Take(5);
            if (max == 0xFFFF) return Plp();
            int length = UInt16();
            return length == 0xFFFF ? null : Take(length).ToArray();
        }

        private static DateTime Date(ReadOnlySpan<byte> s) => new DateTime(1, 1, 1).AddDays(Unsigned(s));

        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x30: return (long)Byte();
                case 0x32: return Byte() != 0;
                case 0x34: return Integer(Take(2));
                case 0x38: return Integer(Take(4));
                case 0x7F: return Integer(Take(8));
                case 0x3E: return BinaryPrimitives.ReadDoubleLittleEndian(Take(8));
                case 0x3B: return (double)BinaryPrimitives.ReadSingleLittleEndian(Take(4));
                case 0xE7: case 0xEF: { var b = Variable(true); return b == null ? null : Encoding.Unicode.GetString(b); }
                case 0xA7: case 0xAF: { var b = Variable(true); return b == null ? null : Encoding.Latin1.GetString(b); }
                case 0xA5: case 0xAD: return Variable(false);
                case 0x28: { int n = Byte(); return n == 0 ? null : Date(Take(3)); }
                case 0x2A: case 0x2B:
                {
                    int scale = Byte(), n = Byte();
                    if (n == 0) return null;
                    int timeLength = n - 3 - (type == 0x2B ? 2 : 0);
                    var time = Unsigned(Take(timeLength)) * (long)Math.Pow(10, 7 - scale);
                    var value = Date(Take(3)).AddTicks(time);
                    if (type == 0x2B) Take(2);
                    return value;
                }
            }
            Byte(); // maximum length
            int scaleDigits = 0;
            if (type is 0x6A or 0x6C) { Byte(); scaleDigits = Byte(); } // precision, scale
            int length = Byte();
            if (length == 0) return null;
            var s = Take(length);
            return type switch
            {
                0x26 => Integer(s),
                0x68 => s[0] != 0,
                0x6D => length == 4 ? BinaryPrimitives.ReadSingleLittleEndian(s) : BinaryPrimitives.ReadDoubleLittleEndian(s),
                0x6E => (length == 4 ? BinaryPrimitives.ReadInt32LittleEndian(s) : (long)BinaryPrimitives.ReadInt32LittleEndian(s) << 32 | BinaryPrimitives.ReadUInt32LittleEndian(s[4..])) / 10000m,
                0x6A or 0x6C => (s[0] == 1 ? 1 : -1) * (decimal)new System.Numerics.BigInteger(s[1..], isUnsigned: true) / (decimal)Math.Pow(10, scaleDigits),
                0x6F when length == 8 => new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadInt32LittleEndian(s)).AddMilliseconds(BinaryPrimitives.ReadUInt32LittleEndian(s[4..]) * 10 / 3.0),
                0x6F => new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadUInt16LittleEndian(s)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(s[2..])),
                0x24 => new Guid(s),
                _ => throw new NotSupportedException($"TDS type 0x{type:X2}"),
            };
        }
    }

    /// <summary>Writes TDS tokens.</summary>
    private sealed class Writer
    {
        private readonly MemoryStream _m = new();
        public byte[] ToArray() => _m.ToArray();
        public void Byte(byte b) => _m.WriteByte(b);
        public void Bytes(ReadOnlySpan<byte> b) => _m.Write(b);
        public void UInt16(ushort v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, v); Bytes(s); }
        public void UInt16BE(ushort v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16BigEndian(s, v); Bytes(s); }
        public void Int32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); Bytes(s); }
        public void Int64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); Bytes(s); }
        public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { UInt16((ushort)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Done(byte token, ushort status, long count)
        {
            Byte(token);
            UInt16(status);
            UInt16(0);
            Int64(count);
        }

        public void Error(int number, byte severity, string message)
        {
            message = message.Length > 2000 ? message[..2000] : message;
            var server = "standin";
            Byte(0xAA);
            // The server name is fixed to "standin", and the line number is always 1.
            UInt16((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            Int32(number);
            Byte(1);
            Byte(severity);
            USVarChar(message);
            BVarChar(server);
            BVarChar("");
            Int32(1);
        }

        public void EnvChange(byte type, string now, string before)
        {
            Byte(0xE3);
            UInt16((ushort)(1 + 1 + now.Length * 2 + 1 + before.Length * 2));
            Byte(type);
            BVarChar(now);
            BVarChar(before);
        }

        public void EnvChangeBytes(byte type, byte[] now, byte[] before)
        {
            Byte(0xE3);
            UInt16((ushort)(1 + 1 + now.Length + 1 + before.Length));
            Byte(type);
            Byte((byte)now.Length);
            Bytes(now);
            Byte((byte)before.Length);
            Bytes(before);
        }

        /// <summary>
        /// smallint and tinyint columns go out as 4-byte int. All date and time types go out as
        /// 8-byte datetime, and decimal and numeric as money with four decimals. Anything
        /// unmatched, such as uniqueidentifier, is sent as nvarchar.
        /// </summary>
        private static char Kind(string type) =>
            type.Contains("bigint") ? 'L' :
            type.Contains("int") ? 'I' :
            type.StartsWith("bit") ? 'B' :
            type.Contains("float") || type.Contains("real") || type.Contains("double") ? 'F' :
            type.Contains("money") || type.Contains("decimal") || type.Contains("numeric") ? 'M' :
            type.Contains("date") || type.Contains("time") ? 'D' :
            type.Contains("binary") || type.Contains("blob") || type.Contains("image") ? 'X' : 'S';

        public void ResultSet(StatementResult result)
        {
            var kinds = result.Columns.Select(c => Kind(c.Type)).ToArray();
            Byte(0x81);
            UInt16((ushort)kinds.Length);
            for (int c = 0; c < kinds.Length; c++)
            {
                Int32(0);
                UInt16(0x0001);
                switch (kinds[c])
                {
                    case 'L': Byte(0x26); Byte(8); break;
                    case 'I': Byte(0x26); Byte(4); break;
                    case 'B': Byte(0x68); Byte(1); break;
                    case 'F': Byte(0x6D); Byte(8); break;
                    case 'M': Byte(0x6E); Byte(8); break;
                    case 'D': Byte(0x6F); Byte(8); break;
                    case 'X': Byte(0xA5); UInt16(0xFFFF); break;
                    // Text columns are always declared as nvarchar(max) with the one fixed
                    // collation, whatever length and collation the column has.
                    default: Byte(0xE7); UInt16(0xFFFF); Bytes(Collation); break;
                }
                BVarChar(result.Columns[c].Name);
            }
            foreach (var row in result.Rows)
            {
                Byte(0xD1);
                for (int c = 0; c < kinds.Length; c++) Value(kinds[c], row[c]);
            }
        }

        private void Value(char kind, object v)
        {
            if (v is DBNull or null)
            {
                if (kind is 'S' or 'X') Int64(-1);
                else Byte(0);
                return;
            }
            switch (kind)
            {
                case 'L': Byte(8); Int64(Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
                case 'I': Byte(4); Int32(Convert.ToInt32(v, CultureInfo.InvariantCulture)); break;
                case 'B': Byte(1); Byte(Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0 ? (byte)1 : (byte)0); break;
                case 'F': Byte(8); Int64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, CultureInfo.InvariantCulture))); break;
                case 'M':
                    var money = (long)Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture) * 10000m);
                    Byte(8);
                    Int32((int)(money >> 32));
                    Int32((int)money);
                    break;
                case 'D':
                    var d = v is string s ? ParseDate(s) : DateTime.ParseExact(v.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                    var days = (d.Date - new DateTime(1900, 1, 1)).Days;
                    Byte(8);
                    Int32(days);
                    // The time is counted in 1/300-second ticks as datetime stores it. Fractions
                    // finer than about 3 ms are rounded away, unlike datetime2 in SQL Server.
                    Int32((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case 'X': Plp(v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString())); break;
                default: Plp(Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture))); break;
            }
        }

        private static DateTime ParseDate(string s) =>
            DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.Parse(s, CultureInfo.InvariantCulture);

        private void Plp(byte[] data)
        {
            Int64(data.Length);
            if (data.Length > 0) { Int32(data.Length); Bytes(data); }
            Int32(0);
        }
    }
}
