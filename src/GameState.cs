/// <summary>
/// Where a round stands: the menu is up, a tap may start, a run is on, or the run has ended.
/// </summary>
public enum GameState
{
	MenuReady,
	GameReady,
	GameRun,
	GameFail
}
