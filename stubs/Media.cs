// Stand-in for the Unity engine's camera, renderers, audio and particles: they hold the values the
// game's scripts set and do plain work (a camera maps screen, viewport and world points; a particle
// system keeps its emitted particles until their lifetime ends); nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	/// <summary>
	/// This stub's RaycastHit has no members, unlike Unity's, which carries point, normal, distance
	/// and collider.
	/// </summary>
	public struct RaycastHit { }

	public class Camera : Behaviour
	{
		public float depth;
		public CameraClearFlags clearFlags;
		// Half the height of the view in world units, as an orthographic camera.
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.AllComponents())
					if (c is Camera cam && cam.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy) return cam;
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * HalfWidth, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * HalfWidth) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		/// <summary>
		/// The direction is always Vector3.forward, unlike Unity, which uses the camera's forward
		/// direction.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), Vector3.forward); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 0.3f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even without a clip or after a non-looping clip would
		/// end; in Unity it turns false in both cases.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Mesh : Object { }

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float lifetime;
		}

		readonly List<Particle> particles = new List<Particle>();
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public float gravityModifier;
		public bool isPlaying { get; private set; }

		internal override void OnAdded() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>(); }

		public int particleCount { get { return particles.Count; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		// Emits at the system's origin (local simulation space).
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++) particles.Add(new Particle { position = Vector3.zero, lifetime = startLifetime });
		}

		public int GetParticles(Particle[] into)
		{
			int n = System.Math.Min(into.Length, particles.Count);
			particles.CopyTo(0, into, 0, n);
			return n;
		}

		public void SetParticles(Particle[] from, int size)
		{
			particles.Clear();
			for (int i = 0; i < size; i++) if (from[i].lifetime > 0f) particles.Add(from[i]);
		}

		/// <summary>
		/// Particles here only age in place, and gravityModifier is never read, unlike Unity, which
		/// moves them by their velocity and gravity.
		/// </summary>
		void Update()
		{
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.lifetime -= Time.deltaTime;
				if (p.lifetime <= 0f) particles.RemoveAt(i); else particles[i] = p;
			}
		}
	}
}
