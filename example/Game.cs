using UnityEngine;

public static partial class Levels
{
	static void Game()
	{
		Go("Main Camera");
	}
}
