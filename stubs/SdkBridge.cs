// Stand-in for the native store and game-centre bridge: the store has no products to sell (nothing is
// ever paid) and the player is not signed in to a game centre.
using System;
using System.Collections;

public static class SdkBridge
{
	public static readonly Func<object> PAY_GetAllProductPrice = () => new Hashtable();

	public static readonly Action GC_ShowLeaderboard = () => Console.WriteLine("leaderboard: not signed in");
}
