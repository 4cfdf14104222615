namespace ZenroRio
{
    public class FindInPageOptions
    {
    }
}
