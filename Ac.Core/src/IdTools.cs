using System;

/// <summary>
/// 主键生成: time-ordered bigint ids, the milliseconds since 2021-01-01 (UTC) shifted left by 12 bits plus
/// a sequence within the millisecond.
/// </summary>
public static class IdTools
{
    private static readonly object locker = new object();
    private static readonly DateTime epoch = new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static long lastTimestamp;
    private static long sequence;

    public static long NextId()
    {
        lock (locker)
        {
            long now = (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
            if (now > lastTimestamp)
            {
                lastTimestamp = now;
                sequence = 0;
            }
            else if (++sequence > 4095)
            {
                // The millisecond's 4096 ids are used up: borrow the next millisecond.
                lastTimestamp++;
                sequence = 0;
            }
            return (lastTimestamp << 12) | sequence;
        }
    }
}
