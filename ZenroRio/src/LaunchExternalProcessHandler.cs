namespace ZenroRio
{
    /// <summary>
    /// A handler for launch external process operation
    /// </summary>
    /// <param name="result"></param>
    public delegate void launchExternalProcessHandler(LaunchExternalProcessResult result);
}
