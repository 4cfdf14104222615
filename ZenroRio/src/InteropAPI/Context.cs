namespace ZenroRio.InteropAPI
{
    public class Context
    {
    }
}
