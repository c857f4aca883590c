// Stands in for the Unity engine: transform, rendering, text, camera and audio components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Children follow their parent's position and rotation; sizes multiply down the tree (lossyScale).
	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition = Vector3.zero;
		internal Quaternion localRotation = Quaternion.identity;
		Vector3 scale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 localScale { get { return scale; } set { scale = value; } }

		internal Vector3 lossyScale { get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); } }

		// Re-parenting keeps the world position and rotation.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value == null ? null : value; // a destroyed parent counts as none
				if (parentT != null) parentT.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

		// Degrees about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = Quaternion.Normalized(localRotation * Quaternion.Euler(xAngle, yAngle, zAngle));
		}
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Texture texture;
		Vector2 offset;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return texture; } set { texture = value; } }
		public Vector2 mainTextureOffset { get { return offset; } set { offset = value; } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		// A colour never set is white, alpha 1.
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		internal Material Copy()
		{
			var m = new Material();
			m.name = name;
			foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
			m.texture = texture;
			m.offset = offset;
			return m;
		}
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		internal Texture2D(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		bool on = true;
		Material mat;
		internal bool visible;

		public bool enabled { get { return on; } set { on = value; } }
		// Each renderer has its own material.
		public Material material { get { if (mat == null) mat = new Material(); return mat; } }
		// Set each frame by Engine.Step: enabled, on an active object and inside Camera.main's view.
		public bool isVisible { get { return visible; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			var r = (Renderer)original;
			on = r.on;
			if (r.mat != null) {
				mat = r.mat.Copy();
				map[r.mat] = mat;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }

		// A unit quad in the xy plane: bottom left, bottom right, top right, top left.
		internal static Mesh Quad()
		{
			var m = new Mesh();
			m.verts = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
			m.uvs = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			return m;
		}

		internal Mesh Copy()
		{
			var m = new Mesh();
			m.verts = (Vector3[])verts.Clone();
			m.uvs = (Vector2[])uvs.Clone();
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m = Mesh.Quad();
		public Mesh mesh { get { return m; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			var f = (MeshFilter)original;
			m = f.m.Copy();
			map[f.m] = m;
		}
	}

	public sealed class TextMesh : Component
	{
		string content = "";
		public string text { get { return content; } set { content = value; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			content = ((TextMesh)original).content;
		}
	}

	public sealed class GUIText : Behaviour
	{
		string content = "";
		Material mat;

		public string text { get { return content; } set { content = value; } }
		public Material material { get { if (mat == null) mat = new Material(); return mat; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			var g = (GUIText)original;
			content = g.content;
			if (g.mat != null) {
				mat = g.mat.Copy();
				map[g.mat] = mat;
			}
		}
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name) { this.name = name; }
	}

	// No sound device: it keeps its state and tells Engine.Events what would be heard.
	public sealed class AudioSource : Behaviour
	{
		AudioClip source;
		float vol = 1;
		bool looping, playing, paused;

		public AudioClip clip { get { return source; } set { source = value; } }
		public float volume { get { return vol; } set { vol = Mathf.Clamp(value, 0, 1); } }
		public bool loop { get { return looping; } set { looping = value; } }
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (source == null) return;
			playing = true;
			paused = false;
			Engine.Events.Add("music " + source.name + " plays");
		}

		public void Pause()
		{
			if (!playing) return;
			playing = false;
			paused = true;
			Engine.Events.Add("music paused");
		}

		public void Stop()
		{
			if (!playing && !paused) return;
			playing = paused = false;
			Engine.Events.Add("music stopped");
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			Engine.Events.Add("sound " + clip.name);
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			var a = (AudioSource)original;
			source = a.source;
			vol = a.vol;
			looping = a.looping;
		}
	}

	// Perspective, looking along its transform's +z, vertical field of view 60 degrees, aspect from Screen.
	public sealed class Camera : Behaviour
	{
		const float FieldOfView = 60, Near = 0.3f, Far = 1000;

		// The first enabled camera on an active scene object.
		public static Camera main {
			get {
				foreach (Component c in Engine.components) {
					var cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.enabled && cam.go.Live) return cam;
				}
				return null;
			}
		}

		static float TanHalf { get { return Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad); } }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Pixel (0, 0) is the bottom left; the ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect;
			float y = (position.y / Screen.height * 2 - 1) * TanHalf;
			Vector3 dir = transform.rotation * new Vector3(x, y, 1);
			return new Ray(transform.position + dir * Near, dir);
		}

		// Pixels from the bottom left, and z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = p.x / (p.z * TanHalf * Aspect);
			float y = p.y / (p.z * TanHalf);
			return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, p.z);
		}

		// Whether a sphere at center with that radius is at least partly inside the view.
		internal bool Sees(Vector3 center, float radius)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (center - transform.position);
			if (p.z + radius < Near || p.z - radius > Far) return false;
			float tx = TanHalf * Aspect, ty = TanHalf;
			// Distance outside each side plane through the eye: x = z tx, x = -z tx, y = z ty, y = -z ty.
			if ((Mathf.Abs(p.x) - p.z * tx) / Mathf.Sqrt(1 + tx * tx) > radius) return false;
			if ((Mathf.Abs(p.y) - p.z * ty) / Mathf.Sqrt(1 + ty * ty) > radius) return false;
			return true;
		}
	}
}
