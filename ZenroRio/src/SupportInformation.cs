/*
 * Declares an empty internal class, SupportInformation, with no members at all.
 */
namespace ZenroRio
{
    internal class SupportInformation
    {
    }
}
