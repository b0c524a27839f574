using UnityEngine;

public class BeePatrollingState : EnemyState
{
    [SerializeField] private Transform route_parent;
    [SerializeField] private float patrolling_speed;

    private int current_point;

    public override void UpdateState()
    {
        base.UpdateState();

        // The route's points are the children of route_parent, visited one after the other and
        // round again.
        Transform target = route_parent.GetChild(current_point);
        this.transform.position = Vector3.MoveTowards(this.transform.position, target.position, patrolling_speed * Time.deltaTime);

        if (Vector2.Distance(this.transform.position, target.position) < 0.01f)
        {
            current_point = (current_point + 1) % route_parent.childCount;
        }
    }
}
