/*
 * Extension methods copy OVR math structs field by field into Unity types, and for vectors,
 * quaternions and poses they flip right-handed data to left-handed by default.
 */
using UnityEngine;

/// This class provides useful type conversions between different math types in OVR and Unity.
public static class OVRExtensions
{
	public static Matrix4x4 ToMatrix4x4(this Ovr.Matrix4f ovrMat)
	{
		Matrix4x4 tempMat = new Matrix4x4();
		for (int row = 0; row < 4; ++row)
		{
			for (int col = 0; col < 4; ++col)
			{
				// Copied with the same row and column indices, so no transpose happens.
				tempMat[row, col] = ovrMat.m[row, col];
			}
		}

		return tempMat;
	}

	public static Vector2 ToVector2(this Ovr.Sizei size)
	{
		return new Vector2(size.w, size.h);
	}

	public static Vector2 ToVector2(this Ovr.Vector2i vec)
	{
		return new Vector2(vec.x, vec.y);
	}

	public static Vector2 ToVector2(this Ovr.Vector2f vec)
	{
		return new Vector2(vec.x, vec.y);
	}

	public static Vector3 ToVector3(this Ovr.Vector3f vec, bool rhToLh = true)
	{
		Vector3 tempVec = new Vector3(vec.x, vec.y, vec.z);
		if (rhToLh)
		{
			// Negating z mirrors the point across the xy plane.
			tempVec.z = -tempVec.z;
		}
		return tempVec;
	}

	public static Quaternion ToQuaternion(this Ovr.Quatf quat, bool rhToLh = true)
	{
		Quaternion tempQuat = new Quaternion(quat.x, quat.y, quat.z, quat.w);
		if (rhToLh)
		{
			// Negating x and y applies the same mirror to the rotation, so it stays consistent
			// with the converted positions.
			tempQuat.x = -tempQuat.x;
			tempQuat.y = -tempQuat.y;
		}
		return tempQuat;
	}

	/// <summary>
	/// Passes the same handedness flag to both parts, so the position and orientation stay in the
	/// same convention.
	/// </summary>
	public static OVRPose ToPose(this Ovr.Posef pose, bool rhToLh = true) {
		return new OVRPose
		{
			position = ToVector3(pose.Position, rhToLh), 
			orientation = ToQuaternion(pose.Orientation, rhToLh)
		};
	}
}
