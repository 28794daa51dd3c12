/// <summary>
/// Round themes. Sprite arrays are indexed by these values. A random game draws 0 to 5, values
/// 0 and 1 hide the cloud, and 0 goes with ThemeBrown wherever Deelight and Brown are paired.
/// </summary>
public enum GameTheme
{
	ThemeDeelight,
	ThemeCyan,
	ThemeChristmas,
	ThemeDesert,
	ThemeBeach1,
	ThemeBeach2,
	ThemeFootBall,
	ThemeBrown
}
