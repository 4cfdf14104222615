/*
 * Declares an empty public class, TerminateExternalProcessResult, that has no members.
 */
namespace ZenroRio
{
    public class TerminateExternalProcessResult
    {
    }
}
