/*
 * Owns one boss object and switches it on when a collider enters a trigger sphere around the
 * spawner. At Start it builds that trigger with radius reactionDistance and links the child BossAI
 * back to itself. IsActive mirrors its state to BossManager and to the boss object. IsDead
 * deactivates the boss and, on death, marks a matching kill subquest done.
 */
using UnityEngine;

namespace BossController
{
    public class BossSpawner : MonoBehaviour
    {
        [Header("Settings")]
        public int BossID;

        [Header("Boss Object")]
        [SerializeField] GameObject boss;

        public float chaseDistance = 10;
        [SerializeField] float reactionDistance = 14;

        BossAI _bossAI;

        bool _isActive;
        bool _isDead;

        public BossAI BossAI
        {
            get { return _bossAI; }
            set
            {
                _bossAI = value;
                // Assigning the AI also hands it this spawner, which its spawn position, chase
                // distance, Unactive and Kill rely on.
                BossAI.Spawner = this;
            }
        }

        public bool IsActive 
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                BossManager.instance.Active = _isActive;
                boss.SetActive(_isActive);
            }
        }

        public bool IsDead
        {
            get { return _isDead; }
            set
            {
                _isDead = value;
                // Any assignment to IsDead, including false, deactivates the boss.
                IsActive = false;
                if (_isDead) CheckIsSubquestDone();
            }
        }

        //Find BossAI
        void Start()
        {
            CreateTrigger();
            BossAI = boss.GetComponentInChildren<BossAI>();
        }

        void CreateTrigger()
        {
            SphereCollider sc = gameObject.AddComponent<SphereCollider>();
            sc.isTrigger = true;
            sc.radius = reactionDistance;
            gameObject.layer = 17;
        }

        void OnTriggerEnter(Collider other)
        {
            // Once dead, the boss is not reactivated by the trigger.
            if (IsDead == true)
                return;

            IsActive = true;
        }

        void CheckIsSubquestDone()
        {
            Subquest subquest = QuestManager.instance.CurrentSubquest;

            // The type match is exact, so a subclass of SubquestKill does not count.
            if (subquest.GetType() != typeof(SubquestKill))
                return;

            if (((SubquestKill)subquest).bossID == BossID)
            {
                QuestCheck.SetSubquestDone();
            }
        }

        void OnEnable()
        {
            SaveSystemRefContainer.instance.AddToContainer(this);
        }

        void OnDestroy()
        {
            SaveSystemRefContainer.instance.RemoveFromContainer(this);
        }
    }
}
