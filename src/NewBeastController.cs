using UnityEngine;
using System.Collections;

/// <summary>
/// Beast AI driven by whichever client owns the photon view; only that owner has an enabled
/// NavMeshAgent, so every movement and chase step below runs on the owner alone.
/// </summary>
public class NewBeastController : Photon.MonoBehaviour {
	private AudioSource audio;
	private NavMeshAgent navAgent;
	private Animator anim;
	public float maxHp;
	public float currHp;
	public float Damage;
	public float AttackDistance;
	public int beastType;
	public float walkSpeed;
	public float runSpeed;
	public bool isDie;
	private bool run;
	private bool chase;
	private bool path;
	private Vector3 randomPath;
	private CapsuleCollider llider;
	private GameObject[] playerPos;
	private Transform target;
	public System.Collections.Generic.List<int> asists = new System.Collections.Generic.List<int>();
	public GameObject waypointer;
	private bool rewho;
	private bool playerNear;
	
	void Awake() {	
		anim = gameObject.GetComponent<Animator>();
		audio = gameObject.GetComponent<AudioSource>();
		llider = gameObject.GetComponent<CapsuleCollider> ();
		navAgent = gameObject.GetComponent<NavMeshAgent>();		
		// Only the owner sets hp and enables the agent; other clients get currHp through
		// OnPhotonSerializeView.
		if (photonView.isMine) {
			currHp = maxHp;
			navAgent.enabled = true;
		}
	}	

	void Start(){
		// Non-owners start no coroutines but still call Path, which does nothing while the agent
		// is disabled.
		if (navAgent.enabled) {
			StartCoroutine (ChekPlayerCount());
			// Type 0 reacts to players within 5 units, other types within 15.
			if(beastType == 0){
				StartCoroutine (OverlapChase (5f));
			}else{
				StartCoroutine (OverlapChase (15f));
			}
		}
		Path ();
	}
	
	void Update() {	
		// Stops the beast once it is inside attack range; the speed check keeps this from
		// resetting the animator every frame after it has stopped.
		if (navAgent.enabled && navAgent.remainingDistance < AttackDistance && navAgent.speed > 0) {
			anim.SetBool("Walk", false);
			anim.SetBool("Run", false);
			navAgent.speed = 0;
		}
	}

	void FixedUpdate(){
		if (navAgent.enabled && chase) {
			transform.LookAt (target);
		}
	}
	
	[PunRPC]
	public void OnDamageReceived(float damage, int who) {	
		if (isDie)
			return;
		rewho = false;
		// Records each attacker id once in asists, so a repeated hit by the same id adds no
		// duplicate.
		for (int i = 0; i < asists.Count; i++) {
			if(who == asists[i])	
				rewho = true;
		}
		audio.Play ();
		if(!rewho)
			asists.Add(who);		
		// Every client lowers hp, so a client that does not own the beast sees the killing hit too;
		// the owner's synced hp still overwrites it.
		currHp -= damage;
		// Destroy is delayed 30 seconds so the death animation and corpse stay visible.
		if (currHp <= 0) {
			StartCoroutine (DestroyTrup());
			isDie = true;
			llider.isTrigger = true;
			anim.SetTrigger("Death");
			navAgent.enabled = false;
			// Only the owner lowers the spawn count, so a death is counted once rather than once
			// per client.
			if(photonView.isMine)
			GameObject.Find ("me").GetComponent<NetworkPlayer>().spawnTroller.BeastDeCount();
		}		
	}

	IEnumerator DestroyTrup(){
		yield return new WaitForSeconds(30f);
		Destroy (gameObject);	
	}

	void OutRun(){
		// One wander coroutine for the whole flight, not one per physics step.
		if (!run)
			Path ();
		navAgent.speed = runSpeed;
		run = true;
	}
	
	void Path(){
		if (navAgent.enabled) {
			StartCoroutine (searchPath());
		}
	}
	
	void Chase(Transform target){
		if (navAgent.enabled && !isDie) {			
			navAgent.speed = runSpeed;
			navAgent.SetDestination (target.position);
			run = true;
			chase = true;
			path = false;
			anim.SetBool("Walk", false);
			anim.SetBool("Run", true);
			Attack ();
		}
	}

	void Attack() {		
		if (navAgent.enabled && navAgent.remainingDistance <= AttackDistance) {
			anim.SetBool("Attack", true);
			run = false;
		}
	}

