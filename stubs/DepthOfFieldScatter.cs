// Stand-in for the depth-of-field image effect (a renderer's part): it keeps the focal length that EyeFocus sets
// and draws nothing. It sits on a GameObject that has a Camera.
using UnityEngine;

public class DepthOfFieldScatter : MonoBehaviour
{
	public float focalLength = 10.0f;
}
