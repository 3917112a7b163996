// Stand-in for Unity's built-in components and assets: 2D colliders (overlap tested by the host
// each frame, rotation ignored), the 3D colliders NGUI buttons carry, an orthographic Camera,
// Animator (keeps its parameters, plays no clips), AudioSource, ParticleSystem, renderers, and
// blank assets (Sprite, AudioClip, Material), plus the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}

		/// <summary>Half the width and height of the box around the collider, in world units.</summary>
		internal abstract Vector2 Extents { get; }

		internal bool Overlaps(Collider2D other)
		{
			Vector2 a = Center, b = other.Center;
			if (this is CircleCollider2D ca && other is CircleCollider2D cb)
				return Vector2.Distance(a, b) <= ca.Extents.x + cb.Extents.x;
			if (this is CircleCollider2D || other is CircleCollider2D)
			{
				CircleCollider2D circle = this as CircleCollider2D ?? (CircleCollider2D)other;
				Collider2D box = circle == this ? other : this;
				Vector2 c = circle.Center, bc = box.Center, e = box.Extents;
				Vector2 nearest = new Vector2(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y));
				return Vector2.Distance(c, nearest) <= circle.Extents.x;
			}
			Vector2 ea = Extents, eb = other.Extents;
			return Math.Abs(a.x - b.x) <= ea.x + eb.x && Math.Abs(a.y - b.y) <= ea.y + eb.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Extents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 Extents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Vector2(r, r);
			}
		}
	}

	public class Collision2D
	{
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>An orthographic camera: the viewport, screen and world conversions come from its
	/// position, its orthographic size (half the view's height) and the screen's aspect.</summary>
	public class Camera : Behaviour
	{
		internal static Camera mainCamera;
		public float orthographicSize = 5f;

		/// <summary>The camera tagged MainCamera, else the first camera of the scene.</summary>
		public static Camera main
		{
			get
			{
				if (mainCamera != null && mainCamera.gameObject.activeInHierarchy) return mainCamera;
				Camera first = null;
				foreach (GameObject go in EngineHost.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled || !go.activeInHierarchy) continue;
					if (go.tag == "MainCamera") return mainCamera = c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * HalfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}

	/// <summary>Keeps the parameters, layer weights, speed and the last state played; plays no
	/// clips (the host sends what a clip's animation events would call). A copy made by
	/// Instantiate has its own tables.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		public float speed = 1f;
		public string playing;

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out float w) ? w : 0f; }
		public void Play(string stateName) { playing = stateName; }
		public void StopPlayback() { playing = null; }

		internal override object ShallowCopy()
		{
			Animator copy = (Animator)base.ShallowCopy();
			copy.parameters = new Dictionary<string, object>(parameters);
			copy.layerWeights = new Dictionary<int, float>(layerWeights);
			return copy;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float duration = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Clear() { }
	}

	public class Material : Object { }

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
