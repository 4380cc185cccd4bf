namespace BelriRel.Model
{
    /// <summary>
    /// A virtual directory saved in DB\IISDB.DB: RowId numbers the rows shown (0: none / new), Remark is
    /// the company name, Object1 the program version that created it, Object2 its IIS web site.
    /// </summary>
    public class IISModel
    {
        public int RowId { get; set; }
        public string ServerIP { get; set; }
        public string VirtualName { get; set; }
        public string Remark { get; set; }
        public string Path { get; set; }
        public string Object1 { get; set; }
        public string Object2 { get; set; }
    }
}
