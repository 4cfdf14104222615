namespace ZenroRio
{
    public class LaunchExternalProcessResult
    {
    }
}
