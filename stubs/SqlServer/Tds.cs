// The TDS side of the SQL Server stand-in: packets, the TLS handshake inside PRELOGIN packets,
// the login, and the tokens of results, errors and DONE.
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SqlServer;

public class TdsSession
{
    private const byte TabularResult = 0x04;
    internal static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    private readonly TcpClient _client;
    private readonly Database _db;
    private readonly X509Certificate2 _certificate;
    private Stream _stream;

    public TdsSession(TcpClient client, Database db, X509Certificate2 certificate)
    {
        _client = client;
        _db = db;
        _certificate = certificate;
        _stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            using (_client)
            {
                var prelogin = ReadMessage(out _);
                var encrypt = PreloginOption(prelogin, 1) is { Length: 1 } e && e[0] != 2;
                SendPreloginReply(encrypt);
                if (encrypt)
                {
                    var wrapper = new PreloginTlsStream(_stream);
                    var ssl = new SslStream(wrapper);
                    ssl.AuthenticateAsServer(_certificate);
                    wrapper.Handshake = false;
                    _stream = ssl;
                }
                while (true)
                {
                    var payload = ReadMessage(out var type);
                    var reply = new TokenWriter();
                    switch (type)
                    {
                        case 0x10: Login(payload, reply); break;
                        case 0x01: Batch(payload, reply); break;
                        case 0x03: Rpc(payload, reply); break;
                        case 0x06: reply.Done(0xFD, 0x0020, 0); break;
                        default: reply.Error(new SqlError(0, $"Unsupported TDS message type 0x{type:X2}.")); reply.Done(0xFD, 0x0002, 0); break;
                    }
                    Send(TabularResult, reply.ToArray());
                }
            }
        }
        catch (Exception ex) when (ex is IOException or ObjectDisposedException)
        {
            // The client closed the connection (EndOfStreamException is an IOException).
        }
    }

    /// <summary>
    /// Unlike SQL Server, which checks the login and answers a failed one with error 18456, this
    /// stub accepts any user name and password.
    /// </summary>
    private void Login(byte[] payload, TokenWriter reply)
    {
        // The database name's offset and length in characters stand at bytes 68 and 70 of LOGIN7.
        var database = Encoding.Unicode.GetString(payload, BitConverter.ToUInt16(payload, 68), BitConverter.ToUInt16(payload, 70) * 2);
        reply.EnvChange(1, Encoding.Unicode.GetBytes(database), Encoding.Unicode.GetBytes("master"), true);
        reply.EnvChange(7, Collation, Array.Empty<byte>(), false);
        // The packet size is always reported as 4096 here, whatever the client asked for in
        // LOGIN7; SQL Server grants the size the client requests.
        reply.EnvChange(4, Encoding.Unicode.GetBytes("4096"), Encoding.Unicode.GetBytes("4096"), true);
        var name = Encoding.Unicode.GetBytes("SQL Server stand-in");
        reply.Byte(0xAD);
        reply.UInt16(1 + 4 + 1 + name.Length + 4);
        reply.Byte(1);
        reply.Bytes(0x74, 0x00, 0x00, 0x04);
        reply.Byte(name.Length / 2);
        reply.Bytes(name);
        reply.Bytes(16, 0, 0, 0);
        reply.Done(0xFD, 0, 0);
    }

    private void Batch(byte[] payload, TokenWriter reply)
    {
        var headers = BitConverter.ToInt32(payload, 0);
        var sql = Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        Execute(sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), reply, 0xFD);
        reply.Done(0xFD, 0, 0);
    }

    private void Rpc(byte[] payload, TokenWriter reply)
    {
        var reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
        reader.ReadBytes(reader.ReadInt32() - 4);
        var nameLength = reader.ReadUInt16();
        var procedure = nameLength == 0xFFFF ? (reader.ReadUInt16() == 10 ? "sp_executesql" : "?") : new string(reader.ReadChars(nameLength));
        reader.ReadUInt16();
        var values = new List<KeyValuePair<string, object>>();
        while (reader.BaseStream.Position < payload.Length)
        {
            var name = new string(reader.ReadChars(reader.ReadByte())).TrimStart('@');
            reader.ReadByte();
            values.Add(new KeyValuePair<string, object>(name, ReadValue(reader)));
        }
        var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        string sql;
        if (procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            // The statement, its declarations, then the named values.
            sql = Convert.ToString(values[0].Value);
            foreach (var value in values.Skip(2))
                parameters[value.Key] = value.Value;
        }
        else if (_db.Procedures.TryGetValue(procedure, out var stored))
        {
            for (var i = 0; i < values.Count; i++)
                parameters[values[i].Key.Length > 0 ? values[i].Key : stored.Parameters[i]] = values[i].Value;
            sql = stored.Body;
        }
        else
        {
            reply.Error(new SqlError(2812, $"Could not find stored procedure '{procedure}'."));
            reply.Done(0xFE, 0x0002, 0);
            return;
        }
        if (Execute(sql, parameters, reply, 0xFF))
        {
            reply.Byte(0x79);
            reply.Int32(0);
        }
        reply.Done(0xFE, 0, 0);
    }

    // Runs the statements, writing a result set for each SELECT; an error ends the batch.
    private bool Execute(string sql, Dictionary<string, object> parameters, TokenWriter reply, byte doneToken)
    {
        try
        {
            foreach (var result in _db.Execute(sql, parameters))
            {
                if (result.Columns != null)
                {
                    reply.Columns(result.Columns);
                    foreach (var row in result.Rows)
                        reply.Row(result.Columns, row);
                }
                reply.Done(doneToken, 0x0011, result.Count);
            }
            return true;
        }
        catch (SqlError error)
        {
            reply.Error(error);
            reply.Done(doneToken, 0x0003, 0);
            return false;
        }
    }

    private static object ReadValue(BinaryReader reader)
    {
        var type = reader.ReadByte();
        switch (type)
        {
            case 0x26:
            case 0x68:
                reader.ReadByte();
                var size = reader.ReadByte();
                return size switch { 0 => null, 1 => reader.ReadByte(), 2 => reader.ReadInt16(), 4 => reader.ReadInt32(), _ => reader.ReadInt64() };
            case 0xE7:
            case 0xEF:
            case 0xA7:
            case 0xAF:
                var maxLength = reader.ReadUInt16();
                reader.ReadBytes(5);
                var encoding = type is 0xE7 or 0xEF ? Encoding.Unicode : Encoding.Latin1;
                if (maxLength != 0xFFFF)
                {
                    var length = reader.ReadUInt16();
                    return length == 0xFFFF ? null : encoding.GetString(reader.ReadBytes(length));
                }
                // A (max) value comes in chunks after its total length, ending with an empty chunk.
                if (reader.ReadUInt64() == ulong.MaxValue)
                    return null;
                var text = new MemoryStream();
                for (var chunk = reader.ReadInt32(); chunk > 0; chunk = reader.ReadInt32())
                    text.Write(reader.ReadBytes(chunk));
                return encoding.GetString(text.ToArray());
            default:
                // Parameter types other than INTN and the character types end the connection here,
                // while SQL Server accepts every RPC parameter type.
                throw new IOException($"Unsupported parameter type 0x{type:X2}.");
        }
    }

    // The reply tells the client's version, and that encryption is on where the client can do it.
    private void SendPreloginReply(bool encrypt)
    {
        var data = new List<byte[]> { new byte[] { 16, 0, 0, 0, 0, 0 }, new[] { (byte)(encrypt ? 1 : 2) }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
        var reply = new TokenWriter();
        var offset = data.Count * 5 + 1;
        for (var option = 0; option < data.Count; option++)
        {
            reply.Bytes((byte)option, (byte)(offset >> 8), (byte)offset, 0, (byte)data[option].Length);
            offset += data[option].Length;
        }
        reply.Byte(0xFF);
        data.ForEach(reply.Bytes);
        Send(TabularResult, reply.ToArray());
    }

    private static byte[] PreloginOption(byte[] payload, byte option)
    {
        for (var i = 0; payload[i] != 0xFF; i += 5)
            if (payload[i] == option)
                return payload.AsSpan((payload[i + 1] << 8) | payload[i + 2], (payload[i + 3] << 8) | payload[i + 4]).ToArray();
        return null;
    }

    // A message is one or more packets, the last with the end-of-message bit.
    private byte[] ReadMessage(out byte type)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        do
        {
            _stream.ReadExactly(header);
            type = header[0];
            var body = new byte[((header[2] << 8) | header[3]) - 8];
            _stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    private void Send(byte type, byte[] payload)
    {
        const int size = 4096 - 8;
        byte packet = 1;
        for (var offset = 0; offset == 0 || offset < payload.Length; offset += size)
        {
            var length = Math.Min(size, payload.Length - offset);
            var last = offset + length >= payload.Length;
            _stream.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 });
            _stream.Write(payload, offset, length);
        }
        _stream.Flush();
    }
}

