// Stand-in for the Oculus SDK's math types (namespace Ovr) and its OVRPose, as OVRExtensions.cs reads and builds
// them: plain fields, no device.
namespace Ovr
{
	public struct Matrix4f
	{
		public float[,] m;
	}

	public struct Sizei
	{
		public int w, h;
	}

	public struct Vector2i
	{
		public int x, y;
	}

	public struct Vector2f
	{
		public float x, y;
	}

	public struct Vector3f
	{
		public float x, y, z;
	}

	public struct Quatf
	{
		public float x, y, z, w;
	}

	public struct Posef
	{
		public Quatf Orientation;
		public Vector3f Position;
	}
}

public struct OVRPose
{
	public UnityEngine.Vector3 position;
	public UnityEngine.Quaternion orientation;
}
