using UnityEngine;

/// <summary>
/// Reads the input once per frame into static properties that PlayerMovementController reads.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static Vector2 Movement { get; private set; }
	public static bool RunIsHeld { get; private set; }
	public static bool JumpWasPressed { get; private set; }
	public static bool JumpWasReleased { get; private set; }

	private void Update()
	{
		Movement = new Vector2 ( Input.GetAxisRaw ( "Horizontal" ), 0f );
		JumpWasPressed = Input.GetButtonDown ( "Jump" );
		JumpWasReleased = Input.GetButtonUp ( "Jump" );
		RunIsHeld = Input.GetKey ( KeyCode.LeftShift );
	}
}
