/*
 * Chases the player each update at a fixed speed and returns the bee to patrolling once it strays
 * too far from its route origin or from the player. SetPlayerTransform must be called before the
 * first UpdateState.
 */
using UnityEngine;

public class BeeAtackingState : EnemyState
{
    [SerializeField] private BeeEnemy enemy;
    [SerializeField] private float max_distance_from_spawn;
    [SerializeField] private float max_distance_to_player;
    [SerializeField] private Transform route_parent;
    [SerializeField] private float attacking_speed;

    private Transform player_transform;
    private Rigidbody2D rb;

    public void SetPlayerTransform(Transform player)
	{
        player_transform = player;
	}

	void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // MoveTowards never overshoots the player; a speed of 3 at 0.02 seconds per frame moves
        // 0.06 units.
        this.transform.position = Vector3.MoveTowards(this.transform.position, player_transform.position, attacking_speed * Time.deltaTime);

        // Distances are measured after this frame's move, and exceeding either limit alone ends
        // the chase.
        if(Vector2.Distance(this.transform.position, route_parent.position) > max_distance_from_spawn || Vector2.Distance(this.transform.position, player_transform.position) > max_distance_to_player)
		{
            Debug.Log($"spawn: {Vector2.Distance(this.transform.position, route_parent.position)}");
            Debug.Log($"player: {Vector2.Distance(this.transform.position, player_transform.position)}");
            enemy.ChangeState(BeeEnemy.BeeStates.Patrolling);
        }
    }
}
