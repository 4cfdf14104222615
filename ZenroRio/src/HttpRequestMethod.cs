namespace ZenroRio
{
    public enum HttpRequestMethod
    {
    }
}
