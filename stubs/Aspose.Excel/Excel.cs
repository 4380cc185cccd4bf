// Replaces Aspose.Excel (a paid library that cannot be had): a plain stand-in with the members
// Galbenia.Web's Export calls. License.SetLicense always refuses, so the Aspose export mode stays behind its licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Excel {
    /// <summary>
    /// Keeps workbook content in memory only as far as Save writes it. SetLicense throws for every
    /// licence name, where Aspose.Excel accepts a valid licence, so the licensed export path always
    /// fails at licensing.
    /// </summary>
    public class License {
        public void SetLicense(string licenseName) {
            throw new InvalidOperationException("The Aspose.Excel license '" + licenseName + "' is not valid.");
        }
    }

    public enum FileFormatType { Default, Excel2003 }

    public enum TextAlignmentType { General, Left, Center, Right, Top, Bottom }

    public enum PlacementType { Move, MoveAndSize, FreeFloating }

    public class Excel {
        private readonly List<Worksheet> worksheets = new List<Worksheet> { new Worksheet() };

        public IList<Worksheet> Worksheets {
            get { return worksheets; }
        }

        /// <summary>Writes each worksheet's cell values as tab-separated lines.</summary>
        public void Save(Stream stream, FileFormatType fileFormatType) {
            // Save writes UTF-8 text, not an Excel workbook, whatever the format argument says.
            // Each sheet's name goes on a line, then one tab-separated line per stored row, padded
            // with empty fields up to each cell's column. Gaps between row numbers leave no blank
            // lines. Row heights, column widths, styles, merges and pictures are not written.
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            foreach (Worksheet sheet in worksheets) {
                writer.WriteLine(sheet.Name);
                foreach (KeyValuePair<int, SortedDictionary<int, Cell>> row in sheet.Cells.Rows) {
                    List<string> values = new List<string>();
                    foreach (Cell cell in row.Value.Values) {
                        while (values.Count < cell.Column) values.Add("");
                        values.Add(Convert.ToString(cell.Value));
                    }
                    writer.WriteLine(string.Join("\t", values));
                }
            }
            writer.Flush();
        }
    }

    public class Worksheet {
        public string Name { get; set; }

        public Cells Cells { get; } = new Cells();

        public Pictures Pictures { get; } = new Pictures();
    }

    public class Cells {
        internal readonly SortedDictionary<int, SortedDictionary<int, Cell>> Rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();
        private readonly Dictionary<int, double> rowHeights = new Dictionary<int, double>();
        private readonly Dictionary<int, double> columnWidths = new Dictionary<int, double>();

        public int StandardWidth { get; set; }

        public Cell this[int row, int column] {
            get {
                SortedDictionary<int, Cell> cells;
                if (!Rows.TryGetValue(row, out cells)) Rows[row] = cells = new SortedDictionary<int, Cell>();
                Cell cell;
                if (!cells.TryGetValue(column, out cell)) cells[column] = cell = new Cell(row, column);
                return cell;
            }
        }

        public void SetRowHeight(int row, double height) {
            rowHeights[row] = height;
        }

        public void SetColumnWidth(int column, double width) {
            columnWidths[column] = width;
        }

        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns) {
            return new Range(this, firstRow, firstColumn, totalRows, totalColumns);
        }
    }

    public class Range {
        private readonly Cells cells;
        private readonly int firstRow, firstColumn;

        internal Range(Cells cells, int firstRow, int firstColumn, int rowCount, int columnCount) {
            this.cells = cells;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        internal int RowCount { get; }

        internal int ColumnCount { get; }

        internal bool IsMerged { get; private set; }

        public Cell this[int rowOffset, int columnOffset] {
            get { return cells[firstRow + rowOffset, firstColumn + columnOffset]; }
        }

        /// <summary>
        /// Merge only records a flag that Save never reads, so merged cells come out as separate
        /// values.
        /// </summary>
        public void Merge() {
            IsMerged = true;
        }
    }

    public class Cell {
        internal Cell(int row, int column) {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        internal object Value { get; private set; }

        public Style Style { get; } = new Style();

        public void PutValue(string value) { Value = value; }

        public void PutValue(int value) { Value = value; }

        public void PutValue(double value) { Value = value; }

        public void PutValue(DateTime value) { Value = value; }
    }

    public class Style {
        public TextAlignmentType HorizontalAlignment { get; set; }

        public TextAlignmentType VerticalAlignment { get; set; }

        public string Custom { get; set; }

        public Font Font { get; } = new Font();
    }

    public class Font {
        public string Name { get; set; }

        public short Size { get; set; }

        public bool IsBold { get; set; }
    }

    public class Pictures {
        private readonly List<Picture> pictures = new List<Picture>();

        public Picture this[int index] {
            get { return pictures[index]; }
        }

        public int Add(int upperLeftRow, int upperLeftColumn, Stream stream) {
            return Add(upperLeftRow, upperLeftColumn, stream, 100, 100);
        }

        public int Add(int upperLeftRow, int upperLeftColumn, Stream stream, int widthScale, int heightScale) {
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            pictures.Add(new Picture { UpperLeftRow = upperLeftRow, UpperLeftColumn = upperLeftColumn, Data = data.ToArray(),
                WidthScale = widthScale, HeightScale = heightScale });
            return pictures.Count - 1;
        }
    }

    public class Picture {
        internal int UpperLeftRow { get; set; }

        internal int UpperLeftColumn { get; set; }

        internal byte[] Data { get; set; }

        internal int WidthScale { get; set; }

        internal int HeightScale { get; set; }

        public PlacementType Placement { get; set; }
    }
}
