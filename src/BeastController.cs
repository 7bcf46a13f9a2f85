/*
 * Drives a networked creature AI. Only the client that owns the PhotonView sets full hp and
 * enables the NavMeshAgent, and every behaviour loop checks that agent, so other clients only
 * animate and receive hp through OnPhotonSerializeView. On the owner, ChekPlayerCount refreshes
 * playerPos every ten seconds and removes the beast when no player is within 65 units.
 * OverlapChase reads the same array every physics step to make type 0 run and types 1 and 2 chase.
 * While the beast is not running, Update walks it toward random points chosen by searchPath.
 * Damage arrives by RPC, each attacker is recorded once in asists, and at zero hp the beast plays
 * its death animation, turns its collider into a trigger and is destroyed after 30 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeastController : Photon.MonoBehaviour
{
    private AudioSource audio;

    private NavMeshAgent navAgent;
    private Animator anim;
    public float maxHp;
    public float currHp;
    public float Damage;
    public int beastType;
    public float walkSpeed;
    public float runSpeed;
    public bool isDie;
    private bool run;
    private CapsuleCollider llider;
    private GameObject[] playerPos;
    public GameObject waypointer;
    private bool playerNear;
    private bool rewho;
    public float rayDistance;
    private Vector3 randomPath;
    private float timer;
    private bool searchWay;
    public List<int> asists = new List<int>();

    void Awake()
    {
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        llider = GetComponent<CapsuleCollider>();

        navAgent = GetComponent<NavMeshAgent>();
        // Start runs the AI loops only when the agent is enabled, so this check decides which
        // client moves the beast.
        if (photonView.isMine)
        {
            
            currHp = maxHp;
            navAgent.enabled = true;
        }
    }

    void Start()
    {
        if(navAgent.enabled)
        {
            // Started first because a coroutine runs up to its first yield at once, so playerPos
            // is already filled when OverlapChase first reads it.
            StartCoroutine(ChekPlayerCount());
            if(beastType == 0)
            {
                // Type 0 reacts to players within 5 units; types 1 and 2 react within 15.
                StartCoroutine(OverlapChase(5));
            }
            else
                StartCoroutine(OverlapChase(15));
        }
    }

    IEnumerator ChekPlayerCount()
    {
        while(!isDie)
        {
            playerPos = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < playerPos.Length; i++)
            {
                // Stops at the first player closer than 65 units, so playerNear ends false only
                // when every player is farther away. If no players are found, the loop does not
                // run and playerNear keeps its previous value.
                if (Vector3.Distance(transform.position, playerPos[i].transform.position) < 65)
                {
                    playerNear = true;
                    break;
                }
                else playerNear = false;
            }
            // Removes the beast only when nobody is near and the local object named me is not on
            // the boat; the spawner count is then decreased.
            if(!playerNear && !GameObject.Find("me").GetComponent<NetworkPlayer>().ontheBoat)
            {
                    PhotonNetwork.Destroy(gameObject);
                    GameObject.Find("me").GetComponent<NetworkPlayer>().spawnTroller.BeastDeCount();
            }
           
                yield return new WaitForSeconds(10);
        }
    }

    void Update()
    {
        
        // Only the owning client wanders; while run is set, movement comes from OverlapChase
        // instead.
        if (navAgent.enabled)
        {
            if (beastType == 0)
            {
                if (!run)
                    Path();
            }
            else if (beastType == 1)
            {
                if (!run)
                    BeastyPath();
            }
            else if (beastType == 2)
            {
                if (!run)
                    BeastyPath();
            }
        }
    }

    /// <param name="damage"> Величина повреждений </param>
    /// <param name="who"> Порядковый номер врагаответственного за повреждения </param>
    [PunRPC]
    public void OnDamageReceived(float damage, int who)
    {
        // A dead beast ignores further hits, so the death steps below run once per client.
        if (isDie)
            return;

        rewho = false;
        // Checks whether this attacker is already listed, so each one is recorded once; for
        // example, hits from 4, 7 and 4 leave asists as 4, 7.
        for (int i = 0; i < asists.Count; i++)
        {
            if (who == asists[i])
            {
                rewho = true;
            }
        }

        audio.Play();

        if (!rewho)
        {
            asists.Add(who);
        }

        // Every client lowers hp, so a client that does not own the beast sees the killing hit too;
        // the owner's synced hp still overwrites it.
        currHp -= damage;

        if (currHp <= 0)
        {
            // Destroy is local, so each client that receives this RPC removes its own copy after
            // 30 seconds.
            StartCoroutine(DestroyTrup());
            isDie = true;
            llider.isTrigger = true;
            anim.SetTrigger("Death");
            navAgent.enabled = false;
            // Only the owner decreases the spawner count, so a kill is counted once and not once
            // per client.
            if (photonView.isMine)
                GameObject.Find("me").GetComponent<NetworkPlayer>().spawnTroller.BeastDeCount();
        }
    }

    IEnumerator DestroyTrup()
    {
        yield return new WaitForSeconds(30);
        Destroy(gameObject);
    }

    /// <summary>
    /// Вперед
    /// </summary>
    void OutRun()
    {
        // With timer zeroed, reaching the current point makes Path pick a new one at once instead
        // of lingering; the beast keeps its wander route but at run speed.
        timer = 0;
        Path();
        navAgent.speed = runSpeed;
        run = true;
    }

    /// <summary>
    /// Преследование
    /// </summary>
    /// <param name="target"> Цель </param>
    void Chase(Transform target)
    {
        if (!isDie)
        {
            navAgent.speed = runSpeed;
            navAgent.SetDestination(target.position);
            run = true;
            anim.SetBool("Run", true);
            // Called on every chase step, so the attack animation starts as soon as something is
            // straight ahead.
            Attack();
        }
    }

    /// <summary>
    /// Проверка расстояни для преследования опр. игрока
    /// </summary>
    /// <param name="range"></param>
    /// <returns></returns>
    IEnumerator OverlapChase(float range)
    {
        if (navAgent.enabled)
        {
            while (true)
            {
                // Reads playerPos as last filled by ChekPlayerCount, so a newly joined player is
                // seen only after the next ten-second scan. The null check skips entries whose
                // objects were destroyed.
                for (int i = 0; i < playerPos.Length; i++)
                {
                    if (playerPos[i] != null)
                    {
                        float dist = Vector3.Distance(transform.position, playerPos[i].transform.position);
                        if (dist < range)
                        {
                            if (beastType == 0)
                                OutRun();

                            else if (beastType == 1)
                            {
                                // Type 1 chases only after it has lost hp; type 2 always chases.
                                if (currHp < maxHp )
                                    Chase(playerPos[i].transform);
                            }
                            else if (beastType == 2)
                            {
                                Chase(playerPos[i].transform);
                            }
                            // Only the first player found in range is acted on each step.
                            break;
                        }
                        else
                        {
                            // Each player out of range clears run and the Run animation, even if a
                            // later player in the array turns out to be near.
                            anim.SetBool("Run", false);
                            run = false;
                        }
                    }
                }

                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// атака
    /// </summary>
    void Attack()
    {
        RaycastHit hit;
        // Any collider straight ahead within rayDistance starts the attack animation; the damage
        // itself is applied separately in BeastAttack.
        if (Physics.Raycast(transform.position, transform.forward, out hit, rayDistance))
        {
            anim.SetBool("Attack", true);
            anim.SetBool("Run", false);
        }
    }

    public void BeastAttack()
    {
        RaycastHit hit;
        // The ray starts about 0.67 units above the pivot (Vector3.up / 1.5f). Only a
        // Player-tagged hit receives OnDmgReceived, which is sent to all clients.
        if (Physics.Raycast(transform.position + Vector3.up / 1.5f, transform.forward, out hit, rayDistance))
        {
            if (hit.collider.CompareTag("Player"))
            {
                hit.collider.GetComponent<PhotonView>().RPC("OnDmgReceived", PhotonTargets.All, Damage, 100);
            }
        }
        // The Attack flag is reset whether or not a player was hit.
        anim.SetBool("Attack", false);
    }

    void Idle()
    {
    }

    void Path()
    {
        if (navAgent.enabled)
        {
            if (searchWay == false)
            {
                searchPath();
            }
            else
            {
                if (!run)
                {
                    anim.SetBool("Walk", true);
                }
                else
                {
                    anim.SetBool("Run", true);
                }
                    
                navAgent.destination = randomPath;


                // Within 1.05 units of the point, the beast stops walking and counts timer down.
                // When timer reaches zero, searchWay is cleared and the next call picks a new
                // point.
                if (navAgent.remainingDistance < 1.05f)
                {
                    if (!run)
                    {
                        anim.SetBool("Walk", false);
                    }
                    timer -= Time.deltaTime;
                    if (timer <= 0)
                    {
                        searchWay = false;
                    }
                }
            }
        }
    }

    void BeastyPath()
    {
        if (navAgent.enabled)
        {
            if (searchWay == false)
            {
                searchPath();
            }
            else
            {
                anim.SetBool("Walk", true);
                navAgent.destination = randomPath;


                // Works like Path, but stops within 3.05 units and always uses the walk animation.
                if (navAgent.remainingDistance < 3.05f)
                {
                    anim.SetBool("Walk", false);
                    timer -= Time.deltaTime;
                    if (timer <= 0)
                    {
                        searchWay = false;
                    }
                }
            }
        }
    }
    void searchPath()
    {
        navAgent.speed = walkSpeed;
        // Sets how long the beast lingers at the point: 6 to 12 seconds.
        timer = Random.Range(6f, 12f);
        float randX = Random.Range(-10f, 10f);
        float randZ = Random.Range(-10f, 10f);
        // Moves the waypointer to a random spot up to 10 units away on each axis and 20 units up,
        // relative to its parent, then casts a ray straight down from it.
        waypointer.transform.localPosition = new Vector3(randX, 20, randZ);
        RaycastHit hit;

        if (Physics.Raycast(waypointer.transform.position, Vector3.down, out hit))
        {
            // Accepts only ground tagged Arena, snapped to the NavMesh within 1 unit. If either
            // step fails, searchWay stays false and the next frame tries again.
            if (hit.collider.CompareTag("Arena"))
            {
                NavMeshHit hitWay;
                if (NavMesh.SamplePosition(hit.point, out hitWay, 1, 1))
                {
                    randomPath = hitWay.position;
                    searchWay = true;
                }
            }
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Sends nothing but currHp; the cast on the reading side expects the boxed float that the
        // writer sent.
        if (stream.isWriting)
        {
            stream.SendNext(currHp);
        }
        else
        {
            currHp = (float)stream.ReceiveNext();
        }
    }
}
