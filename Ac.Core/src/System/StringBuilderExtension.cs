/*
 * Conditional append helpers for StringBuilder that add the text, or the text plus a line break,
 * only when the condition is true; they return nothing, so they cannot be chained.
 */
using System.Text;

namespace System
{
    public static class StringBuilderExtension
    {
        public static void AppendIf(this StringBuilder stringBuilder, bool condition, string value)
        {
            if (condition)
            {
                stringBuilder.Append(value);
            }
        }

        public static void AppendLineIf(this StringBuilder stringBuilder, bool condition, string value)
        {
            if (condition)
            {
                stringBuilder.AppendLine(value);
            }
        }
    }
}
