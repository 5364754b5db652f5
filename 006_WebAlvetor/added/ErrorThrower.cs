internal static class ErrorThrower
{
    public static void Default()
    {
    }
}
