using UnityEngine;

/// <summary>
/// Specialized script that provides item attachment points, such as the left/right hands of a character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

    GameObject myPrefab;
	GameObject myChild;

	/// <summary>
	/// Attach the specified prefab. Returns new game object instance.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// The same prefab returns the existing child without creating it again.
		if (myPrefab != prefab)
		{
			myPrefab = prefab;
			if (myChild != null) Destroy(myChild);

			// A null prefab only removes the old child.
			if (prefab != null)
			{
				Transform t = transform;

				myChild = Instantiate(myPrefab, t.position, t.rotation);
				Transform myTrans = myChild.transform;
				// Parented and then reset, so the child sits exactly on the point whatever the
				// prefab's own transform.
				myTrans.parent = t;
				myTrans.localPosition = Vector3.zero;
				myTrans.localRotation = Quaternion.identity;
				myTrans.localScale = Vector3.one;
			}
		}
		return myChild;
	}
}
