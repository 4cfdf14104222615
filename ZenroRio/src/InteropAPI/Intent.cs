namespace ZenroRio.InteropAPI
{
    public class Intent
    {
    }
}
