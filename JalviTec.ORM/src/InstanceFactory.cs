/*
 * Exposes one static, process-wide setting, InListStringSplitCount, which starts at -1.
 */
namespace JalviTec.ORM
{
    public class InstanceFactory
    {
        public static class Settings
        {
            public static int InListStringSplitCount { get; set; } = -1;
        }
    }
}
