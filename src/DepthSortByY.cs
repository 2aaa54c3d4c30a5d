/*
 * Sets the sorting order from height so lower objects draw in front, in edit mode too; y 1.5 with
 * offset 0 gives -150.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class DepthSortByY: MonoBehaviour
{
    Renderer renderer;
    int IsometricRangePerYUnit;
    [SerializeField] int offset;

    void Start()
    {
        renderer = GetComponent<Renderer>();
        IsometricRangePerYUnit = 100+offset;
    }

    void Update()
    {
        renderer.sortingOrder = -(int)(transform.position.y * IsometricRangePerYUnit);
    }
}
