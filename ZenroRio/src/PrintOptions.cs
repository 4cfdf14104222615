namespace ZenroRio
{
    public class PrintOptions
    {
    }
}
