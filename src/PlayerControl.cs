/*
 * Controls the player character. Awake spawns a bone-animated body as a child and attaches
 * Player-tagged sphere colliders to its head and body bones. Each physics step sets the velocity
 * from forwardSpeed plus jumpForce, which a press raises and a two-stage HOTween tween reshapes,
 * with the upward speed capped at 12. Before the game starts, FixedUpdate makes automatic flaps.
 * Falling below -9.8 or hitting a Pole calls Kill, which freezes input and reports game over to
 * GameController.
 */
using Holoville.HOTween;
using SmoothMoves;
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public float forwardSpeed;

	public static PlayerControl instance;

	public GameObject SquirrelBody;

	BoneAnimation boneAnim;

	Tweener jumpForceTweener;

	[HideInInspector]
	public float jumpForce;

	bool jumpPressed;

	bool flapping;

	public AudioClip[] pointVoiceSounds;

	public AudioClip[] deadVoiceSounds;
	
	public AudioClip[] multiflapVoiceSounds;
	
	public AudioClip deadFXSound;
	
	public AudioClip hitObjectFXSound;
	
	public AudioClip multiflapFXSound;
	
	public AudioClip singleflapFXSound;

	bool deathSoundPlayed;

	bool dead;

	bool stopJumpWhenPossible;

	float lastJumpTime;

	float lastHitSoundFX;

	Transform headCollider;

	Transform bodyCollider;

	void Awake()
	{
		instance = this;

		// Instantiate returns an Object, so it is cast to GameObject before the BoneAnimation is
		// fetched; the body then sits at the player's origin.
		boneAnim = ((GameObject) Instantiate(SquirrelBody)).GetComponent<BoneAnimation>();
		boneAnim.transform.parent = transform;
		boneAnim.transform.localPosition = Vector3.zero;

		// The user trigger is the only hand-off from the Single Flap animation to Multi Flap or
		// Idle.
		boneAnim.RegisterUserTriggerDelegate(boneAnimUserTrigger);

		GameObject headColObj = new GameObject("Head Collider");
		headColObj.transform.parent = boneAnim.GetBoneTransform("Head");
		headColObj.transform.localPosition = Vector3.zero;
		headColObj.AddComponent<SphereCollider>().radius = 0.56f;
		headColObj.GetComponent<SphereCollider>().center = new Vector2(-0.02f, -0.01f);
		headColObj.tag = "Player";
		headCollider = headColObj.transform;

		GameObject bodyColObj = new GameObject("Body Collider");
		bodyColObj.transform.parent = boneAnim.GetBoneTransform("Body");
		bodyColObj.transform.localPosition = Vector3.zero;
		bodyColObj.AddComponent<SphereCollider>().radius = 1.02f;
		bodyColObj.GetComponent<SphereCollider>().center = new Vector2(-0.15f, -0.09f);
		bodyColObj.tag = "Player";
		bodyCollider = bodyColObj.transform;
	}

	void boneAnimUserTrigger(UserTriggerEvent triggerEvent)
	{
		// If jumpForce is still nonzero when the single flap fires its trigger, the jump is still
		// being held, so the looping multi flap starts and flapping is set; otherwise the body
		// returns to Idle.
		if (triggerEvent.animationName == "Single Flap")
		{
			boneAnim.Stop();
			if (jumpForce != 0)
			{
				boneAnim.Play("Multi Flap");
				audio.PlayOneShot(multiflapFXSound);
				PlayRandomClip(multiflapVoiceSounds);
				flapping = true;
			}
			else
				boneAnim.Play("Idle");
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.CompareTag("Pole"))
		{
			PlayerHitPole();
		}
	}

	void FixedUpdate()
	{
		// This branch runs on every step while the player is below -9.8, so deathSoundPlayed
		// limits the sound to one play, and Kill ignores repeat calls.
		if (transform.position.y < -9.8f)
		{
			rigidbody.velocity = new Vector2(0,rigidbody.velocity.y);

			if (!deathSoundPlayed)
			{
				deathSoundPlayed = true;
				audio.PlayOneShot(deadFXSound);
			}

			Kill();
		}
		else if (transform.position.y > 9.8f)
		{
			// Above 9.8 the jump is force-released, which zeroes jumpForce so the player stops
			// climbing.
			JumpPressed(false, true);
		}
		else if (stopJumpWhenPossible && CanChangeJumpState(false))
		{
			JumpPressed(false, false);
		}

		if (dead)
			return;

		if (!GameController.instance.gameStarted && !jumpPressed)
		{
			// Before the game starts, a flap triggers whenever the body drops below a random
			// height in [-5, 0), and is released after 0.1 to 1 s; CancelInvoke keeps only one
			// release pending.
			if (transform.position.y < Random.Range(-5f, 0f))
			{
				JumpPressed(true);
				CancelInvoke("JumpReleased");
				Invoke("JumpReleased", Random.Range(0.1f, 1f));
			}
		}

		// Example: vertical speed 6 plus jumpForce 8 gives 14, which is clamped to 12.
		float newYSpeed = rigidbody.velocity.y + jumpForce;
		if (newYSpeed > 12f)
			newYSpeed = 12f;

		rigidbody.velocity = new Vector2(forwardSpeed, newYSpeed);
	}

	internal void PlayerHitPole()
	{
		Kill();

		if (Time.time - lastHitSoundFX > 0.208f)
		{
			lastHitSoundFX = Time.time;
			audio.PlayOneShot(hitObjectFXSound);
		}
	}

	void StopJumpTween()
	{
		if (jumpForceTweener != null)
			jumpForceTweener.Kill();
	}

	void JumpReleased()
	{
		JumpPressed(false);
	}

	public void JumpPressed(bool state, bool force = false)
	{
		if (dead)
			return;

		// Any running tween is killed first, so its OnComplete callbacks cannot overwrite the
		// jumpForce set by this press or release.
		StopJumpTween();

		if (!jumpPressed && state && !dead && CanChangeJumpState(force))
		{
		    float flapHeight = 9.8f;
		    if( transform.position.y < flapHeight ) {

				boneAnim.Stop();
				boneAnim.Play("Single Flap");
				audio.PlayOneShot(singleflapFXSound);

				jumpForce = 8;
				rigidbody.velocity += new Vector3(0,12f);

				lastJumpTime = Time.time;

				// The tween targets the field by the name "jumpForce". It eases from 8 to 0 over
				// 0.3 s, then resets to 3, waits 0.4 s, rises to 12 over 1 s, and finally sets 0.
				jumpForceTweener = HOTween.To(this, 0.3f, new TweenParms().Prop("jumpForce", 0f)
				.OnComplete(() => 
				{
				    jumpForce = 3;
				    jumpForceTweener = HOTween.To(this, 1.0f, new TweenParms().Prop("jumpForce", 12f).Delay(0.4f)
				    .OnComplete(() => 
					{
				        jumpForce = 0;
							}));
						}));
			}
		}
		else if (jumpPressed && !state)
		{
			if (flapping)
			{
				if (CanChangeJumpState(force))
				{
					flapping = false;
					boneAnim.Stop();
					boneAnim.Play("Idle");
				}
				else
				{
					stopJumpWhenPossible = true;
				}
			}

			jumpForce = 0;
		}

		// The state is recorded even when a flap was refused above 9.8, so a new flap needs a
		// release first.
		jumpPressed = state;
	}

	bool CanChangeJumpState(bool force)
	{
		return true;
	}

	void Kill()
	{
		if (dead)
			return;

		// The jump must be released before dead is set, because JumpPressed returns at once when
		// dead.
		JumpPressed(false, true);

		dead = true;
		forwardSpeed = 0;
		boneAnim.Stop();
		boneAnim.Play("DEAD");
		PlayRandomClip(deadVoiceSounds);

		GameController.instance.GameOver();
	}

	internal void GameStarted()
	{
		// Clears any pre-game automatic flap and its pending release.
		JumpPressed(false, true);
		CancelInvoke("JumpReleased");
	}

	void PlayRandomClip(AudioClip[] clips)
	{
		// The integer Random.Range excludes its maximum, so the index is always in range; an empty
		// array throws.
		audio.PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}

	internal void PlayRandomVoicePoint()
	{
		PlayRandomClip(pointVoiceSounds);
	}
}
