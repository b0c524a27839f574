using UnityEngine;

/// <summary>
/// The bee's state machine: it patrols until a collider tagged "Player" enters its trigger, then
/// attacks until the attacking state sends it back to patrolling.
/// </summary>
public class BeeEnemy : MonoBehaviour
{
    public enum BeeStates { Patrolling, Attacking }

    [SerializeField] private BeePatrollingState patrolling_state;
    [SerializeField] private BeeAtackingState attacking_state;

    private EnemyState current_state;

    void Start()
    {
        ChangeState(BeeStates.Patrolling);
    }

    void Update()
    {
        current_state.UpdateState();
    }

    public void ChangeState(BeeStates state)
    {
        if (state == BeeStates.Attacking)
        {
            current_state = attacking_state;
        }
        else
        {
            current_state = patrolling_state;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The attacking state needs the player before its first UpdateState.
            attacking_state.SetPlayerTransform(collision.transform);
            ChangeState(BeeStates.Attacking);
        }
    }
}
