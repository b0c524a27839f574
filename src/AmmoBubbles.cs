using UnityEngine;

// The AmmoBubbles class holds the player's bubbles and shoots them
public class AmmoBubbles : MonoBehaviour
{
	// The number of bubbles left and how fast a shot bubble flies
	[SerializeField] int bubbles = 5;
	[SerializeField] float bubble_speed = 6f;

	// This method spends one bubble and launches it from the player toward target; with none left it does nothing
	public void Shoot(Vector2 target)
	{
		if (bubbles <= 0)
		{
			return;
		}
		bubbles--;

		GameObject bubble = new GameObject ( "Bubble" );
		bubble.transform.position = transform.position;
		Rigidbody2D rb = bubble.AddComponent<Rigidbody2D> ();
		// The bubble does not fall, it only flies toward target
		rb.gravityScale = 0f;
		rb.velocity = (target - (Vector2)transform.position).normalized * bubble_speed;
	}
}
