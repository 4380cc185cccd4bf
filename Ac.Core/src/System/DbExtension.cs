/*
 * Fills the common entity fields before a database write and returns the same instance or list, so
 * calls can be chained into DbManger's insert and update helpers. AddFill stamps CreateDate with
 * the current local time and a fresh Id from IdTools. EditFill stamps only ModifyDate. Fill just
 * runs the caller's action. The list overloads apply the single-item logic to every element, then
 * run the optional action on it. An empty list is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System
{
    /// <summary>
    /// 基类数据库方法扩展类/2021-8-31
    /// </summary>
    public static class DbExtension
    {
        /// <summary>
        /// 为新增时基类附值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static T AddFill<T>(this T t, Action<T> action = null)
            where T : BasicsDb
        {
            // The creation time and the new Id are set before the action runs, so the action can
            // read them or overwrite them.
            t.CreateDate = DateTime.Now;
            t.Id = IdTools.NextId();
            if (action != null)
            {
                action(t);
            }
            return t;
        }

        /// <summary>
        /// 为新增时基类附值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static List<T> AddFill<T>(this List<T> list, Action<T> action = null)
            where T : BasicsDb
        {
            // An empty list is returned at once, with no stamping and no action calls.
            if (!list.Any())
            {
                return list;
            }
            list.ForEach(x =>
            {
                // Each element first gets its own CreateDate and Id, then the action; the action
                // is not passed into AddFill, so it runs exactly once per item.
                x.AddFill();
                if (action != null)
                {
                    action(x);
                }
            });
            return list;
        }

        /// <summary>
        /// 为编辑时基类附值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static T EditFill<T>(this T t)
            where T : BasicsDb
        {
            // Only ModifyDate is touched, so Id and CreateDate keep their stored values during an
            // update.
            t.ModifyDate = DateTime.Now;
            return t;
        }

        /// <summary>
        /// 为编辑时基类附值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> EditFill<T>(this List<T> list)
            where T : BasicsDb
        {
            if (!list.Any())
            {
                return list;
            }
            list.ForEach(x =>
            {
                // Every element gets the same kind of timestamp, read from the clock separately
                // for each item.
                x.EditFill();
            });
            return list;
        }

        /// <summary>
        /// 为编辑时基类附值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> EditFill<T>(this List<T> list, Action<T> action)
            where T : BasicsDb
        {
            if (!list.Any())
            {
                return list;
            }
            list.ForEach(x =>
            {
                // ModifyDate is set before the action, so the action can still override it.
                x.EditFill();
                if (action != null)
                {
                    action(x);
                }
            });
            return list;
        }

        /// <summary>
        /// The new() constraint is not used in the body; the method only runs the action on the
        /// given instance and returns it.
        /// </summary>
        public static T Fill<T>(this T t, Action<T> action)
            where T : new()
        {
            if (action != null)
            {
                action(t);
            }
            return t;
        }

        public static List<T> Fill<T>(this List<T> list, Action<T> action)
            where T : new()
        {
            // An empty list returns at once; otherwise the action, if given, runs on each element
            // in order.
            if (!list.Any())
            {
                return list;
            }
            list.ForEach(x =>
            {
                if (action != null)
                {
                    action(x);
                }
            });
            return list;
        }
    }
}
