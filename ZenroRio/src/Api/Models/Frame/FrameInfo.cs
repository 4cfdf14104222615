/*
 * A public frame-info type which, as shown, has no members.
 */
namespace ZenroRio.Api.Models.Frame
{
    public class FrameInfo
    {
    }
}
