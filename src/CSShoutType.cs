/// <summary>
/// What a foo shouts; in ShoutChoices order. Saved programs hold the numbers.
/// </summary>
public enum CSShoutType
{
    Hungry = 0,
    Fire,
    Glitch,
    Help,
    Ouch,
    Sad,
    Touch,
}
