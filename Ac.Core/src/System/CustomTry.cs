/*
 * Runs an action and returns the exception it threw, rather than propagating it, or null when it
 * completes or the action is null.
 */
using Ac.Core.ExceptionEx;
using System;

namespace System
{
    /// <summary>
    /// 异常捕获扩展
    /// </summary>
    public static class CustomTry
    {
        public static Exception Execute(Action action)
        {
            try
            {
                if (action != null)
                {
                    action();
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
    }
}
