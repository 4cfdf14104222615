namespace ZenroRio
{
    /// <summary>
    /// A single window
    /// </summary>
    /// <param name="window"></param>
    public delegate void windowInstanceHandler(Window window);
}
