/*
 * Menu and popup-menu start and end event codes, stored as uint values.
 */
namespace ZenroRio.UIComponents
{
    internal enum WindowsEventType : uint
    {
        MenuStart = 4u,
        MenuEnd = 5u,
        MenuPopupStart = 6u,
        MenuPopupEnd = 7u
    }
}
