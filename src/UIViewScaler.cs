/*
 * Adjusts a UI object's scale and height to the final camera size, once at Start or after a frame
 * delay. If the app aspect is in aspectScaleCorrect, x and y scale become camera aspect divided by
 * baseUIScale. That scale is reduced so contentSize fits the camera view and is capped at
 * maxUIScale. If the aspect is in aspectPosCorrect, the object's height is mapped from a reference
 * view of half-height baseUICamSize into the real camera view. It is then lowered if the content
 * would extend past the view height.
 */
using UnityEngine;

/// <summary>
/// Scales and positions UI View according to result camera size;
/// </summary>
public class UIViewScaler: MonoBehaviour {
	public Camera workCamera;
	public Vector2 contentSize;
	public MageAppAspectRatio[] aspectScaleCorrect;
	public MageAppAspectRatio[] aspectPosCorrect;
	/// <summary>
	/// Zero or negative runs the adjustment immediately in Start.
	/// </summary>
	public int delayInFrames;
	public float baseUICamSize = 768;
	public float baseUIScale = 1.5f;
	public float maxUIScale = 10.0f;
	public bool useLocalPosition = true;
	private void SetScaleAndPosition() {
		Vector3 tmpVec = this.transform.localScale;
		MageAppAspectRatio currentAspect = AppState.instance.aspect;

		if (this.workCamera == null) {
			// Falls back to Camera.main when no camera is assigned.
			this.workCamera = Camera.main;
		}

		float correctScale = 1.0f;
		Vector2 arScreenSize = new Vector2(workCamera.orthographicSize * workCamera.aspect * 2, workCamera.orthographicSize * 2);

		if (aspectScaleCorrect != null) {
			for (int i = 0; i < aspectScaleCorrect.Length; i++) {
				if (currentAspect == aspectScaleCorrect[i]) {
					// For example, aspect 1.5 over baseUIScale 1.5 gives 1. If contentSize.x is
					// 3200 and the view is 3072 wide, the next check lowers the scale to 0.96.
					correctScale = workCamera.aspect / baseUIScale;
					// check for camera boundaries
					if (correctScale * contentSize.x > arScreenSize.x) {
						correctScale = arScreenSize.x / contentSize.x;
					}
					if (correctScale * contentSize.y > arScreenSize.y) {
						correctScale = arScreenSize.y / contentSize.y;
					}
					if (correctScale >= maxUIScale) correctScale = maxUIScale;

					
					tmpVec = this.transform.localScale;
					tmpVec.x = correctScale;
					tmpVec.y = correctScale;
					this.transform.localScale = tmpVec;
					break;
				}
			}
		}

		if (useLocalPosition) {
			tmpVec = this.transform.localPosition;
		} else {
			tmpVec = this.transform.position;
		}

		// this calculation assumes that ui camera is in 0,0,0 with 0,0,0 rotation
		float upY;
		if (useLocalPosition) {
			// Fraction of the reference view measured down from its top edge: y 768 gives 0, y 0
			// gives 0.5, y -768 gives 1.
			upY = (baseUICamSize - tmpVec.y) / (baseUICamSize * 2f);
		} else {
			Vector3 uiCamPos = this.workCamera.transform.position;
			upY = (uiCamPos.y + baseUICamSize - tmpVec.y) / (baseUICamSize * 2f);
		}
		if (aspectPosCorrect != null) {
			for (int i = 0; i < aspectPosCorrect.Length; i++) {
				if (currentAspect == aspectPosCorrect[i]) {
					// Places the same fraction down from the real view's top. With
					// orthographicSize 1024, upY 0.5 and scale 1, the result is 0. correctScale
					// stays 1 unless the scale branch above matched.
					float posYres = workCamera.orthographicSize - workCamera.orthographicSize * 2 * upY * correctScale;
					if (!useLocalPosition)  {
						posYres += this.workCamera.transform.position.y;
					}
					// Moves the object down by the amount that posYres plus the content height
					// exceeds the view's full height; x and z are left unchanged.
					if (posYres + contentSize.y > arScreenSize.y) {
						float posDelta = posYres + contentSize.y - arScreenSize.y;
						posYres -= posDelta;
					}
					tmpVec.y = posYres;
					if (useLocalPosition) {
						this.transform.localPosition = tmpVec;
					} else {
						this.transform.position = tmpVec;
					}
					break;
				}
			}
		}
	}

	// Use this for initialization
	private void Start() {
		if (delayInFrames > 0) {
			StartCoroutine(CoroutineHandler.WaitForANumberOfFrames(delayInFrames, SetScaleAndPosition));
		} else {
			SetScaleAndPosition();
		}
	}
}
