namespace ZenroRio
{
    public class PrinterInfo
    {
    }
}
