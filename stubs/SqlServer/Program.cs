// A stand-in for SQL Server, not SQL Server: it speaks just enough TDS 7.4 on 127.0.0.1:1433 for what
// ElraTor's DBAccess.GetData(storedProc, parameters) sends, and runs each stored procedure call as the
// PostgreSQL function of that name, with the parameters by name less the @.
// Setting: the first argument is the Npgsql connection string (where PostgreSQL is, and which database).
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

// Accepts TDS connections on the loopback port 1433 and answers each RPC call by running the
// PostgreSQL function named like the procedure, with the parameters passed by name.
var postgres = NpgsqlDataSource.Create(args[0]);
byte[] collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // SQL_Latin1_General_CP1_CI_AS
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            // Message types other than PRELOGIN, LOGIN7 and RPC, such as a SQL batch, get an empty
            // DONE and nothing is run, whereas SQL Server executes them.
            var (type, data) = ReadMessage(stream);
            var reply = new MemoryStream();
            if (type == 0x12) // PRELOGIN: VERSION, ENCRYPTION = NOT_SUP
                reply.Write([0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2]);
            else if (type == 0x10) // LOGIN7: the SQL collation, LOGINACK for TDS 7.4, DONE
            {
                // Any login is accepted without reading its user name or password, unlike SQL
                // Server, which checks them and answers a failed login with an error.
                reply.Write([0xE3, 8, 0, 7, 5, .. collation, 0]);
                var name = Encoding.Unicode.GetBytes("ElraTor stand-in");
                reply.WriteByte(0xAD);
                WriteInt(reply, 10 + name.Length, 2);
                reply.Write([1, 0x74, 0, 0, 4, (byte)(name.Length / 2)]);
                reply.Write(name);
                reply.Write([16, 0, 0, 0]);
                WriteDone(reply, 0, 0);
            }
            else if (type == 0x03)
                RunProcedure(data, reply);
            else
                WriteDone(reply, 0, 0);
            SendMessage(stream, reply.ToArray());
        }
    }
    catch (EndOfStreamException) { }
    catch (IOException) { }
}

static (int, byte[]) ReadMessage(Stream stream)
{
    var message = new MemoryStream();
    var header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        var body = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(body);
        message.Write(body);
    } while ((header[1] & 1) == 0);
    return (header[0], message.ToArray());
}

static void SendMessage(Stream stream, byte[] data)
{
    const int room = 4096 - 8;
    for (int offset = 0, packet = 1; ; offset += room, packet++)
    {
        int length = Math.Min(room, data.Length - offset);
        bool last = offset + length == data.Length;
        stream.Write([4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)packet, 0]);
        stream.Write(data, offset, length);
        if (last) return;
    }
}

// An RPC request: ALL_HEADERS, the procedure's name, option flags, then per parameter its name,
// status, TYPE_INFO and value. Answers the function's rows, or an ERROR token with PostgreSQL's message.
void RunProcedure(byte[] data, MemoryStream reply)
{
    try
    {
        int at = BitConverter.ToInt32(data, 0);
        var procedure = ReadText(data, ref at, ReadInt(data, ref at, 2));
        at += 2;
        var arguments = new List<string>();
        using var command = postgres.CreateCommand();
        while (at < data.Length)
        {
            var name = ReadText(data, ref at, data[at++]).TrimStart('@');
            at++;
            command.Parameters.Add(new NpgsqlParameter { Value = ReadValue(data, ref at) });
            arguments.Add($"{Quote(name)} => ${arguments.Count + 1}");
        }
        command.CommandText = $"SELECT * FROM {Quote(procedure)}({string.Join(", ", arguments)})";
        using var reader = command.ExecuteReader();
        var isInt = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetFieldType(i) == typeof(int)).ToArray();
        reply.Write([0x81, (byte)isInt.Length, 0]);
        for (int i = 0; i < isInt.Length; i++)
        {
            reply.Write([0, 0, 0, 0, 1, 0]);
            reply.Write(isInt[i] ? [0x26, 4] : [0xE7, 0xFF, 0xFF, .. collation]);
            var name = Encoding.Unicode.GetBytes(reader.GetName(i));
            reply.WriteByte((byte)(name.Length / 2));
            reply.Write(name);
        }
        long rows = 0;
        for (; reader.Read(); rows++)
        {
            reply.WriteByte(0xD1);
            for (int i = 0; i < isInt.Length; i++)
            {
                var value = reader.GetValue(i);
                if (isInt[i])
                {
                    reply.WriteByte((byte)(value is int ? 4 : 0));
                    if (value is int number) WriteInt(reply, number, 4);
                    continue;
                }
                if (value is DBNull) { WriteInt(reply, -1, 8); continue; }
                var text = Encoding.Unicode.GetBytes(value is DateOnly date ? date.ToString("yyyy-MM-dd") : value.ToString()!);
                WriteInt(reply, text.Length, 8);
                if (text.Length > 0) { WriteInt(reply, text.Length, 4); reply.Write(text); }
                WriteInt(reply, 0, 4);
            }
        }
        WriteDone(reply, 0x10, rows);
    }
    catch (Exception error) when (error is PostgresException or NotSupportedException)
    {
        var message = Encoding.Unicode.GetBytes(error.Message);
        reply.WriteByte(0xAA);
        WriteInt(reply, 14 + message.Length, 2);
        WriteInt(reply, 50000, 4);
        reply.Write([1, 16]);
        WriteInt(reply, message.Length / 2, 2);
        reply.Write(message);
        reply.Write([0, 0]);
        WriteInt(reply, 0, 4);
        WriteDone(reply, 0x02, 0);
    }
}

// A parameter's TYPE_INFO and value: INTN, or NVARCHAR (PLP chunks where its length is max).
static object ReadValue(byte[] data, ref int at)
{
    var type = data[at++];
    if (type == 0x26)
    {
        at++;
        var length = data[at++];
        return length == 0 ? DBNull.Value : (object)(int)ReadInt(data, ref at, length);
    }
    // Only INTN and NVARCHAR parameters are read, and any other type gives an error message, while
    // SQL Server takes many more parameter types.
    if (type != 0xE7)
        throw new NotSupportedException($"parameter type 0x{type:X2}");
    var maxLength = ReadInt(data, ref at, 2);
    at += 5;
    if (maxLength != 0xFFFF)
    {
        var length = ReadInt(data, ref at, 2);
        return length == 0xFFFF ? DBNull.Value : ReadText(data, ref at, length / 2);
    }
    if (ReadInt(data, ref at, 8) == -1)
        return DBNull.Value;
    var text = new StringBuilder();
    for (long chunk; (chunk = ReadInt(data, ref at, 4)) != 0;)
        text.Append(ReadText(data, ref at, (int)chunk / 2));
    return text.ToString();
}

static long ReadInt(byte[] data, ref int at, int size)
{
    long value = 0;
    for (int i = size - 1; i >= 0; i--)
        value = value << 8 | data[at + i];
    at += size;
    return value;
}

static string ReadText(byte[] data, ref int at, long characters)
{
    var text = Encoding.Unicode.GetString(data, at, (int)characters * 2);
    at += (int)characters * 2;
    return text;
}

static void WriteInt(Stream stream, long value, int size)
{
    for (int i = 0; i < size; i++)
        stream.WriteByte((byte)(value >> (8 * i)));
}

static void WriteDone(Stream stream, int status, long rows)
{
    stream.WriteByte(0xFD);
    WriteInt(stream, status, 2);
    WriteInt(stream, 0, 2);
    WriteInt(stream, rows, 8);
}

static string Quote(string name) => "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
