/*
 * Contract for objects that check themselves and report through a ValidationHelper.
 */
using Galbenia.Serialization.Xml;

namespace Galbenia.Common
{
    /// <summary>
    /// 对象反序列化后的自我验证
    /// </summary>
    public interface IValidation
    {
        void Validate(ValidationHelper helper);
    }
}
