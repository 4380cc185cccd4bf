using Ac.Model.System;

namespace Ac.Core.Session
{
    /// <summary>
    /// 会话: the logged-in user of the current request.
    /// </summary>
    public interface ISessionProvider
    {
        LoginUserModel GetLoginUserInfo();
    }
}
