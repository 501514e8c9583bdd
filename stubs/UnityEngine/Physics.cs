// Stand-in for Unity's physics, rendering and audio components: they hold their state; no physics is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float mass { get; set; } = 1;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		// Nothing is simulated, so there is nothing to put to sleep or wake.
		public void Sleep() { }
		public void WakeUp() { }

		// A force acts for one fixed step on a unit mass.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force * Time.fixedDeltaTime;
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(rotation * force, mode);
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);
		/// <summary>
		/// The mode is ignored here and in AddForce; in Unity, Impulse and VelocityChange apply the
		/// whole amount at once.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += torque * Time.fixedDeltaTime;
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Collision
	{
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
		public GameObject gameObject { get; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class FixedJoint : Joint { }

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
		}

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public void SetFloat(string property, float value) => floats[property] = value;
		public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0;
		public void SetTexture(string property, Texture t) => textures[property] = t;
		public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : default;
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// The first read makes a blank Material, while Unity copies the renderer's shared
		/// material.
		/// </summary>
		public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };
		public Vector3[] normals { get; set; } = new Vector3[0];
		/// <summary>
		/// Setting a smaller count leaves the list as it is here, while Unity's setter drops the
		/// extra submeshes.
		/// </summary>
		public int subMeshCount { get => submeshes.Count; set { while (submeshes.Count < value) submeshes.Add(new int[0]); } }
		public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
		public void SetTriangles(int[] triangles, int submesh) => submeshes[submesh] = (int[])triangles.Clone();
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		/// <summary>
		/// mesh returns the very object set, while Unity's mesh getter first gives the filter its
		/// own copy of a shared mesh.
		/// </summary>
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>How many times Play was called.</summary>
		public int playCount { get; private set; }
		/// <summary>
		/// isPlaying stays true here, as nothing plays out, while Unity's turns false when the clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; playCount++; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour { }
}
