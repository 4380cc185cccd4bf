namespace Ac.Model.System.ExcelNew
{
    /// <summary>
    /// 处理结果: data on success, or a failure with its message.
    /// </summary>
    public class ObjResult<T>
    {
        public ObjResult()
        {
            success = true;
        }

        public ObjResult(T data) : this()
        {
            this.data = data;
        }

        public bool success { get; set; }
        public string message { get; set; }
        public T data { get; set; }

        public static ObjResult<T> Error(string message)
        {
            return new ObjResult<T> { success = false, message = message };
        }
    }
}
