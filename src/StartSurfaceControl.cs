/*
 * Runs the start screen. Start hands the loadingPlayerPrefs object to GameData, loads the sound
 * and music settings into GameData and the main camera, and slides three buttons in with iTween.
 * OnEnable and OnDisable add and remove the same four click handlers. Each handler waits briefly
 * in a coroutine and then loads a scene by name. Update quits on the Android back key and scrolls
 * the snow the same way as the loading screen.
 */
using UnityEngine;
using System.Collections;
using Anysdk;

public class StartSurfaceControl : MonoBehaviour {
	
	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_Setting;
	public tk2dUIItem b_Help;
	
	public GameObject loadingPlayerPrefs;
	
	public GameObject snow;
	
	// Use this for initialization
	void Start () {
		
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;
		
		ReadPlayerPrefs();
		
		StartCoroutine(ShowMovie());
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android, the back key is reported as Escape.
			if (Input.GetKeyUp (KeyCode.Escape)) 
			{
				Quit();
			}
		}
	
		if (snow.transform.localPosition.x > 1.7f) {
			snow.transform.localPosition = new Vector3(-1.7f, snow.transform.localPosition.y, snow.transform.localPosition.z);
		} else {
			snow.transform.localPosition = new Vector3(snow.transform.localPosition.x + 2.0f * Time.deltaTime, snow.transform.localPosition.y, snow.transform.localPosition.z);
		}
	}
	
	void OnEnable()
	{
		
		b_StartGame.OnClick += this.StartGame;
		// The handler is GameData's static method, so the -= in OnDisable removes the same
		// delegate.
		b_MoreGame.OnClick += GameData.MoreGames;
		b_Setting.OnClick += this.Setting;
		b_Help.OnClick += this.OnHelp;
	}
	
	void OnDisable()
	{
		
		b_StartGame.OnClick -= this.StartGame;
		b_MoreGame.OnClick -= GameData.MoreGames;
		b_Setting.OnClick -= this.Setting;
		b_Help.OnClick -= this.OnHelp;
		
	}
	
	void StartGame()
	{
		if (GameData.isOnSound == true) {
			// The music stops so the click sound plays alone, and the 1.5 s wait gives it time to
			// finish before the scene changes.
			Camera.main.audio.Stop();
			b_StartGame.audio.volume = GameData.soundValue;
			b_StartGame.audio.Play();
			StartCoroutine(WaitAndLoadChooseLevel(1.5f));
		}else {
			StartCoroutine(WaitAndLoadChooseLevel(0.2f));
		}
	}
	
	public IEnumerator WaitAndLoadChooseLevel(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("ChooseLevel");
	}
	
	public IEnumerator WaitAndSetting(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("Setting");
	}
	
	public IEnumerator WaitAndOnHelp(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("Help");
	}
	
	private void Setting()
	{
		StartCoroutine(WaitAndSetting(0.2f));
		Debug.Log("Setting");
	}
	
	private void OnHelp()
	{
		Debug.Log("Help");
		StartCoroutine(WaitAndOnHelp(0.2f));
	}
	
	private void Quit()
	{
		Application.Quit();
	}
	
	private void ReadPlayerPrefs()
	{
		if (Application.platform == RuntimePlatform.Android) {
			GameData.isPC = false;
		}		
		
		
		
			GameData.isEnglishVersion = true;
		
		
		// The stored value only acts as an on/off flag: a missing key defaults to 2.0 and counts
		// as on, while a stored 0 counts as off. The volume itself is always set to 1.0.
		float soundValue = PlayerPrefs.GetFloat("SoundValue", 2.0f);
		if (soundValue > 1.001f) {
			GameData.isOnSound = true;
		} else {
			GameData.isOnSound = false;
		}
		GameData.soundValue = 1.0f;
		
		float bgmValue = PlayerPrefs.GetFloat("BgmValue", 2.0f);
		if (bgmValue > 1.001f) {
			GameData.isOnBgm = true;
		} else {
			GameData.isOnBgm = false;
		}
		GameData.bgmValue = 1.0f;
		
		
		// The main camera's audio source carries the background music, so the music setting is
		// applied there.
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
    }
	
	IEnumerator ShowMovie()
	{
		float m_time = 1.5f;
		// MoveFrom starts each button 1, 2 or 3 units to the right and brings it back to its
		// current position over 1.5 s, so the farther buttons move faster.
		iTween.MoveFrom(b_StartGame.gameObject, new Vector3(b_StartGame.gameObject.transform.localPosition.x+1, b_StartGame.gameObject.transform.localPosition.y, b_StartGame.gameObject.transform.localPosition.z), m_time);
		iTween.MoveFrom(b_Help.gameObject, new Vector3(b_Help.gameObject.transform.localPosition.x+2, b_Help.gameObject.transform.localPosition.y, b_Help.gameObject.transform.localPosition.z), m_time);
		iTween.MoveFrom(b_MoreGame.gameObject, new Vector3(b_MoreGame.gameObject.transform.localPosition.x+3, b_MoreGame.gameObject.transform.localPosition.y, b_MoreGame.gameObject.transform.localPosition.z), m_time);

		// The tweens run on their own, so nothing follows this yield.
		yield return new WaitForSeconds(0.0f);
	}
}
