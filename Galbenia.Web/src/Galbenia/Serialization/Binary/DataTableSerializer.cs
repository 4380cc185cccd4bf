/*
 * Converts a DataTable to and from a compact binary layout. The layout is a three-byte tag and a
 * one-byte version, then an Int32 column count and, for each column, its name, MaxLength and a
 * one-byte type code, then an Int32 count of non-deleted rows, where each cell is a type-code byte
 * followed by its payload. Serialize runs WriteColumns, which hands back the per-column code array
 * that WriteRows uses to choose each cell's encoding. Deserialize mirrors this through
 * CheckHeader, ReadColumns and ReadRows, but reads each cell's own code instead of the column's.
 * The static typeCodes table is filled once by the static constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

namespace Galbenia.Serialization.Binary
{
	/// <summary>
	/// 序列化工具，用于 DataTable 的 Galbenia Data 文件(*.cdt)
	/// </summary>
	public class DataTableSerializer
	{
        /// <summary>
        /// These byte values are the on-disk codes, and both the writer and reader switch on them,
        /// so changing one makes files written with the old value unreadable.
        /// </summary>
        private static class DbDataType
        {
            /// <summary>
            /// Codes 0 and 1 are only ever written as cell markers with no payload. typeCodes holds
            /// neither, and ReadDataType rejects both as column types.
            /// </summary>
            public const byte DBNull = 0;
            public const byte Null = 1;
            public const byte String = 2;
            public const byte Int = 3;
            public const byte Decimal = 4;
            public const byte Long = 5;
            public const byte ULong = 6;
            public const byte Bool = 7;
            public const byte Byte = 8;
            public const byte ByteArray = 9;
            public const byte DateTime = 10;
            public const byte UInt = 11;
            public const byte Char = 12;
            public const byte CharArray = 13;
            public const byte Double = 14;
            public const byte Float = 15;
            public const byte SByte = 16;
            public const byte Short = 17;
            public const byte UShort = 18;
            public const byte Guid = 19;
            /// <summary>
            /// Code 100 only appears as a column type. A cell in such a column is written with the
            /// code of its runtime type, so 100 never precedes a cell payload and Read has no case
            /// for it.
            /// </summary>
            public const byte Object = 100;
        }

		private const byte cTag0 = (byte)'C';
		private const byte cTag1 = (byte)'P';
		private const byte cTag2 = (byte)'T';
		/// <summary>
		/// Written as raw bytes at the start of the stream; CheckHeader compares the three
		/// constants one by one rather than using this array.
		/// </summary>
		private static byte[] cTag = { cTag0, cTag1, cTag2 };

        /// <summary>
        /// Follows the tag; CheckHeader rejects any other value.
        /// </summary>
        private const byte cVersion = 1;

        /// <summary>
        /// Guid payloads carry no length prefix, so the writer checks this size and the reader
        /// reads exactly this many bytes.
        /// </summary>
        private const int cGuidByteLength = 16;


        // 从 C# 类型或者 System.Data.SqlDbType 枚举值映射到二进制代码
        // 其 Key 实际上是 Type - Byte
        // 0 : DBNull
        // 1 : Null
        // 2 : String
        // 3 : Int
        // 4 : Decimal
        // 5 : Long
        // 6 : Ulong
        // 7 : Bool
        // 8 : Byte
        // 9 : ByteArray
        // 10 : DateTime
        // 11 : UInt
        // 12 : Char
        // 13 : CharArray
        // 14 : Double
        // 15 : Float
        // 16 : SByte
        // 17 : Short
        // 18 : UShort
        // 19 : Guid
        // 100 : Object (Any Other Types)
        private static IDictionary<Type, byte> typeCodes = new Dictionary<Type, byte>();

        /// <summary>
        /// Runs once before the first use of the class. Lookups are by exact Type, so a type not
        /// listed here, such as TimeSpan, makes GetTypeCode throw. Adding a type needs matching
        /// entries here and in Write's switch, ReadDataType and Read.
        /// </summary>
        static DataTableSerializer()
		{
			typeCodes.Add(typeof(String), (byte)2);
			typeCodes.Add(typeof(Int32), (byte)3);
			typeCodes.Add(typeof(Decimal), (byte)4);
			typeCodes.Add(typeof(Int64), (byte)5);
			typeCodes.Add(typeof(UInt64), (byte)6);
			typeCodes.Add(typeof(Boolean), (byte)7);
			typeCodes.Add(typeof(Byte), (byte)8);
			typeCodes.Add(typeof(Byte[]), (byte)9);
			typeCodes.Add(typeof(DateTime), (byte)10);
			typeCodes.Add(typeof(UInt32), (byte)11);
			typeCodes.Add(typeof(Char), (byte)12);
			typeCodes.Add(typeof(Char[]), (byte)13);
			typeCodes.Add(typeof(Double), (byte)14);
			typeCodes.Add(typeof(Single), (byte)15);
			typeCodes.Add(typeof(SByte), (byte)16);
			typeCodes.Add(typeof(Int16), (byte)17);
			typeCodes.Add(typeof(UInt16), (byte)18);
			typeCodes.Add(typeof(Guid), (byte)19);

			// Lets columns whose DataType is Object pass GetTypeCode, giving code 100 so each
			// cell's code is chosen from its own runtime type.
			typeCodes.Add(typeof(Object), (byte)100);
		}


        /// <summary>
        /// 写入 DataTable 到文件 filename
        /// </summary>
        /// <param name="table">要序列化的 DataTable</param>
        /// <param name="filename">二进制文件名，如 c:\test.cdt</param>
        /// <returns>写入的字节数</returns>
		public static int Serialize(DataTable table, string filename)
		{
			// FileMode.Create truncates an existing file. The BufferedStream is disposed before
			// the FileStream, so its buffered bytes reach the file before the file closes.
			using (FileStream fs = new FileStream(filename, FileMode.Create))
			using (BufferedStream bs = new BufferedStream(fs))
			{
				// The result is the stream length, which equals the bytes written here because the
				// file was just created or truncated.
				return Serialize(table, bs);
			}
		}

        /// <summary>
        /// 写入 DataTable 到流
        /// </summary>
        /// <param name="table">要序列化的 DataTable</param>
        /// <param name="stream">输出流</param>
        /// <returns>写入的字节数</returns>
        public static int Serialize(DataTable table, Stream stream)
        {
            // The writer is not disposed, so the caller's stream is left open.
            BinaryWriter bw = new BinaryWriter(stream);

            // 写文件标志
            bw.Write(cTag);

            // 写版本号
            bw.Write(cVersion);

            // One code per column, in column order; WriteColumns fills it and WriteRows consumes
            // it index-for-index against each row's ItemArray.
            byte[] codes;

            // 写列
            WriteColumns(bw, table, out codes);

            // 写行
            WriteRows(bw, table, codes);

            // 确保数据被写入流
            stream.Flush();

            // This is the length of the whole stream, so it counts only this call's bytes when the
            // stream started empty. A stream that cannot seek throws NotSupportedException here.
            return (int)stream.Length;
        }

        /// <summary>
        /// 写列
        /// </summary>
        /// <param name="bw">输出流</param>
        /// <param name="table">DataTable</param>
        /// <param name="codes">返回的字段数据类型，用二进制代码表示</param>
        private static void WriteColumns(BinaryWriter bw,
            DataTable table, out byte[] codes)
        {
            // DataTable 中的列数
            int columnCount = table.Columns.Count;
            // 二进制类型代码，预留空间
            codes = new byte[columnCount];

            // 列数
            bw.Write(columnCount);

            // idx follows the Columns enumeration order, which is also the order of row.ItemArray,
            // so codes[i] describes cell i of every row.
            int idx = 0;
            foreach(DataColumn column in table.Columns)
            {
                byte code;
                // If a column type is unsupported, this throws after the header and earlier
                // columns are already in the stream.
                WriteColumn(bw, column, out code);

                codes[idx] = code;
                idx++;
            }
        }

        /// <summary>
        /// 写入一列到流
        /// </summary>
        /// <param name="bw">输出流</param>
        /// <param name="column">DataColumn</param>
        /// <param name="code">返回的字段数据类型，用二进制代码表示</param>
        private static void WriteColumn(BinaryWriter bw,
            DataColumn column, out byte code)
        {
            // 字段名
            bw.Write(column.ColumnName);

            // 字段最大长度
            bw.Write(column.MaxLength);

            // 字段类型
            code = GetTypeCode(column.DataType);
            // The name is written as a length-prefixed string and MaxLength as an Int32 (-1 when
            // the column sets none). ReadColumn reads these three fields back in the same order.
            bw.Write(code);
        }

        /// <summary>
        /// 获得C#类型代码(二进制标识)
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>类型码(二进制标识)</returns>
        private static byte GetTypeCode(Type type)
        {
            byte code;
            // An exact match is needed. For example, typeof(Int32) gives 3, while any type absent
            // from typeCodes throws with its full name.
            if (!typeCodes.TryGetValue(type, out code))
            {
                throw new InvalidOperationException("不支持的数据类型 " + type.FullName);
            }
            return code;
        }

        /// <summary>
        /// 写入DataTable的行数据到流
        /// </summary>
        /// <param name="bw">输出流</param>
        /// <param name="table">DataTable</param>
        /// <param name="codes">字段类型代码</param>
        private static void WriteRows(BinaryWriter bw, DataTable table,
            byte[] codes)
        {
            // 行数
            int rowCount = 0;
            // The row count has to precede the rows, so a first pass counts the rows to be
            // written. For example, with 5 rows of which 2 are Deleted, it writes 3.
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    rowCount++;
            }
            bw.Write(rowCount);

            foreach (DataRow row in table.Rows)
            {
                // Deleted rows are skipped because reading ItemArray on a deleted row throws
                // DeletedRowInaccessibleException.
                if (row.RowState == DataRowState.Deleted)
                    continue;
                Write(bw, row.ItemArray, codes);
            }
        }


        /// <summary>
        /// 写入一行数据到输出流中
        /// </summary>
        /// <param name="bw">二进制输出流</param>
        /// <param name="arr">一行中的所有列值</param>
        /// <param name="codes">DataTable中的列类型对二进制类型码的映射</param>
        private static void Write(BinaryWriter bw, Object[] arr, byte[] codes)
        {
            if (arr == null)
                throw new ArgumentNullException("arr");

            // The array comes from ItemArray, so its length matches the column count and codes[i]
            // exists for every i.
            for (int i = 0; i < arr.Length; ++i)
            {
                Write(bw, arr[i], codes[i]);
            }
        }


        /// <summary>
        /// 写入值到输出流中
        /// </summary>
        /// <param name="bw">二进制输出流</param>
        /// <param name="obj">对象值</param>
        /// <param name="code">对象的类型对应的二进制类型码</param>
        private static void Write(BinaryWriter bw, Object obj, byte code)
        {
            // Checked before the column code, so DBNull in a column of any type is written as the
            // single byte 0 with no payload; DBNull.Value is a singleton, so a reference
            // comparison suffices.
            if (obj == DBNull.Value)
            {
                bw.Write(DbDataType.DBNull);
                return;
            }
            // A null cell becomes the single byte 1 with no payload.
            if (obj == null)
            {
                bw.Write(DbDataType.Null);
                return;
            }
            // Unknow Type
            if (code == DbDataType.Object)
            {
                // For example, an Int32 value 5 in an Object column gets code 3 and is written as
                // byte 3 followed by four bytes; a value whose type is not in typeCodes throws.
                code = GetTypeCode(obj.GetType());
            }

            // 写类型标识
            bw.Write(code);

            // Each case unboxes with an exact cast, so the boxed value must be exactly the type
            // that its code names.
            switch (code)
            {
                case DbDataType.String:
                    bw.Write((String)obj);
                    break;

                case DbDataType.Int:
                    bw.Write((Int32)obj);
                    break;

                case DbDataType.Decimal:
                    bw.Write((Decimal)obj);
                    break;

                case DbDataType.Long:
                    bw.Write((Int64)obj);
                    break;

                case DbDataType.ULong:
                    bw.Write((UInt64)obj);
                    break;

                case DbDataType.Bool:
                    bw.Write((Boolean)obj);
                    break;

                case DbDataType.Byte:
                    bw.Write((Byte)obj);
                    break;

                case DbDataType.ByteArray:
                    // The Int32 length goes first so the reader knows how many raw bytes follow;
                    // an empty array writes only the length 0.
                    Byte[] bb = (Byte[])obj;
                    bw.Write(bb.Length);
                    bw.Write(bb);
                    break;

                case DbDataType.DateTime:
                    // Only Ticks is stored, so the DateTime read back has Kind Unspecified
                    // whatever Kind was written.
                    DateTime dt = ((DateTime)obj);
                    bw.Write(dt.Ticks);
                    break;

                case DbDataType.UInt:
                    bw.Write((UInt32)obj);
                    break;

                case DbDataType.Char:
                    bw.Write((Char)obj);
                    break;

                case DbDataType.CharArray:
                    // The length is a character count; the writer's encoding may use more bytes
                    // per character, and the reader's ReadChars asks for that many characters, not
                    // bytes.
                    Char[] chars = (Char[])obj;
                    bw.Write(chars.Length);
                    bw.Write(chars);
                    break;

                case DbDataType.Double:
                    bw.Write((Double)obj);
                    break;

                case DbDataType.Float:
                    bw.Write((Single)obj);
                    break;

                case DbDataType.SByte:
                    bw.Write((SByte)obj);
                    break;

                case DbDataType.Short:
                    bw.Write((Int16)obj);
                    break;

                case DbDataType.UShort:
                    bw.Write((UInt16)obj);
                    break;

                case DbDataType.Guid:
                    Byte[] bytes = ((Guid)obj).ToByteArray();
                    // The reader takes exactly cGuidByteLength bytes, so any other length would
                    // shift every later field.
                    if (bytes.Length != cGuidByteLength)
                    {
                        throw new InvalidOperationException("Guid.ToByteArray().Length != 16");
                    }
                    
                    bw.Write(bytes);
                    break;

                default:
                    throw new InvalidOperationException("不支持的数据类型 " + code); 
            }
        }

        /// <summary>
        /// 反序列化，或读入Carpa Data(*.cdt)
        /// </summary>
        /// <param name="filename">输入文件名</param>
        /// <returns>反序列化的 DataTable</returns>
        internal static DataTable Deserialize(string filename)
        {
            // The file size from the other overload is discarded.
            int size;
            return Deserialize(filename, out size);
        }

        /// <summary>
        /// 反序列化，或读入Carpa Data(*.cdt)
        /// </summary>
        /// <param name="filename">输入文件名</param>
        /// <param name="size">文件大小</param>
        /// <returns>反序列化的 DataTable</returns>
        internal static DataTable Deserialize(string filename, out int size)
        {
            // The file is opened read-only; the reader inside the stream overload also closes it,
            // and the second dispose here is harmless.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                return Deserialize(fs, out size);
            }
        }

        /// <summary>
        /// 反序列化，或读入Carpa Data(*.cdt)
        /// </summary>
        /// <param name="stream">输入数据流</param>
        /// <returns>反序列化的 DataTable</returns>
        public static DataTable Deserialize(Stream stream)
        {
            int size;
            return Deserialize(stream, out size);
        }

        /// <summary>
        /// 反序列化，或读入Carpa Data(*.cdt)
        /// </summary>
        /// <param name="stream">输入数据流</param>
        /// <param name="size">文件大小</param>
        /// <returns>反序列化的 DataTable</returns>
        internal static DataTable Deserialize(Stream stream, out int size)
        {
            // Columns must be added before rows so that Rows.Add can match values to columns.
            DataTable table = new DataTable();

            BinaryReader br = new BinaryReader(stream);
            // Disposing the BinaryReader also closes the stream, including a stream passed in by
            // the caller.
            using (br) // close
            {
                // 读并检查文件标识和版本号
                CheckHeader(br);

                // 读取字段名、字段类型
                int nColumnCount = ReadColumns(br, table);

                // 读取数据行
                ReadRows(br, table, nColumnCount);

                // Read inside the using block, because Length on the stream after the reader
                // closes it would throw ObjectDisposedException.
                size = (int)stream.Length;
            }

            return table;
        }

        /// <summary>
        /// 读取字段名、字段类型
        /// </summary>
        /// <param name="br">输入流</param>
        /// <param name="table"></param>
        private static int ReadColumns(BinaryReader br, DataTable table)
        {
            // 字段数
            int nColumnCount = br.ReadInt32();

            // Columns.Add throws DuplicateNameException if the file holds two columns with the
            // same name.
            for (int i=0; i< nColumnCount; i++)
            {
                DataColumn column = ReadColumn(br);
                table.Columns.Add(column);
            }
            // Returned so that ReadRows knows how many cells make up each row.
            return nColumnCount;
        }

        /// <summary>
        /// 读取单个字段的设置信息(名字，长度，数据类型)
        /// </summary>
        /// <param name="br">输入流</param>
        /// <returns>解析出的列</returns>
        private static DataColumn ReadColumn(BinaryReader br)
        {
            // The fields are read in the order WriteColumn wrote them: name, MaxLength, then type
            // code.
            DataColumn column = new DataColumn();

            // 字段名
            column.ColumnName = br.ReadString();

            // 字段最大长度
            column.MaxLength = br.ReadInt32();

            // 字段类型
            column.DataType = ReadDataType(br);

            return column;
        }


        /// <summary>
        /// 读取一个字段类型
        /// </summary>
        /// <param name="br">输入流</param>
        /// <returns>返回的字段类型</returns>
        private static Type ReadDataType(BinaryReader br)
        {
            // 读类型标识
            byte dataType = br.ReadByte();

            // This is the inverse of typeCodes. Codes 0 and 1 have no case here, so a column can
            // never be DBNull- or Null-typed.
            switch (dataType)
            {
                case DbDataType.String:
                    return typeof(String);

                case DbDataType.Int:
                    return typeof(Int32);
                    
                case DbDataType.Decimal:
                    return typeof(Decimal);
                    
                case DbDataType.Long:
                    return typeof(Int64);
                    
                case DbDataType.ULong:
                    return typeof(UInt64);
                    
                case DbDataType.Bool:
                    return typeof(Boolean);
                    
                case DbDataType.Byte:
                    return typeof(Byte);
                    
                case DbDataType.ByteArray:
                    return typeof(Byte[]);
                    
                case DbDataType.DateTime:
                    return typeof(DateTime);
                    
                case DbDataType.UInt:
                    return typeof(UInt32);

                case DbDataType.Char:
                    return typeof(Char);
                    
                case DbDataType.CharArray:
                    return typeof(Char[]);
                    
                case DbDataType.Double:
                    return typeof(Double);
                    
                case DbDataType.Float:
                    return typeof(Single);
                    
                case DbDataType.SByte:
                    return typeof(SByte);
                    
                case DbDataType.Short:
                    return typeof(Int16);
                    
                case DbDataType.UShort:
                    return typeof(UInt16);
                    
                case DbDataType.Guid:
                    return typeof(Guid);

                case DbDataType.Object:
                    return typeof(Object);
            }

            throw new InvalidOperationException("未知的列数据类型 " + dataType); 
        }


        /// <summary>
        /// 读取数据(一行一行读取)
        /// </summary>
        /// <param name="br">输入流</param>
        /// <param name="table">目标DataTable</param>
        /// <param name="columnCount">列数</param>
        private static void ReadRows(BinaryReader br, DataTable table, int columnCount) 
        {
            // 读行数
            int rowCount = br.ReadInt32();

            // Rows are added in file order; a stream that ends before rowCount rows have been read
            // throws EndOfStreamException from the reader.
            for (int i=0; i< rowCount; i++)
            {
                Object[] row = Read(br, columnCount);
                if (row != null)
                {
                    table.Rows.Add(row);
                }
            }
        }
        // 67(C) 80(P) 84(T)
        private static void CheckHeader(BinaryReader br)
        {
            // 标志
            byte[] tag = br.ReadBytes(3);
            // The tag must be exactly 'C', 'P', 'T' (67, 80, 84); otherwise the message shows the
            // bytes found as characters.
            if (tag[0] != cTag0 || tag[1] != cTag1 || tag[2] != cTag2)
            {
                throw new InvalidOperationException(string.Format(
                    "错误的文件标识 {0}{1}{2}", (char)tag[0], (char)tag[1], (char)tag[2]));
            }

            // 版本号
            byte version = br.ReadByte();
            // Only version 1 is accepted; any other version is rejected before any columns are
            // read.
            if (version != cVersion)
            {
                throw new InvalidOperationException("不支持版本号 " + version);
            }
        }

        /// <summary>
        /// 读取一行数据
        /// </summary>
        /// <param name="br">二进制输入流</param>
        /// <param name="columnCount">列数</param>
        /// <returns>一行数据</returns>
        private static Object[] Read(BinaryReader br, int columnCount)
        {
            Object[] row = new Object[columnCount];
            // Each cell carries its own code, so the column types are not consulted while reading;
            // a cell of another type is only checked when Rows.Add stores it.
            for (int i= 0; i< columnCount; i++)
            {
                Object value = Read(br);
                row[i] = value;
            }

            return row;
        }

        /// <summary>
        /// 读取单个数据项
        /// </summary>
        /// <param name="br">二进制输入流</param>
        /// <returns>单个数据项</returns>
        private static Object Read(BinaryReader br)
        {
            int nLength;
            // This is the per-cell code written by the single-value Write, not the column code.
            byte dataType = br.ReadByte();

            switch (dataType)
            {
                // Codes 0 and 1 have no payload bytes to consume.
                case DbDataType.DBNull:
                    return DBNull.Value;

                case DbDataType.Null:
                    return null;

                case DbDataType.String:
                    return br.ReadString();
                    
                case DbDataType.Int:
                    return br.ReadInt32();
                    
                case DbDataType.Decimal:
                    return br.ReadDecimal();
                    
                case DbDataType.Long:
                    return br.ReadInt64();
                    
                case DbDataType.ULong:
                    return br.ReadUInt64();
                    
                case DbDataType.Bool:
                    return br.ReadBoolean();
                    
                case DbDataType.Byte:
                    return br.ReadByte();
                    
                case DbDataType.ByteArray:
                    // The Int32 length written before the array tells how many bytes to read.
                    nLength = br.ReadInt32();
                    return br.ReadBytes(nLength);
                    
                case DbDataType.DateTime:
                    // Rebuilds the value from the stored ticks with Kind Unspecified.
                    return new DateTime(br.ReadInt64());
                    
                case DbDataType.UInt:
                    return br.ReadUInt32();
                    
                case DbDataType.Char:
                    return br.ReadChar();
                    
                case DbDataType.CharArray:
                    // The count is in characters, matching the chars.Length written by Write.
                    nLength = br.ReadInt32();
                    return br.ReadChars(nLength);
                    
                case DbDataType.Double:
                    return br.ReadDouble();
                    
                case DbDataType.Float:
                    return br.ReadSingle();
                    
                case DbDataType.SByte:
                    return br.ReadSByte();
                    
                case DbDataType.Short:
                    return br.ReadInt16();
                    
                case DbDataType.UShort:
                    return br.ReadUInt16();
                    
                case DbDataType.Guid:
                    // Guid payloads are always exactly 16 bytes, with no length prefix.
                    return new Guid(br.ReadBytes(cGuidByteLength));

            }

            // Reached by any unknown code, including 100, which the writer never puts before a
            // cell.
            throw new InvalidOperationException("未知的数据类型 " + dataType); 
        }
	}
}
