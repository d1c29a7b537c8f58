// Stand-in for Microsoft SQL Server: speaks the part of TDS 7.4 that Mono's System.Data.SqlClient
// uses for plain SQL batches on 127.0.0.1:1433 and runs each batch on a SQLite file.
// No RPC, no transactions, no TLS.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

public static class SqlServer
{
    public static void Start(string dbFile, string schemaFile)
    {
        if (!File.Exists(dbFile))
        {
            using var db = new SqliteConnection("Data Source=" + dbFile);
            db.Open();
            using var create = new SqliteCommand(File.ReadAllText(schemaFile), db);
            create.ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, dbFile)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    static void Serve(TcpClient client, string dbFile)
    {
        using var stream = client.GetStream();
        using var db = new SqliteConnection("Data Source=" + dbFile);
        db.Open();
        try
        {
            while (Read(stream) is var (type, message))
            {
                var answer = new MemoryStream();
                var w = new BinaryWriter(answer);
                if (type == 0x12)
                {
                    // PRELOGIN: VERSION, ENCRYPTION not supported, INSTOPT, THREADID, MARS off
                    w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2, 0, 0 });
                }
                else if (type == 0x10)
                {
                    // LOGINACK, then DONE
                    w.Write((byte)0xAD);
                    w.Write((short)14);
                    w.Write(new byte[] { 1, 0x74, 0, 0, 4, 2, (byte)'Y', 0, (byte)'X', 0, 16, 0, 0, 0 });
                    Done(w, 0, 0);
                }
                else if (type == 0x01)
                {
                    int headers = BitConverter.ToInt32(message, 0);
                    Batch(w, db, Encoding.Unicode.GetString(message, headers, message.Length - headers));
                }
                Send(stream, answer.ToArray());
            }
        }
        catch (IOException)
        {
        }
    }

    static void Batch(BinaryWriter w, SqliteConnection db, string sql)
    {
        try
        {
            using var command = new SqliteCommand(sql, db);
            using var reader = command.ExecuteReader();
            if (reader.FieldCount == 0)
            {
                Done(w, 0x10, Math.Max(reader.RecordsAffected, 0));
                return;
            }
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            // column type from the values read: all integers -> INTN, any real -> FLTN, else NVARCHAR
            var kinds = new char[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((short)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                var values = rows.Select(r => r[i]).Where(v => v is not DBNull).ToList();
                kinds[i] = values.Count == 0 || values.Any(v => v is not long && v is not double) ? 's' : values.Any(v => v is double) ? 'f' : 'i';
                w.Write(0);
                w.Write((short)1);
                w.Write(kinds[i] == 'i' ? new byte[] { 0x26, 8 } : kinds[i] == 'f' ? new byte[] { 0x6D, 8 } : new byte[] { 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 });
                BVarchar(w, reader.GetName(i));
            }
            foreach (var row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    if (row[i] is DBNull)
                    {
                        if (kinds[i] == 's') w.Write((ushort)0xFFFF);
                        else w.Write((byte)0);
                    }
                    else if (kinds[i] == 'i')
                    {
                        w.Write((byte)8);
                        w.Write(Convert.ToInt64(row[i]));
                    }
                    else if (kinds[i] == 'f')
                    {
                        w.Write((byte)8);
                        w.Write(Convert.ToDouble(row[i]));
                    }
                    else
                    {
                        var text = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture)!);
                        w.Write((short)text.Length);
                        w.Write(text);
                    }
                }
            }
            Done(w, 0x10, rows.Count);
        }
        catch (SqliteException e)
        {
            var text = Encoding.Unicode.GetBytes(e.Message);
            w.Write((byte)0xAA);
            w.Write((short)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((short)e.Message.Length);
            w.Write(text);
            w.Write((short)0);
            w.Write(1);
            Done(w, 0x02, 0);
        }
    }

    static void BVarchar(BinaryWriter w, string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    static void Done(BinaryWriter w, short status, long count)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((short)0xC1);
        w.Write(count);
    }

    static (byte, byte[])? Read(Stream stream)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        do
        {
            if (stream.ReadAtLeast(header, 8, false) < 8) return null;
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 1) == 0);
        return (header[0], message.ToArray());
    }

    static void Send(Stream stream, byte[] data)
    {
        int offset = 0;
        byte packet = 1;
        do
        {
            int length = Math.Min(4088, data.Length - offset);
            stream.Write(new byte[] { 4, (byte)(offset + length == data.Length ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 });
            stream.Write(data, offset, length);
            offset += length;
        } while (offset < data.Length);
        stream.Flush();
    }
}
