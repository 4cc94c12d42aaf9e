// Stand-in for UnityEngine.AI's navigation (engine not available here): everywhere is walkable, and an agent moves in a
// straight line toward its destination at its speed.
using System.Linq;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        /// <summary>When false the agent only advances nextPosition and leaves its transform alone.</summary>
        public bool updatePosition = true;
        public bool isStopped;

        Vector3 target;
        bool hasPath;
        Vector3? simulated; // the agent's own position while updatePosition is false

        public Vector3 destination
        {
            get => target;
            set { target = value; hasPath = true; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance => hasPath ? Vector3.Distance(nextPosition, target) : 0f;

        public Vector3 nextPosition
        {
            get => updatePosition ? transform.position : simulated ?? transform.position;
            set { if (updatePosition) transform.position = value; else simulated = value; }
        }

        public void ResetPath() => hasPath = false;

        /// <summary>One frame of movement for every agent: enabled agents on active objects step toward their destination
        /// by speed × deltaTime, stopping at stoppingDistance; an agent that is off starts again from its transform.</summary>
        internal static void Tick()
        {
            foreach (var agent in StandIn.Scene.objects.SelectMany(g => g.components.OfType<NavMeshAgent>()).ToList())
            {
                if (agent.updatePosition || !agent.isActiveAndEnabled) agent.simulated = null;
                if (!agent.isActiveAndEnabled || !agent.hasPath || agent.isStopped) continue;
                Vector3 position = agent.nextPosition, to = agent.target - position;
                float step = Mathf.Min(agent.speed * Time.deltaTime, to.magnitude - agent.stoppingDistance);
                if (step > 0f) agent.nextPosition = position + to.normalized * step;
            }
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Everywhere on the ground plane (y = 0) is walkable here, so the nearest point on the NavMesh is the point on the ground below or above it.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }
}
