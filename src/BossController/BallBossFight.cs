/*
 * Runs the boss's fire attack and aims its head and gun bones at the player. While BossAI reports
 * Attacking, Update turns the body toward the player and starts an attack cycle whenever the
 * previous one has finished. Each cycle shows the fire particle, plays a random fire sound and
 * checks once for a hit at the fire points; after attackTime it hides the particle and allows the
 * next cycle. LateUpdate runs after animation, so its bone rotations override the animated pose
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BossController
{
    public class BallBossFight : BossFight
    {
        [Header("Fire Attack Settings")]
        public int fireDamage = 10;
        public float fireAttackRange = 3;

        [Header("Shot Attack Settings")]
        public int shotDamage = 20;

        public float attackTime;

        public GameObject fireAttackParticle;
        public Transform fireAttackPositions;

        [Space(10)]
        public Transform headBone;
        public Transform gunBone;
        [Space(10)]
        public float minGunAngle = -40;
        public float maxGunAngle = 18;
        public float headSpeed = 1;

        Transform target;

        bool nextAttack = true;

        [Space(10)]
        public AudioClip[] fireSounds;
        AudioSource audioSource;

        public override void Start()
        {
            base.Start();
            target = PlayerController.instance.transform;
            fireAttackParticle.SetActive(false);

            audioSource = GetComponent<AudioSource>();
        }

        void OnEnable()
        {
            // A cycle cut short by disabling would leave nextAttack false, so it is reset here to
            // let attacks start again after re-enabling.
            StopAllCoroutines();
            nextAttack = true;
        }

        void Update()
        {
            if (bossAI.Attacking == false)
                return;

            RotateToObject(PlayerController.instance.transform.position);
            Attack();
        }

        void LateUpdate()
        {
            Vector3 targetPosition = target.position;
            // Aims one unit above the player's pivot.
            targetPosition.y += 1;

            Quaternion DesiredHeadRotation = Quaternion.LookRotation(targetPosition - headBone.position, transform.up);
            // The head keeps only yaw, applied in world space; the gun keeps only pitch, applied
            // in local space and limited to minGunAngle..maxGunAngle.
            DesiredHeadRotation = Quaternion.Euler(0, DesiredHeadRotation.eulerAngles.y, 0);

            Quaternion DesiredGunRotation = Quaternion.LookRotation(targetPosition - gunBone.position, transform.up);
            DesiredGunRotation = Quaternion.Euler(ClampAngle(DesiredGunRotation.eulerAngles.x, minGunAngle, maxGunAngle), 0, 0);

            // The factor 1 - exp(-headSpeed * dt) makes the blend independent of frame rate. For
            // example, headSpeed 1 at dt 0.02 moves about 2% of the remaining way each frame.
            headBone.rotation = Quaternion.Slerp(headBone.rotation, DesiredHeadRotation, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
            gunBone.localRotation = Quaternion.Slerp(gunBone.localRotation, DesiredGunRotation, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
        }

        float ClampAngle(float angle, float min, float max)
        {
            // Euler angles come back in the range 0..360, so values above 180 are first mapped to
            // negatives. With the defaults, 350 becomes -10 and stays inside -40..18, while 300
            // becomes -60 and clamps to -40.
            if (angle > 180)
                angle -= 360;

            return Mathf.Clamp(angle, min, max);
        }

        void Attack()
        {
            if (nextAttack == false)
                return;

            StartCoroutine(AttackCoroutine());
        }

        void CheckFireAttack()
        {
            foreach (Transform position in fireAttackPositions)
            {
                // Each child of fireAttackPositions is probed with a fixed 0.8 radius. The first
                // collider found on layer 11 applies damage and ends the whole check, so one cycle
                // deals fireDamage at most once.
                Collider[] hitColliders = Physics.OverlapSphere(position.position, 0.8f);

                
                foreach (var hitCollider in hitColliders)
                {
                    if (hitCollider.gameObject.layer == 11)
                    {
                        SetPlayerDamage();
                        return;
                    }
                }
            }
        }

        void SetPlayerDamage()
        {
            PlayerStats.instance.currentHealth -= fireDamage;
        }

        IEnumerator AttackCoroutine()
        {
            nextAttack = false;
            fireAttackParticle.SetActive(true);

            PlaySound();
            CheckFireAttack();

            yield return new WaitForSeconds(attackTime);

            fireAttackParticle.SetActive(false);
            nextAttack = true;
        }

        private void PlaySound()
        {
            int index = Random.Range(0, fireSounds.Length);
            var clip = fireSounds[index];

            audioSource.PlayOneShot(clip);
        }
    }
}
