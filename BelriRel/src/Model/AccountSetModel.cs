namespace BelriRel.Model
{
    /// <summary>An account set (a row of Ralmevel_Aps_ZT): its code, name, integration version and accounting database.</summary>
    public class AccountSetModel
    {
        public string ZTCode { get; set; }
        public string ZTName { get; set; }
        public string EditionName { get; set; }
        public string SqlDatatBase { get; set; }
    }
}
