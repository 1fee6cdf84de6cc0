using UnityEngine;

/// <summary>
/// Add this script to a game object you want to attach items to dynamically.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// The same prefab keeps the current child. A different prefab destroys the old child
		// first, and null only clears it. The result is the current child, or null.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;

				// Instantiate and set it as the child of the attachment point
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform child = mChild.transform;
				// The child is parented first so that the local reset below aligns it exactly with
				// the attachment point.
				child.parent = t;

				// Reset the local position, rotation and scale values
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
