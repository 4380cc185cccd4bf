using System.IO;

namespace Ac.Model.System.Excel.Entity
{
    /// <summary>
    /// A MemoryStream that NPOI's Write cannot close: Close is ignored until AllowClose is set.
    /// </summary>
    public class NpoiMemoryStream : MemoryStream
    {
        public bool AllowClose { get; set; }

        public override void Close()
        {
            if (AllowClose)
                base.Close();
        }
    }
}
