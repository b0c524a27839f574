/*
 * Drives a 2D character's rigidbody from InputManager input, using values in MoveStats. Update
 * counts down the jump-buffer and coyote timers, then decides when a jump starts, is cut short or
 * lands, adjusting VerticalVelocity. FixedUpdate box-casts for ceiling and ground, runs
 * VerticalVelocity through apex hang, jump cut and gravity, and writes it into the rigidbody's y
 * velocity. Move separately eases the x velocity toward walk or run speed. Both halves share the
 * jump state fields, so JumpChecks acts on the grounded result of the latest physics step.
 */
using System;
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
	[Header("References")]
	public PlayerMovementStats MoveStats;
	[SerializeField] private Collider2D _feet_collider;
	[SerializeField] private Collider2D _body_collider;

	private Rigidbody2D _rb;

	// Movement vars
	public float VerticalVelocity { get; private set; }
	private Vector2 _move_velocity;
	/// <summary>
	/// Kept in step with the transform's 180-degree yaw by Turn, so the sprite faces the way it
	/// last moved.
	/// </summary>
	public bool _is_facing_right;

	// Collision check vars
	private RaycastHit2D _ground_hit;
	private RaycastHit2D _head_hit;
	private bool _is_grounded;
	private bool _bumped_head;

	//Jump vars
	private bool _is_jumping;
	private bool _is_fast_falling;
	private bool _is_falling;
	private float _fast_fall_time;
	private float _fast_fall_release_speed;
	private int _number_of_jumps_used;

	//Apex vars
	private float _apex_point;
	private float _time_past_apex_threshold;
	private bool _is_past_apex_threshold;
	private float _jump_buffer_timer;
	private bool _jump_released_during_buffer;
	private float _coyote_timer;

	private void Awake()
	{
		_is_facing_right = true;
		_rb = GetComponent<Rigidbody2D> ();
	}

	private void Update()
	{
		CountTimers ();
		JumpChecks ();
	}

	private void FixedUpdate()
	{
		CollisionChecks ();
		Jump ();

		if (_is_grounded)
		{
			Move ( MoveStats.GroundAcceleration, MoveStats.GroundDeceleration, InputManager.Movement );
		}
		else
		{
			Move ( MoveStats.AirAcceleration, MoveStats.AirDeceleration, InputManager.Movement );
		}
	}

	private void Move(float acceleration, float deceleration, Vector2 move_input)
	{
		if (move_input != Vector2.zero)
		{
			TurnCheck ( move_input );

			Vector2 target_velocity = Vector2.zero;
			if (InputManager.RunIsHeld)
			{
				target_velocity = new Vector2 ( move_input.x, 0f ) * MoveStats.MaxRunSpeed;
			}
			else
			{
				target_velocity = new Vector2 ( move_input.x, 0f ) * MoveStats.MaxWalkSpeed;
			}

			// The blend factor is acceleration times the fixed step. For example, acceleration 10
			// at a 0.02 step gives 0.2, so each step closes a fifth of the gap to the target
			// speed.
			_move_velocity = Vector2.Lerp ( _move_velocity, target_velocity, acceleration * Time.fixedDeltaTime );
			_rb.velocity = new Vector2 ( _move_velocity.x, _rb.velocity.y );
		}
		else
		{
			// With no input, it slows from the rigidbody's actual velocity toward zero; only the x
			// part is kept.
			_move_velocity = Vector2.Lerp ( _rb.velocity, Vector2.zero, deceleration * Time.fixedDeltaTime );
			_rb.velocity = new Vector2 ( _move_velocity.x, _rb.velocity.y );
		}
	}
	private void TurnCheck(Vector2 move_input)
	{
		if (_is_facing_right && move_input.x < 0)
		{
			Turn ( false );
		}
		else if (!_is_facing_right && move_input.x > 0)
		{
			Turn ( true );
		}
	}
	private void Turn(bool turn_right)
	{
		if (turn_right)
		{
			_is_facing_right = true;
			transform.Rotate ( 0f, 180f, 0f );
		}
		else
		{
			_is_facing_right = false;
			transform.Rotate ( 0f, -180f, 0f );
		}
	}

	private void BumpedHead()
	{
		// The box sits on top of the body collider, centred on the feet, and its width is scaled
		// by HeadWidth.
		Vector2 boxcast_origin = new Vector2 ( _feet_collider.bounds.center.x, _body_collider.bounds.max.y );
		Vector2 boxcast_size = new Vector2 ( _feet_collider.bounds.size.x * MoveStats.HeadWidth, MoveStats.HeadDetectionRayLength );

		_head_hit = Physics2D.BoxCast( boxcast_origin, boxcast_size, 0f, Vector2.up, MoveStats.HeadDetectionRayLength, MoveStats.GroundLayer );
		if (_head_hit.collider != null)
		{
			_bumped_head = true;
		}
		else
		{
			_bumped_head = false;
		}
	}

	private void CollisionChecks()
	{
		BumpedHead ();
		IsGrounded ();
	}

	private void IsGrounded()
	{
		Vector2 boxcast_origin = new Vector2 ( _feet_collider.bounds.center.x, _feet_collider.bounds.min.y );
		Vector2 boxcast_size = new Vector2 ( _feet_collider.bounds.size.x, MoveStats.GroundDetectionRayLength );

		// The box is cast down from the bottom of the feet and only hits colliders on GroundLayer.
		_ground_hit = Physics2D.BoxCast( boxcast_origin, boxcast_size, 0f, Vector2.down, MoveStats.GroundDetectionRayLength, MoveStats.GroundLayer );
		if (_ground_hit.collider != null)
		{
			_is_grounded = true;
		}
		else
		{
			_is_grounded = false;
		}
	}

	private void JumpChecks()
	{
		//When we press the jump button
		if (InputManager.JumpWasPressed)
		{
			// Pressing opens a window of JumpBufferTime seconds, so a press just before landing
			// still starts a jump.
			_jump_buffer_timer = MoveStats.JumpBufferTime;
			_jump_released_during_buffer = false;
		}
		//When we release the jump button
		if (InputManager.JumpWasReleased)
		{
			if (_jump_buffer_timer > 0f)
			{
				// A release inside the buffer window means the buffered jump starts already cut
				// short.
				_jump_released_during_buffer = true;
			}

			if (_is_jumping && VerticalVelocity > 0f)
			{
				if (_is_past_apex_threshold)
				{
					// Past the apex threshold, a release zeroes the rise and sets the cut timer
					// equal to TimeForUpwardCancel. Neither cut branch in Jump matches on that
					// first step, and on the next step the stronger gravity applies.
					_is_past_apex_threshold = false;
					_is_fast_falling = true;
					_fast_fall_time = MoveStats.TimeForUpwardCancel;
					VerticalVelocity = 0f;
				}
				else
				{
					_is_fast_falling = true;
					// Otherwise the current rise speed is recorded, and Jump blends it to zero
					// over TimeForUpwardCancel.
					_fast_fall_release_speed = VerticalVelocity;
				}
			}
		}

		//Initiate jump with jump buffering and coyote time
		if (_jump_buffer_timer > 0f && !_is_jumping && (_is_grounded || _coyote_timer > 0f))
		{
			// A first jump needs ground contact or coyote time left, so it still works shortly
			// after walking off a ledge.
			InitiateJump ( 1 );
			if (_jump_released_during_buffer)
			{
				_is_fast_falling = true;
				_fast_fall_release_speed = VerticalVelocity;
			}
		}
		//Double jump
		else if (_jump_buffer_timer > 0f && _is_jumping && _number_of_jumps_used < MoveStats.NumberOfJumpsAllowed)
		{
			_is_fast_falling = false;
			InitiateJump ( 1 );
		}
		//Air jump after coyote time lapsed
		else if (_jump_buffer_timer > 0f && _is_falling && _number_of_jumps_used < MoveStats.NumberOfJumpsAllowed - 1)
		{
			// After leaving the ground without jumping, an air jump costs two. For example, with
			// two jumps allowed and none used, it is allowed and uses both.
			InitiateJump(2);
			_is_fast_falling = false;
		}

		//Landed
		if ((_is_jumping || _is_falling) && _is_grounded && VerticalVelocity < 0f)
		{
			_is_jumping = false;
			_is_falling = false;
			_is_fast_falling = false;
			_fast_fall_time = 0f;
			_is_past_apex_threshold = false;
			_number_of_jumps_used = 0;

			// On landing, the fall speed resets to the gravity value, holding the body against the
			// ground.
			VerticalVelocity = Physics2D.gravity.y;
		}
	}

	private void InitiateJump(int number_of_jumps_used)
	{
		if (!_is_jumping )
		{
			_is_jumping = true;
		}

		_jump_buffer_timer = 0f;
		_number_of_jumps_used += number_of_jumps_used;
		// Every jump, including air jumps, replaces the vertical speed rather than adding to it.
		VerticalVelocity = MoveStats.InitialJumpVelocity;
	}

	private void Jump()
	{
		//Apply gravity while jumping, depends on player release jump button calling the 'released' speed
		if (_is_jumping)
		{
			if (_bumped_head)
			{
				_is_fast_falling = true;
			}

			if (VerticalVelocity >= 0f)
			{
				//Apex
				_apex_point = Mathf.InverseLerp(MoveStats.InitialJumpVelocity, 0f, VerticalVelocity); //The closer to 1 the closer to the apex

				// InverseLerp maps the speed from InitialJumpVelocity down to 0 onto 0 to 1. For
				// example, initial 20 and current 5 give 0.75, so a higher threshold means hanging
				// starts nearer the top.
				if (_apex_point > MoveStats.ApexThreshold)
				{
					if (!_is_past_apex_threshold)
					{
						_is_past_apex_threshold = true;
						_time_past_apex_threshold = 0f;
					}

					if (_is_past_apex_threshold)
					{
						_time_past_apex_threshold += Time.fixedDeltaTime; //Hold off on downward velocity, to start awarding 'float' at the top of the jump
						// The rise is held at zero for ApexHangTime. After that, -0.01 moves the
						// next step into the descent branch.
						if (_time_past_apex_threshold < MoveStats.ApexHangTime)
						{
							VerticalVelocity = 0f;
						}
						else
						{
							VerticalVelocity = -0.01f; //This is the best way I have found to be consistent off the apex. It's not independant of deltaTime though
						}
					}
				}

				//Gravity on ascent
				else
				{
					VerticalVelocity += MoveStats.Gravity * Time.fixedDeltaTime;
					if (_is_past_apex_threshold)
					{
						_is_past_apex_threshold = false;
					}
				}
			}

			//Gravity on descent
			else if (!_is_fast_falling)
			{
				// Descent without a cut uses gravity scaled by GravityOnReleaseMultiplier.
				VerticalVelocity += MoveStats.Gravity * MoveStats.GravityOnReleaseMultiplier * Time.fixedDeltaTime;
			}

			else if (VerticalVelocity < 0f)
			{
				if (!_is_falling)
				{
					// Marking a cut jump as falling once it turns downward lets the landing check
					// in JumpChecks fire.
					_is_falling = true;
				}
			}
		}

		//Jump Cut
		if (_is_fast_falling)
		{
			// For TimeForUpwardCancel seconds the cut blends the recorded speed to zero, then
			// strong gravity takes over. For example, release speed 10 and a cancel time of 0.1
			// give 5 at 0.05.
			if (_fast_fall_time > MoveStats.TimeForUpwardCancel)
			{
				VerticalVelocity += MoveStats.Gravity * MoveStats.GravityOnReleaseMultiplier * Time.fixedDeltaTime;
			}
			else if (_fast_fall_time < MoveStats.TimeForUpwardCancel)
			{
				VerticalVelocity = Mathf.Lerp(_fast_fall_release_speed, 0f, (_fast_fall_time / MoveStats.TimeForUpwardCancel));
			}

			_fast_fall_time += Time.fixedDeltaTime;
		}

		//Normal gravity while falling
		if (!_is_grounded && !_is_jumping)
		{
			// Leaving the ground without a jump, such as walking off a ledge, gives plain gravity
			// and the falling state.
			if (!_is_falling)
			{
				_is_falling = true;
			}
			VerticalVelocity += MoveStats.Gravity * Time.fixedDeltaTime;
		}

		//Clamp fall speed
		VerticalVelocity = Mathf.Clamp( VerticalVelocity, -MoveStats.MaxFallSpeed, 50f );
		// The speed was just clamped to between -MaxFallSpeed and 50, and only y is replaced, so
		// the x set by Move is kept.
		_rb.velocity = new Vector2( _rb.velocity.x, VerticalVelocity );
	}

	private void CountTimers()
	{
		// The buffer keeps counting below zero; it is only ever tested for being above zero.
		_jump_buffer_timer -= Time.deltaTime;
		
		if (!_is_grounded)
		{
			_coyote_timer -= Time.deltaTime;
		}
		else
		{
			// Coyote time refills every frame on the ground and only runs down in the air.
			_coyote_timer = MoveStats.JumpCoyoteTime;
		}
	}
}
