/*
 * Each frame, also in edit mode, sets the renderer's sorting order to world Y times (100 +
 * offset), truncated; e.g. y 2.5 with offset 0 gives 250.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
[ExecuteInEditMode]
public class DepthSortByYMirror : MonoBehaviour 
{
	private Renderer renderer;
	private int IsometricRangePerYUnit;
	[SerializeField] private int offset;

	private void Start () 
	{
		renderer = GetComponent<Renderer>();
		IsometricRangePerYUnit = 100 + offset;
	}
	
	private void Update () 
	{
		renderer.sortingOrder = (int)(transform.position.y * IsometricRangePerYUnit);
	}
}
