// Stand-in for UnityEngine.AI's NavMeshAgent: walks straight to its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        public bool hasPath { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// The agent walks a straight line to the destination, ignoring stoppingDistance and the
        /// NavMesh, unlike Unity, which follows a computed path.
        /// </summary>
        internal override void Tick()
        {
            if (!hasPath || isStopped) return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= step) { transform.position = destination; hasPath = false; }
            else transform.position += to.normalized * step;
        }
    }
}
