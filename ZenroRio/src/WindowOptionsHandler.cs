namespace ZenroRio
{
    /// <summary>
    /// A handler for window options operation
    /// </summary>
    /// <param name="options"></param>
    public delegate void windowOptionsHandler(WindowOptions options);
}
