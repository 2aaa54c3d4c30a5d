/*
 * Keeps fixTarget on the camera each frame, except while the camera is left of the first vertex,
 * where its X is mirrored across that vertex.
 */
using UnityEngine;

public class FixPerspective : MonoBehaviour 
{
	[SerializeField] private Transform[] vertices;
	[SerializeField] private Transform cam;
	[SerializeField] private Transform fixTarget;

	private void Start () 
	{
	}

	private void Update () 
	{
		if (cam.position.x < vertices[0].position.x) 
		{
			// E.g. vertex x 2 and camera x -1 give x 5; building a Vector2 sets Z to 0.
			fixTarget.position = new Vector2(vertices[0].position.x + Mathf.Abs(vertices[0].position.x - cam.position.x), cam.position.y);
			return;
		}

		fixTarget.position = cam.position;				
	}
}
