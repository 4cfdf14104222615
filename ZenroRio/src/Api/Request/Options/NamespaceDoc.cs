namespace ZenroRio.Api.Request.Options
{
    /// <summary>
    /// This class is used to define the namespace doc string that appears in the documentation.
    /// </summary>
    abstract class NamespaceDoc
    {
    }
}
