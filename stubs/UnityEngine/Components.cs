// Stands in for Unity: the components and assets that Block Fall's scripts use. Nothing is drawn
// or heard: sprites, textures and clips are names, and sounds are reported for the player to print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 size;
	}

	public class Renderer : Component
	{
		public int sortingOrder;

		// Every sprite is 1 x 1 world units before scaling.
		public Bounds bounds
		{
			// These bounds carry only a size taken from the scale, with z as 0 and no centre;
			// Unity's bounds also follow the sprite's own size and the object's position.
			get { return new Bounds { size = new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), 0) }; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collider : Component
	{
	}

	// Orthographic, half-height 5 world units, at the origin.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Unity gives the first enabled camera tagged MainCamera, while this stub also returns a
		/// disabled one.
		/// </summary>
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float width = rect.width * Screen.width, height = rect.height * Screen.height;
			return new Vector3(((position.x - rect.x * Screen.width) / width - 0.5f) * 10 * width / height,
				((position.y - rect.y * Screen.height) / height - 0.5f) * 10, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float width = rect.width * Screen.width, height = rect.height * Screen.height;
			return new Vector3(rect.x * Screen.width + (position.x / (10 * width / height) + 0.5f) * width,
				rect.y * Screen.height + (position.y / 10 + 0.5f) * height, position.z);
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float pitch = 1;

		public void Play()
		{
			playing = true;
			Engine.report("play " + clip.name);
		}

		public void Stop()
		{
			if(playing) Engine.report("stop " + clip.name);
			playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}
	}
}
