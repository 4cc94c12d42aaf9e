/*
 * Drives a boss that chases the player on the navmesh and alternates fighting with timed rests.
 * Each frame Update starts the fight once the player is within activeDistance, hands control back
 * to the spawner when the player strays beyond unactiveDistance from it, then refreshes the chase
 * target and the Attacking flag. While enabled, a coroutine cycles the rest state, which stops the
 * agent, blocks chasing and attacking, and plays a steam sound. Disabling clears the fight flags
 * and returns the boss to its spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BossController
{
    public class BallBossAI : BossAI
    {
        [Header("Boss Rest Pose Settings")]
        public float restPoseCycleTime = 10;
        public float restPoseTime = 5;

        [Space(10)]
        public AudioClip[] steamSounds;
        AudioSource audioSource;

        bool _isResting = false;
        /// <summary>
        /// Setting the value also drives the animator, so assign it even when it is unchanged to
        /// replay the flap; the agent stands still while resting.
        /// </summary>
        public bool IsResting
        {
            get { return _isResting; }
            set
            {
                _isResting = value;
                agent.isStopped = value;
                RestPose();
            }
        }

        public override void Awake()
        {
            base.Awake();
            audioSource = GetComponent<AudioSource>();
        }

        void Update()
        {
            // Nothing here clears IsFighting except OnDisable, so once engaged the boss keeps
            // fighting until it is deactivated.
            if (CanFight)
                IsFighting = true;

            if (CanUnactive)
                Unactive();

            ChasePlayer();
            AttackPlayer();
        }

        public override void ChasePlayer()
        {
            if (Attacking == true || IsFighting == false || IsResting == true)
                return;

            // Skips re-pathing while Compare.Vector reports the player position unchanged since
            // the last destination was set, so the agent is not handed the same destination every
            // frame.
            if (Compare.Vector(player.position, lastPlayerPositon))
                return;

            //Ogranicz pole w którym znajduje się gracz (na wypadek, gdyby znajdował się poza nim)
            agent.destination = GetDestinationArea();
            lastPlayerPositon = player.position;
        }

        void RestPose()
        {
            GetComponent<Animator>()?.SetBool("Rest", IsResting);
            GetComponent<Animator>()?.SetTrigger("UseFlap");
        }

        public override void AttackPlayer()
        {
            // Attacks when the player is close or has left the spawner's chase radius. For
            // example, with startAttackDistance 3 and ChaseDistance 10, a player 2 units away or
            // 11 units from the spawner sets Attacking; a change from false to true fires
            // StartAttack through the base setter.
            if ((DistanceToPlayer < startAttackDistance || DistanceToSpawner > ChaseDistance) && IsFighting == true && IsResting == false)
                Attacking = true;
            else
                Attacking = false;
        }

        public override void StartAttack()
        {
            Debug.Log("Rozpoczynam Atak!");
        }

        void OnEnable()
        {
            agent.enabled = true;
            StartCoroutine(RestPoseCoroutine());
        }

        void OnDisable()
        {
            agent.enabled = false;
            Attacking = false;
            IsFighting = false;
            // Moving back to the spawn point puts the boss in place for the next time the spawner
            // enables it.
            transform.position = SpawnPosition;

            StopAllCoroutines();
        }

        IEnumerator RestPoseCoroutine()
        {
            IsResting = false;

            while (true)
            {
                if (CanFight == true)
                {
                    // CanFight is checked only at the top of each pass, so once a cycle has begun
                    // it runs its full wait and rest even if the player leaves.
                    yield return new WaitForSeconds(restPoseCycleTime);
                    IsResting = true;
                    PlaySteamSound();

                    yield return new WaitForSeconds(restPoseTime);
                    IsResting = false;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        public void PlaySteamSound()
        {
            int index = Random.Range(0, steamSounds.Length);
            var clip = steamSounds[index];

            audioSource.PlayOneShot(clip);
        }
    }
}
