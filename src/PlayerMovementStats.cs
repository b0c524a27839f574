using UnityEngine;

/// <summary>
/// Tuning for PlayerMovementController. Speeds are in units per second, times in seconds, and
/// Gravity is negative, pulling down.
/// </summary>
public class PlayerMovementStats : ScriptableObject
{
	[Header("Walk")]
	public float MaxWalkSpeed = 5f;
	public float GroundAcceleration = 10f;
	public float GroundDeceleration = 20f;
	public float AirAcceleration = 5f;
	public float AirDeceleration = 5f;

	[Header("Run")]
	public float MaxRunSpeed = 8f;

	[Header("Grounded/Collision Checks")]
	public LayerMask GroundLayer;
	public float GroundDetectionRayLength = 0.02f;
	public float HeadDetectionRayLength = 0.02f;
	[Range(0f, 1f)] public float HeadWidth = 0.75f;

	[Header("Jump")]
	public float InitialJumpVelocity = 8f;
	public float Gravity = -20f;
	public float GravityOnReleaseMultiplier = 2f;
	public float MaxFallSpeed = 25f;
	[Range(1, 5)] public int NumberOfJumpsAllowed = 2;

	[Header("Jump Cut")]
	public float TimeForUpwardCancel = 0.027f;

	[Header("Jump Apex")]
	[Range(0.5f, 1f)] public float ApexThreshold = 0.97f;
	public float ApexHangTime = 0.075f;

	[Header("Jump Buffer")]
	public float JumpBufferTime = 0.125f;

	[Header("Jump Coyote Time")]
	public float JumpCoyoteTime = 0.1f;
}
