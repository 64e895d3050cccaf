/*
 * Instantiates Object as a child of this transform, on Awake unless CreateOnAwake is off. It uses
 * the prefab's local position and rotation unless the overrides are set. It can copy this object's
 * tag and layer to the clone's root (COPY) or also to every descendant found (COPY_RECURSIVE).
 */
using UnityEngine;

public class EL_ObjectLinker : MonoBehaviour {

	public enum Option {
		NONE,  //親から引き継がない
		COPY, //親から引き継ぐ
		COPY_RECURSIVE, //全階層の子に引き継ぐ
	}
	public Transform	Object;
	public bool			RemoveClone;
	public Option		TagOption;
	public Option		LayerOption;
	public bool			OverridePosition;
	public Vector3		Position;
	public bool			OverrideRotation;
	public Vector3		Rotation;
	public bool			CreateOnAwake = true;

	public Transform Create()
	{
		if( Object == null ) { return null; }

		Transform t = ( Transform )Instantiate( Object );
		
		// Local values are set after parenting so that they are relative to this object.
		t.parent = transform;
		t.localPosition = ( OverridePosition )? Position : Object.localPosition;
		t.localRotation = ( OverrideRotation )? Quaternion.Euler( Rotation ) : Object.localRotation;
		t.localScale = Object.localScale;
		// Gives the clone the prefab's exact name instead of Unity's "(Clone)" suffix.
		if( RemoveClone ) { t.name = Object.name; }

		string tag = gameObject.tag;
		int layer = gameObject.layer;
		// This result includes the clone root itself, so COPY_RECURSIVE also covers the root.
		Transform[] children = t.GetComponentsInChildren<Transform> ();

		if (TagOption == Option.COPY || TagOption == Option.COPY_RECURSIVE) {
						t.gameObject.tag = tag;
				}
		if (LayerOption == Option.COPY || LayerOption == Option.COPY_RECURSIVE) {
						t.gameObject.layer = layer;
				}

		if (children != null) {
			for (int i = 0; i < children.Length; i++) {
				if (TagOption == Option.COPY_RECURSIVE) {
					children[i].gameObject.tag = tag;
				}
				if (LayerOption == Option.COPY_RECURSIVE) {
					children[i].gameObject.layer = layer;
				}
			}
		}

		return t;
	}
	
	void Awake() {
		if( CreateOnAwake ) { Create(); }
	}

}
