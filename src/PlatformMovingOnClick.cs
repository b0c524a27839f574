using UnityEngine;

public class PlatformMovingOnClick : MovingPlatform
{
    /// <summary>
    /// This empty Start replaces the base loop, so this platform moves only when clicked.
    /// </summary>
    private void Start()
    {

    }

    public void OnButtonClick() // this is to attach the function to the game object that you want as a button
    {
        // Clicks during a move are ignored; each accepted click moves one way.
        if (!isMoving)
        {
            StartCoroutine(MovePlatform());
        }
    }
}
