namespace ZenroRio.InteropAPI
{
    /// <summary>
    /// A handler for a received intent
    /// </summary>
    /// <param name="intent"></param>
    public delegate void IntentHandler(Intent intent);
}