	/// <summary>
	/// Called on the owner; damage goes out as an RPC to all clients and the Attack flag is cleared
	/// whether or not the ray hit.
	/// </summary>
	public void BeastAttack() {		
		if (photonView.isMine) {
			Debug.DrawRay (transform.position + Vector3.up / 1.5f, transform.forward, Color.red, 5, true);
			RaycastHit hit;
			// The ray starts about 0.67 units above the pivot and reaches only AttackDistance.
			if (Physics.Raycast (transform.position + Vector3.up / 1.5f, transform.forward, out hit, AttackDistance) && hit.collider.CompareTag ("Player")) {
				hit.collider.GetComponent<PhotonView>().RPC("OnDmgReceived",
				                                            PhotonTargets.All, Damage,100);
			}
			anim.SetBool ("Attack", false);
		}
	}

	/// <summary>
	/// Checks each physics step; playerPos is filled by ChekPlayerCount, which is started first in
	/// Start.
	/// </summary>
	IEnumerator OverlapChase(float range){
		if (navAgent.enabled) {
			while (true) {
				for (int i = 0; i < playerPos.Length; i++) {
					if (playerPos [i] != null) {
						if (Vector3.Distance (transform.position, playerPos [i].transform.position) < range) {
							// Type 0 always flees, type 1 chases only once it has taken damage,
							// type 2 chases any living player in range.
							if (beastType == 0) {
								OutRun ();
								break;
							}
							if (beastType == 1) {
								if (currHp < maxHp) {
									if (!playerPos [i].GetComponent<NetworkPlayer> ().isDie) {				
										Chase (playerPos [i].transform);
										target = playerPos [i].transform;	
										break;
									}else if (EndsChase (playerPos [i].transform)) {
										chase = false;	
										anim.SetBool ("Run", false);			
										Path ();
										path = true;
									}			
								}		
							}else if(beastType == 2){
								if (!playerPos [i].GetComponent<NetworkPlayer> ().isDie) {
									Chase (playerPos [i].transform);
									target = playerPos [i].transform;	
									break;
								}else if (EndsChase (playerPos [i].transform)) {
									chase = false;	
									anim.SetBool ("Run", false);			
									Path ();
									path = true;
								}							
							}
						} else {
							// The path flag stops a new wander coroutine from being started for
							// every out-of-range player each step; while chasing, only the target
							// (or its loss) ends the chase.
							if (EndsChase (playerPos [i].transform)) {
								chase = false;	
								anim.SetBool ("Run", false);			
								Path ();
								path = true;
							}
						}
					}
				}
				yield return new WaitForFixedUpdate ();
			}
		}
	}

	/// <summary>
	/// True when no wander runs yet and the player can end the chase: there is no chase, its target
	/// is gone, or the player is the target.
	/// </summary>
	bool EndsChase(Transform player){
		return !path && (!chase || !target || player == target);
	}

	/// <summary>
	/// Every 10 seconds while it lives, removes the beast over the network when no player is within
	/// 65 units, unless the local player is on the boat.
	/// </summary>
	IEnumerator ChekPlayerCount(){
		while (!isDie) {
			playerPos = GameObject.FindGameObjectsWithTag ("Player");
			for (int i = 0; i < playerPos.Length; i++) {
				if(Vector3.Distance(transform.position, playerPos[i].transform.position) < 65f){
					playerNear = true;
					break;
				}else{
					playerNear = false;
				}
			}
			if(!playerNear){	
				if(!GameObject.Find("me").GetComponent<NetworkPlayer> ().ontheBoat){
					PhotonNetwork.Destroy(gameObject);
					GameObject.Find("me").GetComponent<NetworkPlayer>().spawnTroller.BeastDeCount();
				}
			}
			yield return new WaitForSeconds(10f);
		}
	}

	IEnumerator searchPath(){		
		// Keeps picking a random point within 10 units on x and z every 10 to 15 seconds until a
		// chase begins.
		while (!chase) {
			navAgent.speed = walkSpeed;
			float randomValueX = Random.Range(-10f, 10f);
			float randomValueZ = Random.Range(-10f, 10f);
			// The waypointer is lifted 20 units and a ray is cast down, so only points over ground
			// tagged Arena are used.
			waypointer.transform.localPosition = new Vector3(randomValueX, 20, randomValueZ);
			RaycastHit hit;
			if (Physics.Raycast (waypointer.transform.position, Vector3.down, out hit)) {
				if(hit.collider.CompareTag("Arena")){
					NavMeshHit hitN;
					// Snaps the hit point to the navmesh within 1 unit, area mask 1; a miss keeps the
					// old destination.
					if (NavMesh.SamplePosition(hit.point, out hitN, 1f, 1)) {
						randomPath = hitN.position;
						anim.SetBool("Walk", true);
						navAgent.speed = walkSpeed;			
						navAgent.SetDestination(hitN.position);	
					}
				}
			} 
			yield return new WaitForSeconds (Random.Range (10f, 15f));
		}
	}
	
	/// <summary>
	/// Only hp is synced; the owner writes and the other clients read.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) 
			{ stream.SendNext(currHp); } 
		else 
			{ currHp = (float)stream.ReceiveNext(); }
	}
}
