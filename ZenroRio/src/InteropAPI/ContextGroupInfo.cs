namespace ZenroRio.InteropAPI
{
    public class ContextGroupInfo
    {
    }
}
