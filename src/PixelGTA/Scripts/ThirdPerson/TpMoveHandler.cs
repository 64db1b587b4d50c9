/*
 * Moves a rigidbody character and feeds its Animator. Move clamps the input and shifts the body
 * directly unless root motion is on. It then converts the input to local space, checks the ground,
 * projects onto the ground plane, turns the character and adds extra gravity in the air. With
 * ApplyRootMotion, OnAnimatorMove sets the velocity from the animation instead. CheckGroundStatus
 * also times falls and deals damage on landing.
 */
namespace PixelGTA.Scripts.ThirdPerson
{
	using UnityEngine;

	[RequireComponent(typeof(Rigidbody))]
	public class TpMoveHandler : MoveHandler
	{
		protected const float KHalf = 0.5f;
		private float _inAir;
		public bool ApplyRootMotion;
		protected AudioSource AudioSource;
		protected CapsuleCollider Capsule;
		protected Vector3 CapsuleCenter;
		protected float CapsuleHeight;
		protected bool Crouching;
		protected float ForwardAmount;
		protected Vector3 GroundNormal;
		protected bool IsGrounded;
		protected float OrigGroundCheckDistance;
		public Rigidbody Rigidbody;

		[SerializeField, Range(
			1f,
			4f)] protected float GravityMultiplier = 2f;

		[SerializeField] protected float AnimSpeedMultiplier = 1f;
		[SerializeField] protected float GroundCheckDistance = 0.1f;
		[SerializeField] protected float JumpPower = 6f;
		[SerializeField] protected float MoveSpeedMultiplier = 1f;
		[SerializeField] protected float MovingTurnSpeed = 360;
		public bool Rotate = true;
		[SerializeField] protected float RunSpeed = 3f;
		[SerializeField] protected float StationaryTurnSpeed = 180;
		[SerializeField] protected float WalkSpeed = 1f;
		public Animator Animator { get; protected set; }

		protected virtual void Awake()
		{
			AudioSource = GetComponent<AudioSource>();
			Animator = GetComponent<Animator>();
			Rigidbody = GetComponent<Rigidbody>();
			Capsule = GetComponent<CapsuleCollider>();
			CapsuleHeight = Capsule.height;
			CapsuleCenter = Capsule.center;
			// Freezing rotation leaves turning to transform.Rotate rather than physics.
			Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			OrigGroundCheckDistance = GroundCheckDistance;
		}

		public override void Move(Vector3 desiredMove)
		{
			if (desiredMove.magnitude > 1f) desiredMove.Normalize();

			if (!ApplyRootMotion)
				Rigidbody.MovePosition(Rigidbody.position + desiredMove * 0.1f);

			desiredMove = transform.InverseTransformDirection(desiredMove);
			// Must run before the projection, since it sets GroundNormal.
			CheckGroundStatus();
			desiredMove = Vector3.ProjectOnPlane(desiredMove, GroundNormal);

			ApplyExtraTurnRotation(desiredMove);

			if (!IsGrounded) HandleAirborneMovement();
			UpdateAnimator(desiredMove);
		}

		public void Crouch()
		{
			if (!IsGrounded) return;

			if (Crouching)
			{
				var crouchRay = new Ray(Rigidbody.position + Vector3.up*Capsule.radius*KHalf, Vector3.up);
				var crouchRayLength = CapsuleHeight - Capsule.radius*KHalf;
				// Stays crouched while the upward cast to full height hits anything.
				if (Physics.SphereCast(crouchRay, Capsule.radius * KHalf, crouchRayLength)) return;

				Capsule.height = CapsuleHeight;
				Capsule.center = CapsuleCenter;
				Crouching = false;
			}
			else
			{
				// Halving both keeps the capsule bottom in place when the centre sits at half the
				// height, e.g. height 2 and centre 1 become 1 and 0.5.
				Capsule.height = Capsule.height/2f;
				Capsule.center = Capsule.center/2f;
				Crouching = true;
			}
		}

		protected virtual void UpdateAnimator(Vector3 move)
		{
			// Damped over 0.1 seconds; with Rotate off the character does not turn toward its
			// move, so the move size drives the blend.
			Animator.SetFloat("Forward", Rotate ? ForwardAmount : move.magnitude, 0.1f, Time.deltaTime);
			Animator.SetBool("Crouch", Crouching);
			Animator.SetBool("OnGround", IsGrounded);
			if (!IsGrounded) Animator.SetFloat("Jump", Rigidbody.velocity.y);

			if (IsGrounded && move.magnitude > 0) Animator.speed = AnimSpeedMultiplier;
			else Animator.speed = 1;
		}

		protected void HandleAirborneMovement()
		{
			// Adds (multiplier - 1) times gravity on top of normal gravity; the default 2 doubles
			// it.
			var extraGravityForce = Physics.gravity*GravityMultiplier - Physics.gravity;
			Rigidbody.AddForce(extraGravityForce);
			// While rising, the ray is cut to 0.01 so the character is not found grounded right
			// after jumping.
			GroundCheckDistance = Rigidbody.velocity.y < 0 ? OrigGroundCheckDistance : 0.01f;
		}

		public override void Jump()
		{
			if (!IsGrounded) return;
			Rigidbody.velocity = new Vector3(Rigidbody.velocity.x, JumpPower, Rigidbody.velocity.z);
			IsGrounded = false;
			Animator.applyRootMotion = false;
		}

		protected virtual void ApplyExtraTurnRotation(Vector3 move)
		{
			var turnAmount = Mathf.Atan2(move.x, move.z);
			ForwardAmount = move.z;
			var turnSpeed = Mathf.Lerp(StationaryTurnSpeed, MovingTurnSpeed, ForwardAmount);
			transform.Rotate(0, turnAmount*turnSpeed*Time.deltaTime, 0);
		}

		public void OnAnimatorMove()
		{
			if (!ApplyRootMotion) return;
			if (!IsGrounded || !(Time.deltaTime > 0)) return;

			var velocity = (Animator.deltaPosition*MoveSpeedMultiplier)/Time.deltaTime;
			// Vertical speed is kept from physics so gravity and jumps are not overwritten.
			velocity.y = Rigidbody.velocity.y;
			Rigidbody.velocity = velocity;
		}

		protected void CheckGroundStatus()
		{
			RaycastHit hitInfo;
			if (Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out hitInfo, GroundCheckDistance))
			{
				GroundNormal = hitInfo.normal;
				IsGrounded = true;
				Animator.applyRootMotion = true;
				// Falls over 3 seconds cost 10% of total HP per second airborne, e.g. 4 seconds
				// costs 40%.
				if (_inAir > 3f)
				{
					var hp = GetComponent<HPHandler>();
					hp.DealDamage(hp.TotalHP * 0.1f * _inAir, DamageType.Enviroment);
				}
				_inAir = 0;
			}
			else
			{
				// Air time only counts while moving down.
				if (Rigidbody.velocity.y < 0) _inAir += Time.deltaTime;
				IsGrounded = false;
				GroundNormal = Vector3.up;
				Animator.applyRootMotion = false;
			}
		}
	}
}
