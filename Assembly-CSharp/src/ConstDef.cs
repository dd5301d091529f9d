public static class ConstDef
{
    /// <summary>
    /// Guild ranks as GuildModule.MyClass holds them; rank 3 is the leader.
    /// </summary>
    public enum eGuildClass
    {
        MEMBER = 1,
        PRESIDENT = 3,
    }
}
