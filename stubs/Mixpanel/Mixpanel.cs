// Stand-in for the Mixpanel Unity helper: the game only sets the token (its Mixpanel sends are empty).
public static class Mixpanel
{
    public static string Token;
}
