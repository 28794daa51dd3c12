/// <summary>
/// Sound effects that SoundManager.PlaySoundByType knows.
/// </summary>
public enum GameSoundType
{
	TapTapStart,
	PlayerDie,
	UIScrollTap,
	UIGetWing,
	UIGachaResult,
	ClickButton,
	CoinDown,
	GetCoin,
	CoinInHole,
	UIBanner,
	UIOpenGift,
	NewScore,
	FootStep
}
