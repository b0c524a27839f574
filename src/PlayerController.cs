using UnityEngine;
using UnityEngine.SceneManagement;

// The PlayerController class handles player input and actions in the game
public class PlayerController : MonoBehaviour
{
	// These variables hold references to different GameObjects, representing the item the player is currently holding, the item they can grab,
	// and the parent object that holds the item
	public GameObject itemHolding;
	public GameObject itemToGrab;
	public GameObject itemHoldParent;

	// These are references to other game components, PlayerMovement and AmmoBubbles,
	// which will be used to modify the player's behavior
	[SerializeField] PlayerMovement player_movement;
	[SerializeField] AmmoBubbles ammo_bubbles;

	void Update()
	{
		// Checks if the player presses the "E" key and is currently holding an item
		if (Input.GetKeyDown ( KeyCode.E ) && itemHolding != null)
		{
			// Debug message to indicate that the "E" key was pressed
			Debug.Log ( "E" );
			// Calls the ReleaseItem() method to release the item the player is holding
			ReleaseItem ();
		}
		// Checks if the player presses the "E" key and there is an item to grab
		if (Input.GetKeyDown ( KeyCode.E ) && itemToGrab != null)
		{
			// Debug message to indicate that the "E" key was pressed
			Debug.Log ( "E" );
			// Calls the GrabItem() method to grab the item
			GrabItem ();
		}

		// This checks if the player clicks the mouse
		if (Input.GetMouseButtonDown ( 0 ))
		{
			// This gets the world space coordinates of the player's mouse click and sends it to the Shoot method of the AmmoBubbles script
			Vector2 mousePos = Camera.main.ScreenToWorldPoint ( Input.mousePosition );
			Debug.Log ( "Clicked on: " + mousePos );
			ammo_bubbles.Shoot ( mousePos );
		}
	}

	// This method handles the logic for grabbing an item
	public void GrabItem()
	{
		// This sets the parent of the item to the player's item holding position
		itemToGrab.transform.SetParent ( itemHoldParent.transform );
		// This sets the position of the item to (0, 0, 0) relative to the itemHoldParent
		itemToGrab.transform.localPosition = Vector2.zero;
		// This sets the item held by the player to the item grabbed
		itemHolding = itemToGrab;
		// This disables the box colliders for the item grabbed
		foreach (BoxCollider2D boxCollider in itemHolding.GetComponentsInChildren<BoxCollider2D> ())
		{
			boxCollider.enabled = false;
		}
		// This disables the rigidbody simulation for the item grabbed
		foreach (Rigidbody2D rb in itemHolding.GetComponentsInChildren<Rigidbody2D> ())
		{
			rb.simulated = false;
		}

		// Switches movement to item_holding_speed and item_holding_jump_initial_velocity.
		player_movement.IsHoldingItem ( true );
	}

	// This method handles the logic for releasing an item
	public void ReleaseItem()
	{
		// This enables the box colliders for the item that will be released
		foreach (BoxCollider2D boxCollider in itemHolding.GetComponentsInChildren<BoxCollider2D> ())
		{
			boxCollider.enabled = true;
		}
		// This enables the rigidbody simulation for the item that will be released
		foreach (Rigidbody2D rb in itemHolding.GetComponentsInChildren<Rigidbody2D> ())
		{
			rb.simulated = true;
		}
		// This sets the parent of the item held to null, letting it behave on its own again
		itemHolding.transform.SetParent ( null );
		// This sets the item held to be null
		itemHolding = null;

		player_movement.IsHoldingItem ( false );
	}

	// An item tagged "Item" that enters the player's trigger is the item they can grab
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag ( "Item" ))
		{
			itemToGrab = collision.gameObject;
		}
	}

	// When that item leaves, including when grabbing it disables its colliders, there is none to grab
	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.gameObject == itemToGrab)
		{
			itemToGrab = null;
		}
	}
}
