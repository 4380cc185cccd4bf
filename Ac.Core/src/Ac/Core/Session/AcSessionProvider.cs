/*
 * Declares a session provider class with no members.
 */
using Ac.Model.System;
using Newtonsoft.Json;

namespace Ac.Core.Session
{
    public class AcSessionProvider
    {
    }
}
