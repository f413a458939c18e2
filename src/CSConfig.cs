/// <summary>
/// Holds feature switches; only wantMusic is not a constant and can change at runtime.
/// </summary>
public class CSConfig
{
	public static bool wantMusic = true;
	public const bool wantComics = true;
	public const bool wantGenderAgePanel = true;
	public const bool wantParseLogin = false;
}
