/*
 * Declares an empty internal class, Shortcut, with no members at all.
 */
namespace ZenroRio
{
    internal class Shortcut
    {
    }
}
