/*
 * A session provider class that declares no members of its own.
 */
using Ac.Model.System;
using System.Web;

namespace Ac.Core.Session
{
    public class D9SessionProvider
    {
    }
}
