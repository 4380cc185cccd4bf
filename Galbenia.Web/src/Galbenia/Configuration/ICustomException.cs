namespace Galbenia.Configuration
{
    /// <summary>
    /// 自定义异常: ReturnValue随错误信息一起返回给客户端
    /// </summary>
    public interface ICustomException
    {
        object ReturnValue { get; }
    }
}
