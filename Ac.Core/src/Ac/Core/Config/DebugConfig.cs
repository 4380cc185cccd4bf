/*
 * Declares DebugConfig, a public class with no members.
 */
namespace Ac.Core.Config
{
    public class DebugConfig
    {

    }
}