// During the handshake TLS records travel inside PRELOGIN packets; after it, TLS runs bare.
public class PreloginTlsStream : Stream
{
    private readonly Stream _inner;
    private int _left;

    public PreloginTlsStream(Stream inner)
    {
        _inner = inner;
    }

    public bool Handshake { get; set; } = true;

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (!Handshake)
            return _inner.Read(buffer, offset, count);
        if (_left == 0)
        {
            var header = new byte[8];
            _inner.ReadExactly(header);
            _left = ((header[2] << 8) | header[3]) - 8;
        }
        var read = _inner.Read(buffer, offset, Math.Min(count, _left));
        _left -= read;
        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (Handshake)
            _inner.Write(new byte[] { 0x12, 0x01, (byte)((count + 8) >> 8), (byte)(count + 8), 0, 0, 0, 0 });
        _inner.Write(buffer, offset, count);
    }

    public override void Flush() => _inner.Flush();
    public override bool CanRead => true;
    public override bool CanSeek => false;
    public override bool CanWrite => true;
    public override long Length => throw new NotSupportedException();
    public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
}

public class TokenWriter
{
    private readonly MemoryStream _buffer = new MemoryStream();

    public void Byte(int value) => _buffer.WriteByte((byte)value);
    public void Bytes(params byte[] values) => _buffer.Write(values);
    public void UInt16(int value) => Bytes(BitConverter.GetBytes((ushort)value));
    public void Int32(int value) => Bytes(BitConverter.GetBytes(value));
    public byte[] ToArray() => _buffer.ToArray();

