using Ac.Core.Cryptography;
using Ac.Core.Session;
using Ac.Model.System;

namespace System
{
    /// <summary>
    /// Reads the session user through ISessionProvider and never returns null to callers. When no
    /// user is found, or the user's UserID is not positive, GetUserInfo returns an empty
    /// LoginUserModel instead. Each static property calls GetUserInfo again on every read, so
    /// values always reflect the session at that moment, and IsLogin reduces to checking for a
    /// positive UserID.
    /// </summary>
    public sealed class LoginUserInfo
    {
        /// <summary>
        /// 获取当前登录用户
        /// </summary>
        /// <returns></returns>
        public static LoginUserModel GetUserInfo()
        {
            var m = IocManager.Resolve<ISessionProvider>().GetLoginUserInfo();
            // Returning an empty model instead of null lets every property below read fields
            // without a null check; IsLogin then reports false.
            if (m == null || m.UserID <= 0)
            {
                return new LoginUserModel();
            }
            return m;
        }

        /// <summary>
        /// 是否登录
        /// </summary>
        public static bool IsLogin
        {
            get
            {
                return user.UserID > 0;
            }
        }
        /// <summary>
        /// Has no cache: every property access below resolves the session provider and reads the
        /// session again.
        /// </summary>
        private static LoginUserModel user
        {
            get
            {
                return GetUserInfo();
            }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public static int UserID
        {
            get
            {
                return user.UserID;
            }
        }


        /// <summary>
        /// 姓名
        /// </summary>
        public static string FullName
        {
            get
            {
                return user.FullName;
            }
        }

        /// <summary>
        /// 业务帐套ID
        /// </summary>
        public static long AccountID
        {
            get
            {
                return user.AccountID;
            }
        }

        /// <summary>
        /// 业务帐套体制ID
        /// </summary>
        public static int Sid
        {
            get
            {
                // 值小于等于0时默认体制为2
                return user.SID <= 0 ? 2 : user.SID;
            }
        }
    }
}
