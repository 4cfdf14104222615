namespace ZenroRio
{
    internal enum GroupMember
    {
    }
}
