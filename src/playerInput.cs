/*
 * Reads the player's key bindings each frame and drives shipFrame. The movement keys give -1, 0 or
 * 1 per axis and fall back to Unity's Horizontal and Vertical axes only when both sums are 0; both
 * values go to impulse and wing negated. Fire keeps shooting on while it is held, and Special and
 * Change act once per press.
 */
using UnityEngine;

public class playerInput : MonoBehaviour {
    //player
    //parameters
    public float maxVelocity = 0.5f;
    private shipFrame frame;

    private bool blockBombRepeat;
    private bool blockChangeRepeat;

    // Use this for initialization
    void Start () {
        frame = gameObject.GetComponent<shipFrame>();
        frame.shootDirection = 1;
    }
	
	// Update is called once per frame
	void Update () {
        float HorizontalFrame = 0f;
        float VerticalFrame = 0f;

        KeyBinding kbRight = InputMap.GetKeyBinding(KeyAction.Right);
        KeyBinding kbLeft = InputMap.GetKeyBinding(KeyAction.Left);
        KeyBinding kbForward = InputMap.GetKeyBinding(KeyAction.Forward);
        KeyBinding kbBack = InputMap.GetKeyBinding(KeyAction.Back);

        HorizontalFrame = (kbRight.GetKey() ? 1 : 0) + (kbLeft.GetKey() ? -1 : 0);
        VerticalFrame = (kbForward.GetKey() ? 1 : 0) + (kbBack.GetKey() ? -1 : 0);
       
        // Opposite keys held together cancel to 0, which also brings in the axis fallback.
        if (HorizontalFrame == 0 && VerticalFrame == 0)
        {
           HorizontalFrame = UnityEngine.Input.GetAxis("Horizontal");
           VerticalFrame = UnityEngine.Input.GetAxis("Vertical");
        }

        frame.impulse(-VerticalFrame);

        frame.wing(-HorizontalFrame);

        KeyBinding kbShoot = InputMap.GetKeyBinding(KeyAction.Fire);
        
        if (kbShoot.GetKey())
        {
            frame.shooting = true;
        }
        else
        {
            frame.shooting = false;
        }

        KeyBinding kbBomb = InputMap.GetKeyBinding(KeyAction.Special);
        // blockBombRepeat is cleared on release, so bombing is true for at most the frame of a new
        // press and false on every other frame.
        if (kbBomb.GetKeyUp())
        {
            blockBombRepeat = false;
        }

        if (kbBomb.GetKeyDown() && !blockBombRepeat)
        {
            blockBombRepeat = true;
            frame.bombing = true;
        }
        else
        {
            frame.bombing = false;
        }

        KeyBinding kbChange = InputMap.GetKeyBinding(KeyAction.Change);
        if (kbChange.GetKeyUp())
        {
            blockChangeRepeat = false;
        }

        if (kbChange.GetKeyDown() && !blockChangeRepeat)
        {
            frame.changeBomb();
            blockChangeRepeat = true;
        }
	}
}
