/*
 * Logs a message whenever a collider tagged "Player" enters or leaves this object's 2D trigger. It
 * changes no state.
 */
using UnityEngine;

public class PlayerOnMovingPlatformCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Debug.Log("Player is on the platform");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Debug.Log("Player is off the platform");
        }
    }
}
