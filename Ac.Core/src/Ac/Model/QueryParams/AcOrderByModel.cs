using SqlSugar;

namespace Ac.Model.QueryParams
{
    /// <summary>
    /// 排序参数: a field, or several joined by "&amp;", and its direction.
    /// </summary>
    public class AcOrderByModel
    {
        public string FieldName { get; set; }
        public OrderByType OrderByType { get; set; }
    }
}