    public void EnvChange(int type, byte[] newValue, byte[] oldValue, bool unicode)
    {
        var divisor = unicode ? 2 : 1;
        Byte(0xE3);
        UInt16(3 + newValue.Length + oldValue.Length);
        Byte(type);
        Byte(newValue.Length / divisor);
        Bytes(newValue);
        Byte(oldValue.Length / divisor);
        Bytes(oldValue);
    }

    public void Done(byte token, int status, long count)
    {
        Byte(token);
        UInt16(status);
        UInt16(0);
        Bytes(BitConverter.GetBytes(count));
    }

    public void Error(SqlError error)
    {
        var message = Encoding.Unicode.GetBytes(error.Message);
        Byte(0xAA);
        UInt16(4 + 1 + 1 + 2 + message.Length + 1 + 1 + 4);
        Int32(error.Number);
        Bytes(1, 16);
        UInt16(message.Length / 2);
        Bytes(message);
        Bytes(0, 0);
        Int32(1);
    }

    // Int columns go as nullable INTN, the others as NVARCHAR.
    public void Columns(IList<Column> columns)
    {
        Byte(0x81);
        UInt16(columns.Count);
        foreach (var column in columns)
        {
            Int32(0);
            UInt16(0x0001);
            if (column.IsInt)
                Bytes(0x26, 4);
            else
            {
                // Text columns are always described as NVARCHAR(4000), whatever type the column
                // was declared with, unlike SQL Server.
                Byte(0xE7);
                UInt16(8000);
                Bytes(TdsSession.Collation);
            }
            var name = Encoding.Unicode.GetBytes(column.Name);
            Byte(name.Length / 2);
            Bytes(name);
        }
    }

    public void Row(IList<Column> columns, object[] row)
    {
        Byte(0xD1);
        for (var i = 0; i < columns.Count; i++)
        {
            if (columns[i].IsInt)
            {
                if (row[i] == null)
                    Byte(0);
                else
                {
                    Byte(4);
                    Int32(Convert.ToInt32(row[i]));
                }
            }
            else if (row[i] == null)
                UInt16(0xFFFF);
            else
            {
                var text = Encoding.Unicode.GetBytes(Convert.ToString(row[i], System.Globalization.CultureInfo.InvariantCulture));
                UInt16(text.Length);
                Bytes(text);
            }
        }
    }
}
