/*
 * Keyboard and gamepad are polled once per Update into arrays indexed by InputTypes. One array
 * holds what is held now and another holds what was first pressed this frame, found by comparing
 * with the previous frame. Each new press is also pushed into a short history with the newest
 * entry at index 0, and every entry's age grows each frame. IsThisInputDoubleTapped reads the two
 * newest entries. The arrays are sized in Start.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	public class InputCommandRecord
	{
		public float fTimeSinceInput;
		public InputTypes inputType;
	}

	bool[] commandsDown;
	bool[] oldCommandsDown;
	bool[] pressedThisFrameCommands;
	float joystickY;
	float joystickX;

	public int iMaxQueuedCommands = 5;
	InputCommandRecord[] commandQueue;

	void Start()
	{
		// One slot per InputTypes value below MAX.
		commandsDown = new bool[(int)InputTypes.MAX];
		oldCommandsDown = new bool[(int)InputTypes.MAX];
		pressedThisFrameCommands = new bool[(int)InputTypes.MAX];

		commandQueue = new InputCommandRecord[iMaxQueuedCommands];
	}

	void OnGUI()
	{
	}

	void Update()
	{
		// update all the time on all commands
		foreach ( InputCommandRecord icr in commandQueue )
		{
			if ( icr != null )
			{
				icr.fTimeSinceInput += Time.deltaTime;
			}
		}

		CollectInputThisFrame();
	}

	public bool IsThisInputDoubleTapped(InputTypes keypress)
	{
		if ( !commandsDown[(int)keypress] )
		{
			// current key isn't pressed? return false
			return false;
		}

		// Slots stay null until that many presses have been recorded.
		if ( commandQueue[0] == null || commandQueue[1] == null )
		{
			// not enough history to check for a double tap
			return false;
		}

		// The two newest entries must both be this input, and the older one must be less than 0.5
		// s old.
		if ( commandQueue[0].inputType == keypress && commandQueue[0].inputType == commandQueue[1].inputType 
			&& commandQueue[1].fTimeSinceInput < 0.5f ) // 0.5 means half a second
		{
			return true;
		}

		return false;
	}

	public bool InputHeldThisTurn(InputTypes keypress)
	{
		return commandsDown[(int)keypress];
	}

	public bool InputJustPressedThisFrame(InputTypes keypress)
	{
		return pressedThisFrameCommands[(int)keypress];
	}

	void CollectInputThisFrame()
	{
		if ( Input.GetKey(KeyCode.Escape) == true )
		{
			Application.Quit();
		}

		joystickX = Input.GetAxis("Horizontal");
		joystickY = Input.GetAxis("Vertical");

		for (int iCommandsPressed = 0; iCommandsPressed < (int)InputTypes.MAX; iCommandsPressed += 1)
		{
			// Every slot is cleared and then rebuilt from the devices each frame. An axis counts
			// as a direction past ±0.5.
			commandsDown[iCommandsPressed] = false;
			pressedThisFrameCommands[iCommandsPressed] = false;
		}

		commandsDown[(int)InputTypes.up]	= (joystickY > 0.5f) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
		commandsDown[(int)InputTypes.down]	= (joystickY < -0.5f) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
		commandsDown[(int)InputTypes.left]	= (joystickX < -0.5f) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
		commandsDown[(int)InputTypes.right]	= (joystickX > 0.5f) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);

		commandsDown[(int)InputTypes.a]	    = Input.GetButton("Jump");
		commandsDown[(int)InputTypes.x]		= Input.GetButton("Fire1") || Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.RightShift) || Input.GetKey (KeyCode.Space);
		commandsDown[(int)InputTypes.y]     = Input.GetButton("Fire2");
		commandsDown[(int)InputTypes.b]     = Input.GetButton("Fire3") || Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.RightAlt);

		bool bIdling = true;
		// Walks the enum range from up to left and assumes the four directions sit
		// together there.
		for ( int iDirection = (int)InputTypes.up; iDirection <= (int)InputTypes.left; iDirection += 1)
		{
			if ( commandsDown[iDirection] == true)
			{
				bIdling = false;
			}
		}
		// NO_INPUT goes true when no direction is held, so returning to idle also counts as a fresh
		// press and enters the history.
		commandsDown[(int)InputTypes.NO_INPUT] = bIdling;


		// A slot is marked just pressed only on the frame it goes from false to true. The old
		// state is saved after the comparison so the next frame can compare against it.
		for ( int i = 0; i < (int)InputTypes.MAX; i += 1)
		{
			if ( commandsDown[i] == true && oldCommandsDown[i] == false )
			{
				pressedThisFrameCommands[i] = true;

				InputCommandRecord icr = new InputCommandRecord();
				icr.inputType = (InputTypes)i;
				icr.fTimeSinceInput = 0;
				QueueInputCommand(icr);
			}

			oldCommandsDown[i] = commandsDown[i];
		}
	}

	void QueueInputCommand(InputCommandRecord icr)
	{
		// A NO_INPUT entry at the front is replaced instead of pushed down, so idling never keeps
		// two taps apart. For example, press right, release, then press right again: the history
		// goes from [NO_INPUT, right] to [right, right], which is a double tap if the older one is
		// under 0.5 s old. Otherwise every entry shifts back by one and the oldest is dropped.
		if (commandQueue[0] != null && commandQueue[0].inputType == InputTypes.NO_INPUT)
		{
			commandQueue[0] = icr;
		}
		else
		{
			for ( int i = iMaxQueuedCommands - 1; i > 0; i -= 1 )
			{
				commandQueue[i] = commandQueue[i - 1];
			}

			commandQueue[0] = icr;
		}
	}
}
