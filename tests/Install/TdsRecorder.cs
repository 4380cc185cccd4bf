using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Install.Tests
{
    /// <summary>
    /// A test stand-in for SQL Server that records the batches it is sent. It listens on 127.0.0.1 and
    /// speaks just enough TDS 7.4 (MS-TDS) for System.Data.SqlClient: PRELOGIN (encryption not
    /// supported), LOGIN7 (the database is kept) and SQL_BATCH, recorded as "database: text" and
    /// answered with DONE. The SERVERPROPERTY('ProductVersion') query gets one row, "15.0.2000.5"; any other
    /// SELECT gets one int column, with one row, <see cref="Count"/>, for a COUNT(*) and no row else.
    /// </summary>
    public sealed class TdsRecorder : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> batches = new List<string>();

        public TdsRecorder()
        {
            listener.Start();
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        Task.Run(() => Serve(client));
                    }
                }
                catch (Exception) { } // the listener was stopped
            });
        }

        /// <summary>Each connection logs in anew (no pooling), so each batch is seen with its database.</summary>
        public string ConnectionString(string database)
        {
            return "server=127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port + ";database=" + database + ";uid=sa;pwd=x;Pooling=false";
        }

        /// <summary>The value a COUNT(*) answers with.</summary>
        public int Count { get; set; }

        public string[] Batches
        {
            get { lock (batches) return batches.ToArray(); }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string database = "";
                byte type;
                byte[] message;
                while ((message = Read(stream, out type)) != null)
                {
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(reply);
                    if (type == 0x12)
                    {
                        // PRELOGIN: VERSION at 11 (6 bytes), ENCRYPTION at 17 (1 byte) = ENCRYPT_NOT_SUP
                        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
                    }
                    else if (type == 0x10)
                    {
                        // LOGIN7: the database name's offset and length (in characters) are at 68 and 70
                        database = Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, 68), 2 * BitConverter.ToUInt16(message, 70));
                        w.Write((byte)0xE3); // ENVCHANGE database: new value, empty old value
                        w.Write((ushort)(3 + 2 * database.Length));
                        w.Write((byte)1);
                        BVarChar(w, database);
                        w.Write((byte)0);
                        w.Write((byte)0xAD); // LOGINACK: SQL interface, TDS 7.4, program name and version
                        w.Write((ushort)(1 + 4 + 1 + 2 * "TdsRecorder".Length + 4));
                        w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                        BVarChar(w, "TdsRecorder");
                        w.Write(new byte[] { 15, 0, 0, 0 });
                        Done(w, 0, 0);
                    }
                    else if (type == 0x01)
                    {
                        // SQL_BATCH: ALL_HEADERS (its first 4 bytes hold its length), then the text
                        int headers = BitConverter.ToInt32(message, 0);
                        string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
                        lock (batches) batches.Add(database + ": " + sql);
                        if (sql.Contains("SERVERPROPERTY('ProductVersion')"))
                        {
                            w.Write(new byte[] { 0x81, 1, 0, 0, 0, 0, 0, 1, 0 }); // COLMETADATA: 1 column, user type, flags
                            w.Write(new byte[] { 0xE7, 0, 1, 0x09, 0x04, 0xD0, 0x00, 0x34 }); // nvarchar(128), Latin1 collation
                            BVarChar(w, "ProductVersion");
                            byte[] value = Encoding.Unicode.GetBytes("15.0.2000.5");
                            w.Write((byte)0xD1); // ROW
                            w.Write((ushort)value.Length);
                            w.Write(value);
                            Done(w, 0x10, 1);
                        }
                        else if (sql.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                        {
                            w.Write(new byte[] { 0x81, 1, 0, 0, 0, 0, 0, 0, 0, 0x38 }); // COLMETADATA: 1 int column
                            BVarChar(w, "id");
                            bool count = sql.Contains("COUNT(*)");
                            if (count)
                            {
                                w.Write((byte)0xD1); // ROW
                                w.Write(Count);
                            }
                            Done(w, 0x10, count ? 1 : 0);
                        }
                        else
                        {
                            Done(w, 0, 0);
                        }
                    }
                    // one tabular-result packet: type 4, status end-of-message, length big-endian, spid 0, packet 1
                    int length = 8 + (int)reply.Length;
                    stream.Write(new byte[] { 4, 1, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 }, 0, 8);
                    stream.Write(reply.ToArray(), 0, (int)reply.Length);
                }
            }
        }

        /// <summary>Reads one message (packets up to end-of-message); null once the client has closed.</summary>
        private static byte[] Read(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = stream.Read(buffer, read, count - read)) <= 0) return false;
            }
            return true;
        }

        private static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        /// <summary>DONE: status, current command, row count (8 bytes since TDS 7.2).</summary>
        private static void Done(BinaryWriter w, ushort status, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rows);
        }
    }
}
