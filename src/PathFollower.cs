/*
 * Moves objectToMove at moveSpeed through this object's children in child order, changing only X
 * and Y, and leaves it at the last child.
 */
using UnityEngine;

public class PathFollower : MonoBehaviour 
{
	[SerializeField] private GameObject objectToMove;
	[SerializeField] private float moveSpeed;
	private GameObject[] PathNode;
	private Vector3 currentPositionHolder;
	/// <summary>
	/// The waypoint being approached; its Inspector value is the first one and must be below the
	/// child count.
	/// </summary>
	public int currentNode;

	private void Start () 
	{
		PathNode = new GameObject[this.transform.childCount];

		for (int i = 0; i < this.transform.childCount; i++)
		{
			PathNode[i] = this.transform.GetChild(i).gameObject;
		}
		CheckNode();
	}

	void CheckNode()
	{
		currentPositionHolder = PathNode[currentNode].transform.position;
	}

	private void Update ()
	 {
		// Exact comparison works because MoveTowards lands on the target once it is within one
		// step.
		if (objectToMove.transform.position.x != currentPositionHolder.x ||
			objectToMove.transform.position.y != currentPositionHolder.y) 
		{
			Vector3 correctedPos = new Vector3(currentPositionHolder.x, currentPositionHolder.y, objectToMove.transform.position.z);

			objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, correctedPos, moveSpeed * Time.deltaTime);
		}
		else
		{
			if (currentNode < PathNode.Length - 1)
			{
				currentNode++;
				CheckNode();
			}
		}
	}
}
