/*
 * Keeps at most one spawned copy of a prefab as a child of this transform, and replaces it
 * whenever a different prefab is attached.
 */
using UnityEngine;

/// <summary>
/// Attachment point specifies an object that should be instantiated and attached to the character every time a specific item
/// is equipped. Upon de-equipping the item, the instantiated object is destroyed. A good example of this is weapons.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Equipment slot the attachment is bound to. Only items that go into this slot will cause the attachment to appear.
	/// </summary>

	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified object to this attachment point, destroying the previous one if necessary.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again returns the existing child untouched; passing null
		// destroys the current child without spawning a new one.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				// Get the transform for comparison
				Transform trans = transform;

				mChild = Instantiate(mPrefab, trans.position, trans.rotation) as GameObject;

				// Add this object as the child
				Transform t = mChild.transform;
				// Resetting local position, rotation and scale after parenting makes the child sit
				// exactly on the point, whatever the parent's own scale is.
				t.parent = trans;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
