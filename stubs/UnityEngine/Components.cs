// Stand-in of the Unity engine: the plain built-in components (camera, 2D physics bodies and colliders,
// renderers, audio, animator, particles, text mesh, canvas). No rendering, sound output or collision
// solving: they keep the values the scripts set and read back; a body moves by its velocity each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public bool fixedAngle;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb == null || rb.isKinematic) continue;
				rb.velocity += gravity * rb.gravityScale * dt;
				go.transform.position += (Vector3)(rb.velocity * dt);
			}
		}

		/// <summary>The enabled colliders whose bounds hold the point.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>())
				.Where(c => c.enabled && c.bounds.Contains(new Vector3(point.x, point.y, c.bounds.center.z))).ToArray();
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		protected virtual Vector2 Extent { get { return Vector2.zero; } }
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector2 e = Extent;
				return new Bounds(transform.position, new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), 0));
			}
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		protected override Vector2 Extent { get { return size; } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		protected override Vector2 Extent { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public class Collision2D
	{
		readonly GameObject other;
		public Collision2D(GameObject other) { this.other = other; }
		public GameObject gameObject { get { return other; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}
	public class TrailRenderer : Renderer
	{
		public float startWidth = 1, endWidth = 1;
	}

	/// <summary>A sound with no samples; a placeholder lasts one second.</summary>
	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>No sound here: Play writes the clip's name to the log and the source reports itself
	/// playing until the clip's length has passed (in real time, as audio ignores the time scale) or for ever when it loops.
	/// One set to play on awake plays its clip when its object wakes or is switched on.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		bool playing, paused;
		float startedAt, pausedAt;
		public bool isPlaying { get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); } private set { playing = value; } }
		public void Play()
		{
			isPlaying = true;
			paused = false;
			startedAt = Time.realtimeSinceStartup;
			Engine.Log("[sound] " + (clip == null ? "(no clip)" : clip.name) + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
		}
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.realtimeSinceStartup; } isPlaying = false; }
		/// <summary>Plays a paused source on from where it was; one that is stopped or has ended stays still.</summary>
		public void UnPause() { if (paused) { isPlaying = true; startedAt += Time.realtimeSinceStartup - pausedAt; } paused = false; }
	}

	/// <summary>Records the triggers and bools the scripts set.</summary>
	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
	public sealed class Canvas : Behaviour { }
	public sealed class CanvasRenderer : Component
	{
		public void SetAlpha(float a) { }
	}
}
