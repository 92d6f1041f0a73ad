// Stands in for Unity's engine: the asset types (TextAsset, Texture, Texture2D, Sprite, AudioClip, Font, Material, RuntimeAnimatorController).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		internal string content = "";
		public string text => content;
		public byte[] bytes => data;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		/// <summary>
		/// Only the size is kept here; Unity's constructor also allocates the texture's pixel data.
		/// </summary>
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		internal Texture2D tex;
		public Texture2D texture => tex ??= new Texture2D { name = name };
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Font : Object { }

	public class Material : Object { }

	public class RuntimeAnimatorController : Object { }
}
