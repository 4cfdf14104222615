namespace ZenroRio
{
    /// <summary>
    /// A handler for terminate external process operation
    /// </summary>
    /// <param name="result"></param>
    public delegate void terminateExternalProcessHandler(TerminateExternalProcessResult result);
}
