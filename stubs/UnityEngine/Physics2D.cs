// Stand-in for the Unity engine (not Unity's code): the 2D physics parts that the scripts touch.
// A Rigidbody2D moves by its velocity each fixed step; nothing else is simulated, and contacts are
// delivered by the host.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, angularDrag = 0.05f;
        // The last torque applied, kept for the host to read; no rotation is simulated.
        public float torque { get; private set; }
        public void AddTorque(float value) { torque = value; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }
}
