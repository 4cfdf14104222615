/*
 * A public enum which, as shown, has no members.
 */
namespace ZenroRio
{
    public enum ChromiumNetErrorCode
    {
    }
}
