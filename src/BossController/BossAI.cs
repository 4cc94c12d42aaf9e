/*
 * Base for boss behaviour that shares distance checks, the attack flag and the link back to the
 * owning spawner. Subclasses supply the chase, attack and attack-start logic. Spawner must be
 * assigned before any spawner-based member is read, since SpawnPosition, ChaseDistance,
 * DistanceToSpawner, Unactive and Kill all go through it.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BossController
{
    public abstract class BossAI : MonoBehaviour
    {
        [Header("Fight Settings")]
        public float unactiveDistance;
        public float activeDistance;
        public float startAttackDistance;
        public float endAttackDistance;

        bool _attacking;

        internal NavMeshAgent agent;
        internal Transform player;


        public abstract void StartAttack();

        public abstract void ChasePlayer();

        public abstract void AttackPlayer();

        public bool Attacking
        {
            get { return _attacking; }
            set
            {
                // Only a change from false to true triggers StartAttack, so setting true every
                // frame starts the attack just once.
                if (value == true && _attacking == false)
                    StartAttack();

                _attacking = value; 
            }
        }

        public BossSpawner Spawner { get; set; }

        public Vector3 SpawnPosition => Spawner.transform.position;
        public float ChaseDistance => Spawner.chaseDistance;

        internal bool IsFighting { get; set; }

        internal bool CanFight => DistanceToPlayer < activeDistance;
        public bool CanUnactive => DistanceToSpawner > unactiveDistance;

        public void Unactive()
        {
            Spawner.IsActive = false;
        }

        public void Kill()
        {
            Spawner.IsDead = true;
        }

        public float DistanceToPlayer => Vector3.Distance(transform.position, player.position);
        public float DistanceToSpawner => Vector3.Distance(SpawnPosition, player.position);

        public virtual void Awake()
        {
            agent = GetComponent<NavMeshAgent>();
            player = PlayerController.instance.transform;
        }

        internal Vector3 GetDestinationArea()
        {
            // Snaps the target to the nearest navmesh point within 4 units; if none is found, the
            // raw player position is returned.
            if(NavMesh.SamplePosition(player.position, out NavMeshHit hit, 4, NavMesh.AllAreas))
            {
                return hit.position;
            }

            return player.position;
        }

        internal Vector3 lastPlayerPositon = Vector3.zero;
    }
}
