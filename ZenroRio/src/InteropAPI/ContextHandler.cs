namespace ZenroRio.InteropAPI
{
    /// <summary>
    /// A handler for a received context
    /// </summary>
    /// <param name="context"></param>
    public delegate void ContextHandler(Context context);
}
