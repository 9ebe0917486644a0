/*
 * This draws the in-game HUD from OnGUI: a black top strip, health hearts, an ethics label, a
 * frustration bar and the score. All of these values come from the PlayerMovement found by the
 * name "PlayerMans". It also has title, how-to-play and game-over screen methods that another
 * component's OnGUI calls. A single shared GUIStyle is changed before each piece of text (font
 * size, colour) and set back afterward, so the order of draws matters. fWarningTimer goes from 0
 * to 1 each second and drives both the low-ethics blink and the title prompt's pulse.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// This only advances on Repaint events, because OnGUI can run several times a frame. Once it
	/// passes 1, one is subtracted, so it cycles through 0 to 1 about once per second.
	/// </summary>
	float fWarningTimer;
	public PlayerMovement playerScript;
	public Texture blackTile;
	public GUIStyle myStyle;

	public Texture heartFull, heartHalf, heartEmpty;

	public Texture frustrationBox;
	public Texture frustrationFill;

	public Texture how2Play;

	public float fNewFloorTimer;
	public int iFloorNumber;

	string GetProtip()
	{
		switch ( iFloorNumber )
		{
			case 1: return "Advance to the end of the hall, dispense justice.";
			case 2: return "Hold up while jumping to reach higher floors";
			case 3: return "Beware Social Justice Paladins and their shields!";
			case 4: return "Soothing Social Justice Bards ease your frustration...";
			case 5: return "Harriers, Wizards, Sharpshooters! Fight on!";
			case 6: return "From on here out, true danger awaits!";
			default: return string.Empty;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Overridable to find player script when instantiated.
	/// </summary>
	/// <returns><c>true</c>, if player script was gotten, <c>false</c> otherwise.</returns>
	protected virtual bool GetPlayerScript()
	{
		GameObject go = GameObject.Find("PlayerMans");
		if ( go != null )
		{
			playerScript = go.GetComponent<PlayerMovement>();
		}

		return (playerScript != null);
	}

	void OnGUI()
	{
		myStyle.fontSize = 18;

		if ( Event.current.type == EventType.Repaint )
			fWarningTimer += Time.smoothDeltaTime;
		if ( fWarningTimer > 1)
		{
			fWarningTimer--;
		}

		// TOP PANEL
		GUI.DrawTexture(new Rect(0, 0, 2000, 64), blackTile);

		// The top strip is drawn even before the player is found, but everything below reads
		// playerScript.
		if ( playerScript == null )
		{
			if ( GetPlayerScript() == false )
			{
				// no players script? no fun!
				return;
			}
		}

		// The hall banner shows only while GameManager's countdown is running; OnGUI may run
		// several times a frame, so it drains on the repaint pass alone.
		if ( fNewFloorTimer > 0 )
		{
			if ( Event.current.type == EventType.Repaint )
				fNewFloorTimer -= Time.smoothDeltaTime;

			// WAVE BOX
			myStyle.fontSize = 32;
			DrawWithOutline(new Rect(8f, 70f, 600f, 32f), "Hall #" + iFloorNumber, myStyle, Color.black);

			myStyle.fontSize = 18;

			string sProtip = GetProtip();
			if ( sProtip != null )
			{
				DrawWithOutline(new Rect(8f, 120f, 600f, 32f), sProtip, myStyle, Color.black);
			}
		}

		// HEALTH BOX
		GUI.Label(new Rect(4f, 4f, 100f, 32f), "Health", myStyle);
		// There are two rows of five hearts, and each heart stands for 100 health, with heart n
		// having a threshold of n * 100. A heart is full at or above its threshold, half if health
		// is above the previous threshold, and empty otherwise. For example, with 250 health,
		// hearts one and two are full, heart three is half (250 > 200), and the other seven are
		// empty.
		int iHeartSpace = 20;
		float fCheckHealth = 100;
		for ( int y = 24; y < 24 + (iHeartSpace * 2); y+= iHeartSpace )
		{
			for ( int x = 4; x < 4 + (iHeartSpace * 5); x+= iHeartSpace )
			{
				if ( playerScript.fHealth >= fCheckHealth )
				{
					GUI.DrawTexture(new Rect(x, y, iHeartSpace, iHeartSpace), heartFull);
				}
				else if ( playerScript.fHealth > (fCheckHealth - 100) )
				{
					GUI.DrawTexture(new Rect(x, y, iHeartSpace, iHeartSpace), heartHalf);
				}
				else
				{
					GUI.DrawTexture(new Rect(x, y, iHeartSpace, iHeartSpace), heartEmpty);
				}

				fCheckHealth += 100;
			}
		}

		// ETHICS BOX
		GUI.Label(new Rect(200f, 4f, 100f, 32f), "Ethics:", myStyle);

		bool bChangeWasPositive = false;
		bool bShowWarning = false;
		float fRecentEthicsChange = 0f;
		string sEthicsString;

		// The call fills in the three ref values, which are how recent the change was, whether it
		// was a gain, and whether to warn.
		sEthicsString = playerScript.GetEthicsStringFromScore(ref fRecentEthicsChange, ref bChangeWasPositive, ref bShowWarning);

		Color ethicsColor = Color.white;
		// Low ethics alternates the colour every half second between two red/yellow blends,
		// which reads as a blink.
		if ( bShowWarning )
		{
			if ( fWarningTimer >= 0.5f )
			{
				// Color.Lerp clamps t to 0..1. With fRecentEthicsChange at 0, this half gives t =
				// -1, which is plain red, and the other half gives t = 0, which is plain yellow,
				// so the label alternates red and yellow.
				ethicsColor = Color.Lerp(Color.red, Color.yellow, (fRecentEthicsChange - 0.5f) / 0.5f);
			}
			else
			{
				ethicsColor = Color.Lerp(Color.yellow, Color.red, (fRecentEthicsChange) / 0.5f);
			}
		}
		else if ( fRecentEthicsChange > 0 )
		{
			if ( bChangeWasPositive )
			{
				// Cyan after a recent gain, red after a recent loss; fRecentEthicsChange 0 leaves
				// white.
				ethicsColor = Color.Lerp(Color.white, Color.cyan, fRecentEthicsChange);
			}
			else
			{
				ethicsColor = Color.Lerp(Color.white, Color.red, fRecentEthicsChange);
			}
		}



		// The colour is set only for this label and then put back to white so the later labels are
		// not tinted.
		myStyle.normal.textColor = ethicsColor;
		GUI.Label(new Rect(200f, 32f, 100f, 32f), sEthicsString, myStyle);
		myStyle.normal.textColor = Color.white;

		// FRUSTRATION BOX
		GUI.Label(new Rect(480f, 4f, 100f, 32f), "Frustration", myStyle);
		GUI.DrawTexture(new Rect(480f, 30f, 200f, 32f), frustrationBox);
		// A frustration of 100 fills 180 px of the 200 px box, starting 12 px in. For example, 50
		// gives a 90 px fill.
		float fFrust = (playerScript.fFrustration / 100f) * 180f;
		GUI.DrawTexture(new Rect(492f, 34f, fFrust, 24f), frustrationFill);

		// SCORE BOX
		GUI.Label(new Rect(720f, 4f, 100f, 32f), "Score", myStyle);
		GUI.Label(new Rect(720f, 32f, 100f, 32f), playerScript.iScore.ToString(), myStyle);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void UpdateTitleScreenGUI()
	{
		myStyle.fontSize = 48;

		GUI.Label(new Rect(16f, 70f, 300f, 55f), "WRECKBEARD", myStyle);

		myStyle.fontSize = 24;

		GUI.Label(new Rect(16f, 120f, 300f, 55f), "Men's Rights Arcanist", myStyle);
		GUI.Label(new Rect(16f, 160f, 300f, 55f), "Blood on the Con Floor:", myStyle);
		GUI.Label(new Rect(16f, 200f, 300f, 55f), "The Un-Convention Hall Weapon", myStyle);

		// fWarningTimer is the lerp factor here, so the prompt fades from blue to cyan and snaps
		// back once per cycle.
		DrawWithOutline(new Rect(16f, 300f, 300f, 55f), "Gamepad A or Space to Alpha Up!", myStyle, Color.Lerp(Color.blue, Color.cyan, fWarningTimer));

		myStyle.fontSize = 18;
		GUI.Label(new Rect(16f, 490f, 300f, 55f), "Alex Example", myStyle);
		GUI.Label(new Rect(16f, 510f, 300f, 55f), "Twitter @example_dev", myStyle);
		GUI.Label(new Rect(16f, 530f, 300f, 55f), "Ludum Dare #32 | 48 Hour Game Jam | 17-19 April 2015", myStyle);
		GUI.Label(new Rect(16f, 550f, 300f, 55f), "Theme: 'An Unconventional Weapon'", myStyle);

	}

	public void UpdateHowToPlayGUI()
	{
		GUI.DrawTexture(new Rect(64f, 70f, 800f, 600f), how2Play);
	}

	public void UpdateGameOverGUI()
	{
		myStyle.fontSize = 48;

		DrawWithOutline(new Rect(16f, 100f, 300f, 55f), "GAME OVER", myStyle, Color.black);

		myStyle.fontSize = 24;

		// The game manager is looked up by name on every call and supplies the saved score and the
		// reason the game ended.
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		DrawWithOutline(new Rect(16f, 160f, 300f, 32f), "Final Score " + gm.FinalScore, myStyle, Color.black);

		if ( gm.bGameOverFromPlayerDeath )
		{
			DrawWithOutline(new Rect(16f, 300f, 600f, 32f), "Killed in the name of Men's Rights.", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 340f, 600f, 32f), "The legend will never die.", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 380f, 600f, 32f), "Collect Red Pills to regain health.", myStyle, Color.black);
		}
		else
		{
			DrawWithOutline(new Rect(16f, 300f, 600f, 32f), "Your Ethics have become INDEFENSIBLE.", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 340f, 600f, 32f), "A true Nice Guy would never hurt a lady!", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 380f, 600f, 32f), "Do not damage M'Ladies,", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 420f, 600f, 32f), "just touch them without asking.", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 460f, 600f, 32f), "Collect Corrupt Journalism", myStyle, Color.black);
			DrawWithOutline(new Rect(16f, 500f, 600f, 32f), "to restore your Ethics.", myStyle, Color.black);
		}

		myStyle.normal.textColor = Color.white;
	}
		
	public void DrawWithOutline(Rect position, string text, GUIStyle style, Color outColor)
	{
		// The text is drawn four times, offset one pixel left, right, up and down, in the outline
		// colour. It is then drawn once in its original place in the style's own colour. The
		// offsets add up to zero, so the final label lands on the given position.
		Color oldColor = style.normal.textColor;
		style.normal.textColor = outColor;

		position.x -= 1;
		GUI.Label(position, text, style);
		position.x += 2;
		GUI.Label(position, text, style);
		position.x -= 1;
		position.y -= 1;
		GUI.Label(position, text, style);
		position.y += 2;
		GUI.Label(position, text, style);
		position.y -= 1;

		style.normal.textColor = oldColor;
		GUI.Label(position, text, style);
	}
}
