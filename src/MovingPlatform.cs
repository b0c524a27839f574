/*
 * Moves a platform back and forth between two points forever, pausing three seconds at each end.
 * Start runs a loop that waits for each MovePlatform and WaitAtEndpoint call to finish before
 * starting the next. While moving, isMoving is set, and the player's movement component is turned
 * off if the player stands on the platform. On arrival it is turned back on and the direction
 * flips.
 */
using System.Collections;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    [SerializeField] protected Transform platform;
    [SerializeField] protected Transform startPoint; 
    [SerializeField] protected Transform endPoint; 
    public bool movingToEnd = true; 
    public float speed = 3f; 
    protected bool isMoving = false;

    private void Start()
    {
        StartCoroutine(AlternatingCoroutines());
    }

    IEnumerator AlternatingCoroutines()
    {
        while (true)
        {
            yield return StartCoroutine(MovePlatform());
            yield return StartCoroutine(WaitAtEndpoint());
        }
    }

    protected IEnumerator MovePlatform()
    {
        isMoving = true;
        if (PlayerMovement.Instance.isOnPlatform)
        {
            PlayerMovement.Instance.enabled = false;
        }
        Transform target = movingToEnd ? endPoint : startPoint;

        // Each frame moves at most speed times frame time toward the target. For example, speed 3
        // at 60 frames per second gives 0.05 units per frame, until the gap is under 0.01.
        while (Vector3.Distance(platform.position, target.position) > 0.01f)
        {
            platform.position = Vector3.MoveTowards(platform.position, target.position, speed * Time.deltaTime);
            yield return null; 
        }

        // Snapping removes the leftover gap of up to 0.01, so repeated trips do not drift.
        platform.position = target.position;
        PlayerMovement.Instance.enabled = true;
        // Flipping here makes the next MovePlatform call head back to the other point.
        movingToEnd = !movingToEnd;
        isMoving = false;
    }

    protected IEnumerator WaitAtEndpoint()
    {
        yield return new WaitForSeconds(3f);
        if (PlayerMovement.Instance.isOnPlatform)
        {
            PlayerMovement.Instance.enabled = false;
        }
    }
}
