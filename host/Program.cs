// The start: plays the Unity engine's part for the game's scripts.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
