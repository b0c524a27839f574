using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Instance is set in Awake, so with several players the last one to wake is the one referenced.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement Instance {get;set;}

    // Create a header in the inspector to organise the variables, makes it much easier for people to navigate
    [Header("Stats")]
    [SerializeField] int max_hearts = 3;
    private int current_hearts = 3;
    /// <summary>
    /// Counts every jump including the one from the ground: with 1 there is no air jump, with 2
    /// there is one.
    /// </summary>
    [Range(1, 5)][SerializeField] int jumps_allowed = 1;

    [Header("Movement")]
    [SerializeField] float walk_speed = 5;
    [SerializeField] float run_speed = 8;
    [SerializeField] float item_holding_speed = 3;
    [SerializeField] float ground_acceleration;
    [SerializeField] float ground_deceleration;
    [SerializeField] float air_acceleration;
    [SerializeField] float air_deceleration;
    private Vector2 move_input;
    private Vector2 move_velocity;

    public bool isOnPlatform = false;
    public bool playerCanBeMoved = true;

    [SerializeField] Collider2D feet_collider;
    [SerializeField] LayerMask ground_layer;
    [SerializeField] float ground_detection_ray_length;

    [Header("Jump")]
    [SerializeField] float jump_boost_factor = 2.5f;
    [SerializeField] float fall_gravity_multiplier = 2f;
    [SerializeField] float jump_initial_velocity = 5f;
    [SerializeField] float item_holding_jump_initial_velocity = 3f;
    [SerializeField] ParticleSystem jump_bubbles;
    private bool jump_pressed;
    private bool jump_released;
    private bool run_is_held;
    private int jumps_used;
    private Vector3 last_touched_ground;
    private bool is_holding_item = false;
    private Rigidbody2D rb;
    [SerializeField] GameObject childObject;
    private bool is_grounded;
    private bool is_jumping;

    void Awake()
    {
        Instance = this;
        rb = GetComponent<Rigidbody2D>();
        current_hearts = max_hearts;
    }

    // Update is called once per frame
    void Update()
    {
        // While the player cannot be moved, the inputs keep their last values and FixedUpdate
        // keeps using them.
        if(playerCanBeMoved)
        { 
        move_input = new Vector2(Input.GetAxisRaw("Horizontal"), 0);
        jump_pressed = Input.GetButtonDown("Jump");
        jump_released = Input.GetButtonUp("Jump");

        // Jump is run in Update because GetButtonDown is only true during this frame's Update and
        // FixedUpdate could miss it.
        Jump();

        run_is_held = Input.GetKey(KeyCode.LeftShift);
        }
    }

    //Since physics are mostly dependent on framerate, used for things relating to physics engine, instead of frame dependent Update method.
    void FixedUpdate()
    {
        IsGrounded();

        if (is_grounded)
        {
            Move(ground_acceleration, ground_deceleration, move_input);
        }
        else
        {
            Move(air_acceleration, air_deceleration, move_input);
        }

        
    }

    //Checks whether the player is colliding with the ground and updates is_grounded and if they
    //have just hit the ground, reset jump count
    private void IsGrounded()
    {
        Vector2 boxCastOrigin = new Vector2(feet_collider.bounds.center.x, feet_collider.bounds.min.y);
        Vector2 boxCastSize = new Vector2(feet_collider.bounds.size.x, ground_detection_ray_length);

        // The box is the width of the feet, starts at their bottom edge and is cast down by
        // ground_detection_ray_length, hitting only ground_layer.
        RaycastHit2D hit = Physics2D.BoxCast(boxCastOrigin, boxCastSize, 0f, Vector2.down, ground_detection_ray_length, ground_layer);

        if (hit.collider != null)
        {
            // check if the collider is a platform
            if (hit.collider.CompareTag("Platform"))
            {
                isOnPlatform = true;
            }
            else
            {
                isOnPlatform = false;
            }

            // Runs only on the step of landing: the jumps are refilled and the UI shows one fewer
            // than allowed, for example 1 when jumps_allowed is 2.
            if (!is_grounded)
            {
                is_jumping = false;
                jumps_used = 0;
                UpdateJumpsUI(-1);
            }
            is_grounded = true;
        }
        else
        {
            // Last know position before the player jumps off the ground
            if (is_grounded)
            {
                // Saved on the step contact is lost, for PlaceOnGroundLast.
                last_touched_ground = transform.position;

                // Walking off an edge without jumping uses up the ground jump, so with
                // jumps_allowed 1 no jump is left in the air.
                if(!is_jumping)
                {
                    jumps_used++;
                    UpdateJumpsUI();
                }
            }
            isOnPlatform = false;
            is_grounded = false;
        }
    }

    public void IsHoldingItem(bool is_holding_item) // if the player picks up a item
    {
        this.is_holding_item = is_holding_item;
    }

    private void Move(float acceleration, float deceleration, Vector2 motion)
    {
        // if the player is moving in either direction
        if (Mathf.Abs(motion.x) > 0)
        {
            float speed;
            if (is_holding_item) // player is holding an item
            {
                speed = item_holding_speed;
            }
            else
            {
                speed = run_is_held ? run_speed : walk_speed; // the ? is a quick version of an if else statement
            }

            Vector2 target_speed = new Vector2(motion.x, 0) * speed;

            // In FixedUpdate Time.deltaTime is the fixed step, so with acceleration 10 and a 0.02
            // step the velocity closes 20% of the gap each step; values at or above 1/step reach
            // the target at once.
            move_velocity = Vector2.Lerp(rb.velocity, target_speed, acceleration * Time.deltaTime);
        }
        else
        {
            move_velocity = Vector2.Lerp(rb.velocity, new Vector2(0, rb.velocity.y), deceleration * Time.deltaTime); // Friction

        }
        // Only x is replaced, so gravity and jump velocity are kept.
        rb.velocity = new Vector2(move_velocity.x, rb.velocity.y);

        // With no input the facing direction is kept.
        if(motion.x > 0)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (motion.x < 0)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
    }

    private void PlayJumpBubbles()
    {
        // Stopping first restarts the burst even if the previous one is still playing.
        jump_bubbles.Stop();
        jump_bubbles.Play();
    }

    //Jump takes advantage of the physics engine, assigns a current velocity with rb.velocity
    private void Jump()
    {
        if (jump_pressed)
        {
            // On the ground a jump is always allowed, even if jumps_used has reached
            // jumps_allowed.
            if (is_grounded || jumps_used < jumps_allowed)
            {
                is_jumping = true;

                float intial_velocity;
                if (is_holding_item)
                {
                    intial_velocity = item_holding_jump_initial_velocity;
                }
                else
                {
                    intial_velocity = jump_initial_velocity;
                }

                rb.velocity = new Vector2(rb.velocity.x, intial_velocity);
                jumps_used += 1;
                UpdateJumpsUI();

                // Only for jumps made in the air
                if (is_grounded == false)
                {
                    PlayJumpBubbles();
                }
            }
        }

        // Code to make the gameplay feel less floaty, applying extra gravity while rising and while falling
        if (rb.velocity.y > 0)
        {
            // Adds (factor - 1) times gravity, so the total is factor times gravity, for example
            // 2.5 times while rising and 2 times while falling; nothing is added at exactly zero.
            rb.velocity += (jump_boost_factor - 1) * Physics2D.gravity.y * Time.deltaTime * Vector2.up;
        }
        else if (rb.velocity.y < 0)
        {
            rb.velocity += (fall_gravity_multiplier - 1) * Physics2D.gravity.y * Time.deltaTime * Vector2.up;
        }
    }

    /// <summary>
    /// Gives jumps back by lowering jumps_used; the UI shows jumps_allowed minus jumps_used.
    /// </summary>
    public void ReloadJumps(int amount)
    {
        jumps_used -= amount;
        UpdateJumpsUI();
    }

    private void UpdateJumpsUI(int mod = 0)
    {
        // mod changes only the shown number, never jumps_used.
        UIController.Instance.SetCurrentJumpUI((jumps_allowed - jumps_used) + mod);
    }
    private void UpdateHeartsUI()
    {
        UIController.Instance.SetCurrentHeartsUI(current_hearts);
    }

    public void TakeDamage(int damage)
    {
        current_hearts -= damage;
        UpdateHeartsUI();

        // Disabled before the reload so this object stops reading input and moving; any value at
        // or below 0 counts as dead.
        if(current_hearts <= 0)
        {
            enabled = false;
            Die();
        }
    }
    public void Die()
    {
        // Reloading the scene runs Awake again, which restores current_hearts to max_hearts.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void PlaceOnGroundLast()
    {
        transform.position = last_touched_ground;
    }
}
