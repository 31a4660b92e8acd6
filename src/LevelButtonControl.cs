/*
 * Shows one level-select button: on each enable it takes the level number from the button object's
 * name, reads that level's saved star grade from PlayerPrefs, then lights the matching stars and
 * decides whether the button can be clicked. SetButtonEnable hides the lock sprite and hooks
 * LoadLevel to the click, and OnDisable unhooks it again. LoadLevel records the level in GameData
 * and starts the delayed scene load.
 */
using UnityEngine;
using Anysdk;

public class LevelButtonControl : MonoBehaviour {
	
	public tk2dUIItem button;
	public tk2dSprite lockLevel;
	public tk2dSprite one;
	public tk2dSprite ten;
	
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	private int level = -1;
	private int grade = -1;
	
	void OnEnable()
	{
		// Everything after the seventh character must parse as an integer, or Convert throws; for
		// example, a name ending in "12" after a seven-character prefix gives level 12.
		level = System.Convert.ToInt32 (button.name.Substring(7));
		
		if (GameData.isDebugVersion == true) {
			// -1 means no saved record for this level. Debug builds read a separate key prefix.
			grade = PlayerPrefs.GetInt("DebugLevel" + level.ToString(), -1);
		} else {
			grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
		}
		
		switch(grade)
		{
			case -1: //Lock
				star1.spriteId = star1.GetSpriteIdByName("DarkStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
			
				// An unplayed level opens only if it is level 1 or the previous level scored more
				// than 0; a previous grade of 0 or -1 keeps it locked.
				if (level == 1 || PlayerPrefs.GetInt("Level" + (level-1).ToString(), -1) > 0)
				{
					SetButtonEnable(true);
				}
				else
				{
					SetButtonEnable(false);
				}
			break;
		
		
			case 0: //通过无星
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("DarkStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
			break;
		
		
			case 1: //通过1星
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("DarkStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
			break;
		
		
			case 2: //通过2星
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("LightStar");
				star3.spriteId = star3.GetSpriteIdByName("DarkStar");
			break;
		
		
			case 3: //通过3星
				SetButtonEnable(true);
				star1.spriteId = star1.GetSpriteIdByName("LightStar");
				star2.spriteId = star2.GetSpriteIdByName("LightStar");
				star3.spriteId = star3.GetSpriteIdByName("LightStar");
			break;
		
		
			// Grades outside -1..3 leave the star sprites and button state unchanged.
			default:
			break;
		}
		
		// Debug builds open every level after the switch, which also makes its stars visible.
		if (GameData.isDebugVersion == true){
			SetButtonEnable(true);
		}
	
	}
	
	void OnDisable()
	{
		// Pairs with the subscription in SetButtonEnable, so disabling and then enabling does not
		// stack handlers.
		button.OnClick -= this.LoadLevel;
	}
	
	private void LoadLevel()
	{
		GameData.currentLevel = level;
		GameData.InstantiateLoading();
		StartCoroutine(GameData.WaitAndLoadLevel(3.0f));
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void SetButtonEnable(bool flag)
	{
		if (flag == true)
		{
			lockLevel.renderer.enabled = false;
			// Removing first keeps exactly one LoadLevel handler, however often this runs.
			button.OnClick -= this.LoadLevel;
			button.OnClick += this.LoadLevel;
			button.enabled = true;
		}
		else
		{
			button.enabled = false;
		}
		
		star1.renderer.enabled = flag;
		star2.renderer.enabled = flag;
		star3.renderer.enabled = flag;
	}
}
