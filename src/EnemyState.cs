using UnityEngine;

/// <summary>
/// One state of an enemy's state machine; the enemy runs UpdateState once per frame while this is its
/// current state.
/// </summary>
public class EnemyState : MonoBehaviour
{
    public virtual void UpdateState()
    {
    }
}
