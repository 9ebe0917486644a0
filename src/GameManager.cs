/*
 * This is a game-state machine that keeps itself across scene reloads. Its path runs title →
 * how_to_play → playing, then between_floors → scene reload → frame_after_between_floors → new
 * level → playing, and waiting_for_game_over → game_over → title. One countdown,
 * fGameOverDelayTimer, is reused by every state as a delay or an input lockout. Init finds
 * GUIManager, InputManager and LevelMaker by name and runs again after reloads. The floor number
 * is static.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public GameState currentGameState;
	GUIManager myGUI;
	InputManager theInput;
	LevelMaker theLevelMaker;
	GameObject playerObject;
	PlayerMovement playerScript;
	bool bIAmTheOGManager;
	bool bInit;
	public bool bGameOverFromPlayerDeath;
	public bool bGameOverFromPlayerEthics;
	public float fGameOverDelayTimer;
	public int FinalScore;

	public static int iFloorNumber;

	public void Awake()
	{
		DontDestroyOnLoad(this);

		// If another instance already exists, this one destroys its own GameObject. The instance
		// that keeps the flag set from an earlier Awake stays.
		if (FindObjectsOfType(GetType()).Length > 1 && !bIAmTheOGManager) 
		{
			Debug.Log("I must die");
			//make sure if you Destroy the gameobject, its different from destroying the script
			Destroy(gameObject);
		}
		bIAmTheOGManager = true;
	}

	void Start()
	{
		Init();
	}

	void Init()
	{
		// These objects belong to the scene, so after a reload they must be found again. That is
		// why bInit is cleared before the later calls.
		myGUI = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		theInput = GameObject.Find("InputManager").GetComponent<InputManager>();
		theLevelMaker = GameObject.Find("LevelMaker").GetComponent<LevelMaker>();

		DontDestroyOnLoad(gameObject);

		bInit = true;

		if ( theInput == null )
		{
			Debug.Log("Init called with no theInput!");
		}
	}

	void OnGUI()
	{
		switch(currentGameState)
		{
			case GameState.title_screen:
				myGUI.UpdateTitleScreenGUI();
				break;
			case GameState.game_over:
				myGUI.UpdateGameOverGUI();
				break;
			case GameState.how_to_play:
				myGUI.UpdateHowToPlayGUI();
				break;
		}
	}

	public void AdvanceToNextFloor()
	{
		currentGameState = GameState.between_floors;
		iFloorNumber++;
		fGameOverDelayTimer = 2f;
	}

	void RemakeMapForNextFloor()
	{
		// This reloads the current scene. The next state waits 0.5 s before it finds the new scene
		// objects and builds the floor.
		Application.LoadLevel (Application.loadedLevelName);
		currentGameState = GameState.frame_after_between_floors;
		fGameOverDelayTimer = 0.5f;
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

	void Update()
	{
		if ( !bInit)
		{
			Init();
		}

		if ( fGameOverDelayTimer > 0f )
		{
			fGameOverDelayTimer -= Time.smoothDeltaTime;
		}

		GetPlayerScript();

		switch(currentGameState)
		{
			case GameState.title_screen:
				UpdateTitleScreen();
				break;
			case GameState.how_to_play:
				UpdateHowToPlay();
				break;
			case GameState.game_over:
				UpdateGameOver();
				break;
			case GameState.waiting_for_game_over:
				if ( fGameOverDelayTimer <= 0f )
				{
					GameOver();
				}
				break;
			case GameState.between_floors:
				if ( fGameOverDelayTimer <= 0f )
				{
					RemakeMapForNextFloor();
				}
				break;
			case GameState.frame_after_between_floors:
				if ( fGameOverDelayTimer <= 0f )
				{
					// This runs after the reload: it finds the scene's managers again, then builds
					// the floor for the new iFloorNumber and passes along the existing player
					// object.
					bInit = false;
					Init();

					currentGameState = GameState.playing;
					playerObject = theLevelMaker.MakeLevel(iFloorNumber, playerObject);

					// The player script is fetched again first so that the flag is cleared on the
					// player that MakeLevel returned.
					GetPlayerScript();
					playerScript.bCalledInit = false;

				}
				break;
		}
	}

	void UpdateTitleScreen()
	{
		if (theInput.InputJustPressedThisFrame(InputTypes.a) || theInput.InputJustPressedThisFrame(InputTypes.x) )
		{
			currentGameState = GameState.how_to_play;
			// Presses during the first second of the how-to-play screen are ignored, which
			// UpdateHowToPlay checks.
			fGameOverDelayTimer = 1f;
		}
	}

	void UpdateHowToPlay()
	{
		if (theInput.InputJustPressedThisFrame(InputTypes.a) || theInput.InputJustPressedThisFrame(InputTypes.x) )
		{
			if ( fGameOverDelayTimer <= 0f )
			{
				currentGameState = GameState.playing;
				playerObject = theLevelMaker.MakeLevel(iFloorNumber, playerObject);
			}
		}
	}

	void UpdateGameOver()
	{
		if (theInput.InputJustPressedThisFrame(InputTypes.a) || theInput.InputJustPressedThisFrame(InputTypes.x) )
		{
			if ( fGameOverDelayTimer <= 0f )
			{
				currentGameState = GameState.title_screen;
				bGameOverFromPlayerDeath = false;
				bGameOverFromPlayerEthics = false;
				Application.LoadLevel(Application.loadedLevelName);
				// Init runs again on the next Update, after the reloaded scene is in place.
				bInit = false;
			}
		}
	}

	public void GameOver()
	{
		//save final score... 
		FinalScore = playerScript.iScore;

		//kill player!
		iFloorNumber = 0;
		Destroy(playerScript.gameObject);
		currentGameState = GameState.game_over;
		// This gives a 3 s lockout before a press returns to the title.
		fGameOverDelayTimer = 3f;
	}
}
