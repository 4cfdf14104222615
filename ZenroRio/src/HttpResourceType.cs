namespace ZenroRio
{
    public enum HttpResourceType
    {
    }
}
