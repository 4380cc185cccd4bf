namespace Ac.Model.System.ExcelNew.Entity
{
    /// <summary>
    /// 导入的系统列配置, read from the import DTO's ColumnAttribute.
    /// </summary>
    public class ImportColumnConfigDto
    {
        public int Id { get; set; }
        public string PropertyName { get; set; }
        public string Name { get; set; }
        public bool Required { get; set; }
        public bool RequiredCondition { get; set; }
        public string Area { get; set; }
    }
}
