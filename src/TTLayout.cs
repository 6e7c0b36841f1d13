/*
 * Pins an object to an edge or corner of the orthographic view from Device.orthoScreenSize. Half
 * of its renderer's world bounds are subtracted so the object's edge, not its centre, sits the
 * padding inside the border. The renderer is the TextMeshPro label when set, after a forced mesh
 * rebuild so its bounds match the text, and otherwise the SpriteRenderer. Awake stores the device
 * insets when Device.IsIPhoneX() holds, and these act as minimum left, right and bottom paddings,
 * while top edges use paddingY alone. Start resolves the renderer before laying out.
 */
using UnityEngine;

using RenleDex;

public class TTLayout: MonoBehaviour {

	public SpriteRenderer sr;
	public TMPro.TextMeshPro tr;
	private Renderer r;
	
	public TTDirection referenceBorder;
	public float paddingX;
	public float paddingY;

	private float minLeftPadding;
	private float minRightPadding;
	private float minBottomPadding;

	void Awake() {
		if (Device.IsIPhoneX()) {
			minLeftPadding = Device.leftInset;
			minRightPadding = Device.rightInset;
			minBottomPadding = Device.bottomInset;
		}
	}

	void Start() {
		SetRenderer();
		UpdateLayout();
	}

	void SetRenderer() {
		if (sr != null) {
			r = sr;
		}

		if (tr != null) {
			tr.ForceMeshUpdate();
			r = tr.GetComponent<MeshRenderer>();
		}
	}

	public void UpdateLayout() {
		if (r == null) {
			return;
		}

		transform.position = GetLayoutPosition();
	}

	public Vector3 GetLayoutPosition() {
		if (r == null) {
			SetRenderer();
		}

		if (r == null) {
			return Vector3.zero;
		}

		var screenSize = Device.orthoScreenSize;
		var size = r.bounds.size;
		var currPos = transform.position;
		if (referenceBorder == TTDirection.TTRightUp) {
			// Example: view width 10, padding 0.5 and object width 2 give x = 5 - 0.5 - 1 = 3.5,
			// so the right edge rests at 4.5.
			currPos.x = screenSize.x * 0.5f - Mathf.Max(minRightPadding, paddingX) - size.x * 0.5f;
			currPos.y = screenSize.y * 0.5f - paddingY - size.y * 0.5f;
		} else if (referenceBorder == TTDirection.TTRightDown) {
			currPos.x = screenSize.x * 0.5f - Mathf.Max(minRightPadding, paddingX) - size.x * 0.5f;
			currPos.y = -screenSize.y * 0.5f + Mathf.Max(minBottomPadding, paddingY) + size.y * 0.5f;
		} else if (referenceBorder == TTDirection.TTLeftDown) {
			currPos.x = -screenSize.x * 0.5f + Mathf.Max(minLeftPadding, paddingX) + size.x * 0.5f;
			currPos.y = -screenSize.y * 0.5f + Mathf.Max(minBottomPadding, paddingY) + size.y * 0.5f;
		} else if (referenceBorder == TTDirection.TTDown) {
			currPos.y = -screenSize.y * 0.5f + Mathf.Max(minBottomPadding, paddingY) + size.y * 0.5f;
		} else if (referenceBorder == TTDirection.TTLeftUp) {
			currPos.x = -screenSize.x * 0.5f + Mathf.Max(minLeftPadding, paddingX) + size.x * 0.5f;
			currPos.y = screenSize.y * 0.5f - paddingY - size.y * 0.5f;
		}
		return currPos;
	}

}
