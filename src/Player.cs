/*
 * Handles a charged hop. While mouse button 0 is held during play, Update charges a force value
 * that swings between 0 and 100 and drives the force bar, press sounds and prepare animation. On
 * release it sets a flag, and FixedUpdate turns that flag into one diagonal impulse. IsJumping
 * blocks further charging until StandUp clears it. Update also captures the game-over screen and
 * calls GameOver once the player falls low enough.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour 
{
	private enum ForceType
	{
		Up,
		Down
	}

	private const float m_ForceMax = 100;

	public AudioSource JumpEffect;

	public AudioSource ScoreEffect;

	public AudioSource OnPressUpEffect;

	public AudioSource OnPressDownEffect;

	public AudioSource LandEffect;

	public AudioSource DeadEffect;

	public AudioSource GoldEffect;

	public bool IsJumping = false;

	public Animator Anim;

	public GameObject DeadAnimPrefab;

	public float ForceBarMaxScale = 400.0f;

	public float ForceMaxValue = 25.0f;

	public float ForceMinValue = 5.0f;

	public float RotaSpeed = 3.0f;

	private Transform m_Transform;

	private bool m_HasPlayPressEffect = false;

	private ForceType m_ForceType = ForceType.Up;
	
	private float m_Force = 0;
	
	private bool m_HasBegan = false;

	private bool m_CanFly = false;

	public bool IsDead = false;

	private Rigidbody2D m_Rigidbody;

	/// <summary>
	/// Assigning adds the value rather than replacing it. The charge rises to 100, flips and falls
	/// to 0, then flips again. Each flip clears m_HasPlayPressEffect so the up or down press sound
	/// plays again. Example: at 98 and rising, adding 3 gives 101, which is clamped to 100 and now
	/// falls.
	/// </summary>
	public float Force
	{
		set
		{
			if(m_ForceType == ForceType.Up)
			{
				m_Force = m_Force + value;
				if(m_Force > m_ForceMax)
				{
					m_Force = m_ForceMax;
					m_ForceType = ForceType.Down;
					m_HasPlayPressEffect = false;
				}
			}
			else if(m_ForceType == ForceType.Down)
			{
				m_Force = m_Force - value;
				if(m_Force < 0)
				{
					m_Force = 0;
					m_ForceType = ForceType.Up;
					m_HasPlayPressEffect = false;
				}
			}
		}
		get { return m_Force; }
	}

	void Start () 
	{
		m_ForceType = ForceType.Up;

		m_CanFly = false;

		m_HasBegan = false;

		IsDead = false;

		m_HasPlayPressEffect = false;

		m_Transform = transform;

		m_Rigidbody = GetComponent<Rigidbody2D>();

		ResetForceBlock();
	}

	void Update()
	{
		if(GameManager.Instance.GameStatus != GameManager.GameStatusType.GameOn)
			return;

		if(IsDead)
			return;

		if(EventSystem.current.IsPointerOverGameObject())
			return;

		if(UIManager.Instance.LayerPhoto.IsShowing)
			return;

		// Dropping below the lowest land only captures the screen. Game over waits until y is
		// below -orthographicSize.
		if (m_Transform.position.y < MapGenerator.Instance.GetMinLandPosY())
		{
			PhotoManager.Instance.CaptureGameOverScreen();
		}
		if(m_Transform.position.y < -Camera.main.orthographicSize)
		{
			GameController.Instance.GameOver();
		}

		if(IsJumping)
		  	return;

		if(IsPointerOverGameObject())
			return;

		if(Input.GetMouseButton(0))
		{
			// The charge grows at 65 units per second, so a full sweep from 0 to 100 takes about
			// 1.5 seconds.
			Force = Time.deltaTime * 65.0f;
			
			m_HasBegan = true;
			
			ObjContainer.Instance.ChangeForceBlockAppearance(Force, m_ForceMax);
			
			if(!m_HasPlayPressEffect)
			{
				if(m_ForceType == ForceType.Up)
				    AudioManager.Instance.PlayEffect(OnPressUpEffect);
				else if(m_ForceType == ForceType.Down)
					AudioManager.Instance.PlayEffect(OnPressDownEffect);
			}
			m_HasPlayPressEffect = true;

			PlayPrepareAnim();
		}
		else
		{
			// Releasing with no charge started does nothing. After a charge, m_CanFly hands the
			// jump to FixedUpdate so the impulse is applied in the physics step.
			if(!m_HasBegan)
				return;
			
			m_CanFly = true;
			
			m_HasBegan = false;

			Anim.SetBool("Idle", true);
			Anim.SetBool("Prepare", false);
		}

	}

	public void ResetForceBlock()
	{
		ObjContainer.Instance.ResetFrontBlock();
		m_HasPlayPressEffect = false;
	}

	void FixedUpdate()
	{
		if(m_CanFly)
		{
			AudioManager.Instance.StopEffect(OnPressUpEffect);
			AudioManager.Instance.StopEffect(OnPressDownEffect);
			AudioManager.Instance.PlayEffect(JumpEffect);
			
			m_Rigidbody.angularVelocity = -RotaSpeed;
			// The charge maps linearly onto ForceMinValue to ForceMaxValue along (1, 1.5). With
			// the defaults of 5 and 25, a charge of 50 gives 5 + 20 × 0.5 = 15, so the impulse is
			// (15, 22.5).
			m_Rigidbody.AddForce(new Vector2(1.0f, 1.5f) * (ForceMinValue + (ForceMaxValue - ForceMinValue) * (Force / m_ForceMax)), ForceMode2D.Impulse);

			m_CanFly = false;
			
			IsJumping = true;

			// Resets the field directly, bypassing the accumulating setter, so the next hold
			// starts at 0 and rises.
			m_Force = 0;
			m_ForceType = ForceType.Up;
			
			if(DialogueBubble.Instance.IsLandTriggered)
				DialogueBubble.Instance.HasJumped = true;

			ObjContainer.Instance.ForceBlockOnFly();
		}
	}

	/// <summary>
	/// Acts on RoleManager's Player object. It zeroes rotation and spin and caps the forward
	/// velocity at 2.5, leaving lower values as they are. Clearing IsJumping re-enables charging.
	/// </summary>
	public void StandUp()
	{
		Quaternion rotation = Quaternion.identity;
		rotation.eulerAngles = new Vector3(0, 0, 0);
		RoleManager.Instance.Player.transform.rotation = rotation;
		
		//Player rigidbody2d stand up
		Rigidbody2D rg2D = RoleManager.Instance.Player.GetComponent<Rigidbody2D>();
		rg2D.angularVelocity = 0;
		Vector2 velocity = rg2D.velocity;
		velocity.x = Mathf.Min(2.5f, rg2D.velocity.x);
		rg2D.velocity = velocity;
		
		IsJumping = false;
	}

	public void PlayLandAnim(bool isBornPoint)
	{
		PlaySmoke();
		
		if(!isBornPoint)
		{
			Anim.SetBool("Idle", false);
			Anim.SetBool("Land", true);
		}

	}

	public void PlayIdleAnim()
	{
		Anim.SetBool("Idle", true);
	}

	private void PlayPrepareAnim()
	{
		Anim.SetBool("Idle", false);
		Anim.SetBool("Prepare", true);
	}

	private void PlaySmoke()
	{
		ObjContainer.Instance.Smoke.transform.position = transform.position;
		Vector3 newPos = ObjContainer.Instance.Smoke.transform.position;
		// Places the smoke 0.285 below the player before restarting its Smoke_Out state from the
		// first frame.
		newPos.y -= 0.285f;
		ObjContainer.Instance.Smoke.transform.position = newPos;
		
		Animator animSmoke = ObjContainer.Instance.Smoke.GetComponent<Animator>();
		animSmoke.SetTrigger("Smoke");
		animSmoke.Play ("Smoke_Out", -1, 0);
	}

	public void PlayDeadEffect()
	{
		// Random.Range with int arguments excludes the upper bound, so the index is 0 or 1.
		DeadEffect.clip = Resources.Load("Sounds/dead0"+Random.Range(0, 2), typeof(AudioClip)) as AudioClip;
		AudioManager.Instance.PlayEffect(DeadEffect);
	}

	private bool IsPointerOverGameObject()
	{
		bool _result = false;
		// With the touch module, a touch counts only while it is not ended or cancelled and lies
		// over a UI object. Otherwise the default pointer is checked.
		if (EventSystem.current.currentInputModule is TouchInputModule)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch _touch = Input.touches[i];
				if((_touch.phase != TouchPhase.Ended && _touch.phase != TouchPhase.Canceled) && EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
				{
					_result = true;
					break;
				}

			}
		}
		else
		{
			_result = EventSystem.current.IsPointerOverGameObject();
		}
		return _result;
	}
}
