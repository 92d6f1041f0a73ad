// Stands in for Unity's engine: the built-in components the scripts use (audio, renderers, particles, physics).
using System;

namespace UnityEngine
{
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		[NonSerialized] double startedAt;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => playing && (loop || (clip != null && EngineHost.now - startedAt < clip.length));

		public void Play() { playing = true; startedAt = EngineHost.now; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		/// <summary>
		/// This does nothing here and leaves isPlaying unchanged, whereas Unity plays the clip once
		/// alongside any current clip.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null) Play();
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	// duration: how long a Play lasts (isPlaying), 1 s unless set; particles are not simulated.
	public class ParticleSystem : Component
	{
		[NonSerialized] double playedAt = double.NegativeInfinity;
		public float startSize { get; set; } = 1f;
		public float duration { get; set; } = 1f;
		public bool isPlaying => EngineHost.now - playedAt < duration;
		public void Play() => playedAt = EngineHost.now;
		public void Stop() => playedAt = double.NegativeInfinity;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		/// <summary>
		/// The force is added straight to velocity here, while Unity's physics scales it by mass.
		/// </summary>
		public void AddForce(Vector2 force) => velocity += force;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
