using JalviTec.ORM.ContextExtensions;

namespace JalviTec.ORM
{
    /// <summary>
    /// ORM上下文配置接口
    /// </summary>
    public interface IORMContextConfiguration
    {
        /// <summary>
        /// 命令时间
        /// </summary>
        int DefaultCommandTimeout { get; set; }
        /// <summary>
        /// AOP事件
        /// </summary>
        AopEvents AopEvents { get; set; }
    }
}
