// A stand-in for the Unity engine (not the engine): art, drawing and sound only hold their values.
namespace UnityEngine {
	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
		public Vector2 mainTextureScale;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer {
		Material instance;
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public class MeshFilter : Component {
	}

	public class TextMesh : Component {
		public string text;
	}

	public class AudioSource : Component {
		public float pitch = 1f;
		public void PlayOneShot(AudioClip clip) {
		}
	}
}
