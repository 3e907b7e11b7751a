// Stand-in for the Unity engine's 2D physics as the game's scripts use it: bodies and colliders hold
// their values and forces change velocity, but nothing is simulated; the ignored layer pairs are
// recorded, and the host delivers contacts through Engine.Contact.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionDetectionMode2D { None, Continuous }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool fixedAngle;
		public Vector2 centerOfMass;
		public CollisionDetectionMode2D collisionDetectionMode;

		public void AddForce(Vector2 force)
		{
			// Velocity changes at once by force × fixedDeltaTime / mass (force (10,0) with mass 2
			// adds 0.1 to x per call), whereas Unity applies the force during the next physics
			// step.
			if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass);
		}

		/// <summary>
		/// The position is ignored, so no torque arises, unlike Unity, where a point away from the
		/// centre of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }

		public void AddTorque(float torque)
		{
			if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass;
		}
	}

	public class PhysicsMaterial2D : Object { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D { }

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collision2D(Collider2D other, Vector2 point)
		{
			collider = other;
			contacts = new[] { new ContactPoint2D { point = point } };
		}

		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint2D[] contacts { get; private set; }
	}

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class HingeJoint2D : Joint2D
	{
		public JointAngleLimits2D limits;
	}

	public class SpringJoint2D : Joint2D { }

	public class DistanceJoint2D : Joint2D { }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers[layer1, layer2]; }

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
		{
			if (ignore) { ignoredPairs.Add((a, b)); ignoredPairs.Add((b, a)); }
			else { ignoredPairs.Remove((a, b)); ignoredPairs.Remove((b, a)); }
		}

		internal static bool IsIgnored(Collider2D a, Collider2D b) { return ignoredPairs.Contains((a, b)); }

		internal static void Reset()
		{
			System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			ignoredPairs.Clear();
			gravity = new Vector2(0f, -9.81f);
		}
	}
}
