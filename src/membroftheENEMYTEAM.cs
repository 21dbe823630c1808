/*
 * Drives an enemy's NavMeshAgent through three states, chosen each frame from two sphere checks
 * against the player layer: patrolling to random ground points, chasing the player found by name
 * on wake-up, and standing still to fire projectiles at a set interval. TakeDamage lowers health
 * and removes the enemy after it hits zero.
 */
using UnityEngine;
using UnityEngine.AI;

public class membroftheENEMYTEAM : MonoBehaviour
{
    public NavMeshAgent agent;

    public Transform player;

    public LayerMask whatIsGround, whatIsPlayer;

    public float health;

    GameObject bulletInstance;

    //Patroling
    public Vector3 walkPoint;
    bool walkPointSet;
    public float walkPointRange;

    //Attacking
    public float timeBetweenAttacks;
    bool alreadyAttacked;
    public GameObject projectile;

    //States
    public float sightRange, attackRange;
    public bool playerInSightRange, playerInAttackRange;

    private void Awake()
    {
        player = GameObject.Find("dado").transform;
        agent = GetComponent<NavMeshAgent>();
    }

    private void Update()
    {
        //Check for sight and attack range
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // If only the attack sphere hits, as when attackRange exceeds sightRange, none of the
        // three branches runs that frame.
        if (!playerInSightRange && !playerInAttackRange) Patroling();
        if (playerInSightRange && !playerInAttackRange) ChasePlayer();
        if (playerInAttackRange && playerInSightRange) AttackPlayer();
    }

    private void Patroling()
    {
        // A search fails when its ray finds no ground, which leaves the point unset so the search
        // retries on the next frame.
        if (!walkPointSet) SearchWalkPoint();

        if (walkPointSet)
            agent.SetDestination(walkPoint);

        Vector3 distanceToWalkPoint = transform.position - walkPoint;

        //Walkpoint reached
        if (distanceToWalkPoint.magnitude < 1f)
            walkPointSet = false;
    }
    private void SearchWalkPoint()
    {
        //Calculate random point in range
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        // With a walkPointRange of 10, the point lands in a 20 by 20 square centred on the enemy,
        // at its current height.
        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        // The point is kept only if ground on the given layers lies within 2 units below it.
        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }
    private void ChasePlayer()
    {
        agent.SetDestination(player.position);
        
    }
    private void AttackPlayer()
    {
        //Make sure enemy doesn't move
        agent.SetDestination(transform.position);

        transform.LookAt(player);

        // This flag is set after a shot and cleared by ResetAttack after timeBetweenAttacks
        // seconds, so with a value of 2 the enemy fires at most once every 2 seconds.
        if (!alreadyAttacked)
        {
            bulletInstance = Instantiate(projectile, transform.position, Quaternion.identity) ;

            Rigidbody rb = bulletInstance.GetComponent<Rigidbody>();
            rb.AddForce(transform.forward * 100f, ForceMode.Impulse);
            rb.AddForce(transform.up * 2f, ForceMode.Impulse);

            alreadyAttacked = true;
            Invoke(nameof(ResetAttack), timeBetweenAttacks);
            Destroy(bulletInstance, 6);

        }

    }
    private void ResetAttack()
    {

        alreadyAttacked = false;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;

        // Removal waits 0.5 seconds, and hits during that time still lower health.
        if (health <= 0) Invoke(nameof(DestroyEnemy), 0.5f);
    }
    private void DestroyEnemy()
    {
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
