/*
 * Static state shared across scenes: sound and music settings, the current level and the loading
 * widget's prefab. InstantiateLoading puts a copy of that prefab into the scene, so the prefab
 * must be set first. WaitAndLoadLevel is a coroutine that waits, then asks for the "Game" scene.
 */
using UnityEngine;
using System.Collections;

public class GameData {
	
	public static bool isDebugVersion = false;
	public static bool isPC = true;
	public static bool isEnglishVersion;
	public static bool isOnSound;
	public static bool isOnBgm;
	public static float soundValue;
	public static float bgmValue;
	public static int currentLevel;
	
	// The loading widget's prefab, handed in by the start screen
	public static GameObject loadingPlayerPrefs;
	
	public static string moreGamesURL = "http://games.example/more";
	
	public static void InstantiateLoading()
	{
		Object.Instantiate(loadingPlayerPrefs);
	}
	
	public static IEnumerator WaitAndLoadLevel(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("Game");
	}
	
	public static void MoreGames()
	{
		Application.OpenURL(moreGamesURL);
	}
}
