/*
 * Moves the player's Rigidbody from cross-platform input. Update samples the axes and the jump and
 * attack buttons, turns the body with mouse X, and sets canJump from a downward ray. FixedUpdate
 * uses those values for extra fall speed, jumping, horizontal velocity and the Run animation. It
 * then clears canJump, so the player counts as grounded only when Update finds the ground again.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class PlayerMoveController : MonoBehaviour {

	/// <summary>
	/// The axes and jump state are stored here so that FixedUpdate can use them.
	/// </summary>
	private float bx;
	private float dx;
	private float dy;
	private float dJump;
	public bool run;
	public float moveSpeed;
	public float jumpVel;
	public bool canJump;
	public GameObject ManBody;
	public GameObject GirlBody;
	private bool girl;
	public Animator anim;
	private Rigidbody rb;
	public Camera ThreePers;
	private bool three = true;
	private NetworkPlayer nTroller;
	private FirstPersonController firstTroller;
	public float forcedo;

	// Use this for initialization
	void Start () {
		nTroller = GetComponent<NetworkPlayer> ();  
		rb = GetComponent<Rigidbody> ();
		firstTroller = GetComponent<FirstPersonController>();
		anim = nTroller.anim;
	}
	
	// Update is called once per frame
	void Update () {
		bx = CrossPlatformInputManager.GetAxis("Mouse X");
		dx = CrossPlatformInputManager.GetAxis("Horizontal");
		dy = CrossPlatformInputManager.GetAxis("Vertical");
		dJump = 0f;
		if (CrossPlatformInputManager.GetButton("Jump")) {
			dJump = 1f;
		}
		if (CrossPlatformInputManager.GetButtonDown ("Attack")) {
			// Without a build this starts an attack. During a build, the press places it only when
			// canBuild is set, clearing building and hiding buildStoper.
			if(!nTroller.building){
				anim.SetBool("Attack", true);
			}else if(nTroller.canBuild){
				nTroller.building = false;				
				nTroller.buildStoper.SetActive(false);
			}
		} 
		// The yaw is bx*200 degrees per second of smoothed frame time.
		rb.transform.Rotate (0f, bx*200f	*Time.smoothDeltaTime, 0f);
		RaycastHit hit;
		if(Physics.Raycast(transform.position, -transform.up, out hit))
		{
			// Counts as grounded when there is ground within 1.1 units below the pivot. This also
			// ends the Jump animation.
			if(hit.distance < 1.1f){
				canJump = true;
				anim.SetBool("Jump", false);
			}
		}
	}

	void FixedUpdate(){		
		if (canJump == false) {
			// While airborne, each physics step adds forcedo more downward speed.
			rb.velocity += Vector3.down * forcedo;			
		}
		if (dJump > 0 && canJump) {
			Jump ();
		}
		Vector3 forw = rb.transform.forward;
		Vector3 right = rb.transform.right;		
		// The horizontal velocity is replaced each step and the vertical one is kept. Example:
		// facing +z with moveSpeed 5, dy 1 and dx 0 gives a velocity of (0, vy, 5).
		rb.velocity = new Vector3 (moveSpeed * (forw.x * dy + right.x*dx), rb.velocity.y, moveSpeed *(forw.z * dy + right.z*dx));
		if (canJump) {
			// Run is updated only when grounded and not rising, with a 0.05 dead zone on both
			// axes.
			if(rb.velocity.y <= 0.05f){
				if (Mathf.Abs (dx) > 0.05f || Mathf.Abs (dy) > 0.05f) {				
						anim.SetBool ("Run", true);					
				} else {	
						anim.SetBool ("Run", false);
				}
			}
		}
		// Cleared every step, so a step with no fresh ground hit from Update counts as airborne.
		canJump = false;
	}

	void Jump() {	
		// A jump replaces the vertical speed with jumpVel.
		rb.velocity = new Vector3 (rb.velocity.x, jumpVel, rb.velocity.z);
		anim.SetBool("Jump", true);
	}

	/// <summary>
	/// Toggles between the two bodies and points anim at the active body's Animator. Start took
	/// anim from the NetworkPlayer.
	/// </summary>
	public void ChangeBody(){
		if (!girl) {
			anim = GirlBody.GetComponent<Animator>();
			ManBody.SetActive(false);
			GirlBody.SetActive(true);
			girl = true;
		} else {
			anim = ManBody.GetComponent<Animator>();
			ManBody.SetActive(true);
			GirlBody.SetActive(false);
			girl = false;
		}
	}
}
