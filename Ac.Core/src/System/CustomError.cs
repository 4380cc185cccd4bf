/*
 * Turns failed conditions and validation messages into thrown exceptions. The plain Check
 * overloads throw when the condition is true or when the message is non-empty, which matches
 * BasicVerify's null-means-valid convention. The ImportExportBase extension overloads do the same
 * but first set IsErrorRow on the row object, so the row stays flagged after the exception leaves.
 * NoPeriodInformationPrompt throws unless the session value "HasPeriod" is true.
 */
using Ac.Model.System.Excel;
using Ac.Core.Session;
using System;

namespace System
{
    /// <summary>
    /// 异常校验类
    /// </summary>
    public static class CustomError
    {
        /// <summary>
        /// 异常检验的扩展
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="errorMessage"></param>
        public static void Check(bool condition, string errorMessage)
        {
            // A true condition means the check failed.
            if (condition)
            {
                throw new Exception(errorMessage);
            }
        }
        /// <summary>
        /// 异常检验的扩展
        /// </summary>
        /// <param name="errorMessage"></param>
        public static void Check(string errorMessage)
        {
            // Both null and "" count as success.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// 异常检验的扩展
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="obj"></param>
        /// <param name="errorMessage"></param>
        public static void Check(this ImportExportBase obj, bool condition, string errorMessage)
        {
            if (condition)
            {
                // The flag is set before throwing, so a caller that catches the exception still
                // finds the row marked as erroneous.
                obj.IsErrorRow = true;
                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// 异常检验的扩展
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="errorMessage"></param>
        public static void Check(this ImportExportBase obj, string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                obj.IsErrorRow = true;
                throw new Exception(errorMessage);
            }
        }
        public static void NoPeriodInformationPrompt()
        {
            // The exception stops the caller whenever the session value is false.
            bool hasPeriod = SessionTools.GetValue<bool>("HasPeriod");
            if (!hasPeriod)
            {
                throw new Exception("请先设置总账期间信息");
            }
        }
    }
}
