namespace Galbenia.Dependency
{
    /// <summary>
    /// 注入对象的生命周期
    /// </summary>
    public enum DependencyLifeStyle
    {
        /// <summary>
        /// 单例: 容器内只创建一次
        /// </summary>
        Singleton,

        /// <summary>
        /// 瞬时: 每次解析都创建新对象
        /// </summary>
        Transient
    }

    /// <summary>
    /// 标记接口: 实现类按单例注入
    /// </summary>
    public interface ISingletonDependency
    {
    }
}
