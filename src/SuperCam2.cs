/*
 * Frames a set of objects with an orthographic camera and leaves room for UI banners. A focus call
 * stores its settings. goFly then measures banner fractions from the UI camera, merges the
 * objects' renderer bounds, derives the target size and position, and sets per-second steps.
 * LateUpdate applies those steps until both targets are within one step, then snaps to them. Small
 * and large screens keep separate spacing and offset settings, chosen by isSmallScreen, which
 * Awake sets from the screen size.
 */
using System.Collections.Generic;
using Beldero.Utils;
using UnityEngine;

public class SuperCam2 : MonoBehaviourSingleton<SuperCam2>
{
	public struct CamState
	{
		public Vector3 pos;

		public float size;
	}

	public Camera cam;

	/// <summary>
	/// Objects whose renderer bounds are merged into the framed area; each focus call replaces the
	/// list.
	/// </summary>
	public List<GameObject> objectsForFocus = new List<GameObject>();

	public float animDuration;

	/// <summary>
	/// Divisor on the fitted size: a fitted size of 5 with objectSpace 2 gives 2.5, which zooms in.
	/// </summary>
	public float objectSpace;

	public float objectSpaceSmall;

	public bool useUiSpace;

	public bool dontCheckChildInObjects;

	/// <summary>
	/// Offset of the target as a fraction of the camera's half-width; a positive value moves the
	/// camera left.
	/// </summary>
	public float horizontalPos;

	public float horizontalPosSmall;

	public float verticalPos;

	public float verticalPosSmall;

	public List<GameObject> objectsBannerUp = new List<GameObject>();

	public List<GameObject> objectsBannerDown = new List<GameObject>();

	public List<GameObject> objectsBannerLeft = new List<GameObject>();

	public List<GameObject> objectsBannerRight = new List<GameObject>();

	public Camera uiCam;

	public bool flying { get; private set; }

	private Bounds focusBound;

	private float boundAspect;

	private float newCamSize;

	/// <summary>
	/// Change per second. It is infinite when the duration is zero, so the next frame snaps.
	/// </summary>
	private float stepCamSize;

	private Vector3 newCamPos;

	private Vector3 stepCamPos;

	/// <summary>
	/// These four hold the fractions of the UI camera's height (down, up) or width (left, right)
	/// covered by banners; each is 0 when there are none.
	/// </summary>
	private float bannerDown;

	private float bannerUp;

	private float bannerLeft;

	private float bannerRight;

	private bool isSmallScreen;

	public bool getIsSmallScreen()
	{
		return isSmallScreen;
	}

	private void LateUpdate()
	{
		if (flying)
		{
			float sizeStep = stepCamSize * Time.deltaTime;
			Vector3 posStep = stepCamPos * Time.deltaTime;
			// Both size and position must be within one step, so neither overshoots, and the last
			// frame lands exactly.
			if (Mathf.Abs(cam.orthographicSize - newCamSize) <= Mathf.Abs(sizeStep) && (cam.transform.position - newCamPos).magnitude <= posStep.magnitude)
			{
				flying = false;
				cam.orthographicSize = newCamSize;
				cam.transform.position = newCamPos;
			}
			else
			{
				cam.orthographicSize += sizeStep;
				cam.transform.position += posStep;
			}
		}
		OnGUI();
	}

	private void OnGUI()
	{
	}

	public void moveCamaraNow(bool useSmallScreen)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		// Jumps at once with no animation. Banner fractions are not recomputed here, so the last
		// values from Start or goFly apply.
		isSmallScreen = useSmallScreen;
		calcObjectBound();
		calcCamSize();
		calcCamPosition();
		cam.orthographicSize = newCamSize;
		cam.transform.position = newCamPos;
	}

	public void focuson(float time = 0.5f, float size = 1f, float size_small = 1f, bool noint = false, bool nochild = false, float hpos = 0f, float hpos_small = 0f, float vpos = 0f, float vpos_small = 0f, params GameObject[] objects)
	{
		animDuration = time;
		objectSpace = size;
		objectSpaceSmall = size_small;
		useUiSpace = !noint;
		dontCheckChildInObjects = nochild;
		horizontalPos = hpos;
		horizontalPosSmall = hpos_small;
		verticalPos = vpos;
		verticalPosSmall = vpos_small;
		objectsForFocus.Clear();
		foreach (GameObject focusObject in objects)
		{
			objectsForFocus.Add(focusObject);
		}
		goFly();
	}

	public bool focuson_b(float time = 0.5f, float size = 1f, bool noint = false, bool nochild = false, float hpos = 0f, float vpos = 0f, params GameObject[] objects)
	{
		// Acts only on large screens and writes only the large-screen settings; on small screens
		// it returns false.
		if (isSmallScreen)
		{
			return false;
		}
		animDuration = time;
		objectSpace = size;
		useUiSpace = !noint;
		dontCheckChildInObjects = nochild;
		horizontalPos = hpos;
		verticalPos = vpos;
		objectsForFocus.Clear();
		foreach (GameObject focusObject in objects)
		{
			objectsForFocus.Add(focusObject);
		}
		goFly();
		return true;
	}

	public bool focuson_s(float time = 0.5f, float size = 1f, bool noint = false, bool nochild = false, float hpos = 0f, float vpos = 0f, params GameObject[] objects)
	{
		// Same as focuson_b, but for small screens and their settings.
		if (!isSmallScreen)
		{
			return false;
		}
		animDuration = time;
		objectSpaceSmall = size;
		useUiSpace = !noint;
		dontCheckChildInObjects = nochild;
		horizontalPosSmall = hpos;
		verticalPosSmall = vpos;
		objectsForFocus.Clear();
		foreach (GameObject focusObject in objects)
		{
			objectsForFocus.Add(focusObject);
		}
		goFly();
		return true;
	}

	public void goFly()
	{
		if (objectsForFocus.Count == 0)
		{
			Debug.LogError("CamScript Error: objectsFor Focus array is empty");
		}
		// Both spacing values are divisors in calcCamSize; the call logs and continues.
		if (objectSpace == 0f || objectSpaceSmall == 0f)
		{
			Debug.LogError("CamScript Error: size = 0");
		}
		// Order matters: size needs the banner fractions and the bounds, position needs the new
		// size, and the steps need both.
		calcBannersSize();
		calcObjectBound();
		calcCamSize();
		calcCamPosition();
		calcStepValues();
		flying = true;
	}

	private void calcStepValues()
	{
		if (animDuration != 0f)
		{
			// Differences under 0.001 count as none, so a near-still target gives a zero step.
			if (Mathf.Abs(newCamSize - cam.orthographicSize) <= 0.001f)
			{
				newCamSize = cam.orthographicSize;
			}
			// Going from size 5 to 3 over 0.5 s gives -4 per second.
			stepCamSize = (newCamSize - cam.orthographicSize) / animDuration;
			if ((newCamPos - cam.transform.position).magnitude <= 0.001f)
			{
				newCamPos = cam.transform.position;
			}
			stepCamPos = (newCamPos - cam.transform.position) / animDuration;
		}
		else
		{
			stepCamSize = float.PositiveInfinity;
			stepCamPos = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
		}
	}

	public CamState saveCam()
	{
		return new CamState
		{
			pos = cam.transform.position,
			size = cam.orthographicSize
		};
	}

	public void loadCam(CamState state, float time = 0.5f)
	{
		newCamPos = state.pos;
		newCamSize = state.size;
		animDuration = time;
		calcStepValues();
		flying = true;
	}

	private void Awake()
	{
		identifyScreen();
		flying = false;
	}

	private void Start()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		calcBannersSize();
	}

	private void identifyScreen()
	{
		isSmallScreen = SysUtilsProxy.screenSize < 7.2f;
	}

	public void calcBannersSize()
	{
		bannerDown = 0f;
		if (objectsBannerDown.Count != 0)
		{
			Bounds downBounds = default(Bounds);
			foreach (GameObject banner in objectsBannerDown)
			{
				if (banner != null)
				{
					Renderer[] renderers = banner.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderer in renderers)
					{
						downBounds = add(downBounds, renderer.bounds);
					}
				}
			}
			if (downBounds.extents.magnitude > Mathf.Epsilon)
			{
				// How far the banners reach above the UI camera's bottom edge, as a fraction of
				// its full height: with a view from -5 to 5 and a banner top at -3, this gives
				// 2/10 = 0.2.
				bannerDown = Mathf.Max(downBounds.max.y - (uiCam.transform.position.y - uiCam.orthographicSize), 0f);
				bannerDown /= uiCam.orthographicSize * 2f;
			}
		}
		bannerUp = 0f;
		if (objectsBannerUp.Count != 0)
		{
			Bounds upBounds = default(Bounds);
			foreach (GameObject banner in objectsBannerUp)
			{
				if (banner != null)
				{
					Renderer[] renderers = banner.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderer in renderers)
					{
						upBounds = add(upBounds, renderer.bounds);
					}
				}
			}
			if (upBounds.extents.magnitude > Mathf.Epsilon)
			{
				// Same for the top: the distance from the view's top edge down to the banners'
				// lowest point.
				bannerUp = Mathf.Max(uiCam.transform.position.y + uiCam.orthographicSize - upBounds.min.y, 0f);
				bannerUp /= uiCam.orthographicSize * 2f;
			}
		}
		bannerLeft = 0f;
		if (objectsBannerLeft.Count != 0)
		{
			Bounds leftBounds = default(Bounds);
			foreach (GameObject banner in objectsBannerLeft)
			{
				if (banner != null)
				{
					Renderer[] renderers = banner.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderer in renderers)
					{
						leftBounds = add(leftBounds, renderer.bounds);
					}
				}
			}
			if (leftBounds.extents.magnitude > Mathf.Epsilon)
			{
				// The half-width is orthographicSize times aspect.
				bannerLeft = Mathf.Max(leftBounds.max.x - (uiCam.transform.position.x - uiCam.orthographicSize * uiCam.aspect), 0f);
				bannerLeft /= uiCam.orthographicSize * uiCam.aspect * 2f;
			}
		}
		bannerRight = 0f;
		if (objectsBannerRight.Count == 0)
		{
			return;
		}
		Bounds rightBounds = default(Bounds);
		foreach (GameObject banner in objectsBannerRight)
		{
			if (banner != null)
			{
				Renderer[] renderers = banner.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers)
				{
					rightBounds = add(rightBounds, renderer.bounds);
				}
			}
		}
		if (rightBounds.extents.magnitude > Mathf.Epsilon)
		{
			bannerRight = Mathf.Max(uiCam.transform.position.x + uiCam.orthographicSize * uiCam.aspect - rightBounds.min.x, 0f);
			bannerRight /= uiCam.orthographicSize * uiCam.aspect * 2f;
		}
	}

	private void calcCamSize()
	{
		if (useUiSpace)
		{
			// The visible area is the part banners don't cover; the bound is fitted along
			// whichever axis is tighter.
			float visibleWidth = cam.orthographicSize * cam.aspect * (1f - bannerRight - bannerLeft);
			float visibleHeight = cam.orthographicSize * (1f - bannerUp - bannerDown);
			float visibleAspect = visibleWidth / visibleHeight;
			if (boundAspect < visibleAspect)
			{
				// With extents.y 2 and banners of 0.1 up and 0.1 down, the size is 2/0.8 = 2.5, so
				// the objects fill the uncovered 80 percent.
				newCamSize = focusBound.extents.y / (1f - bannerUp - bannerDown);
			}
			else
			{
				// For a wider bound, the half-width divided by aspect gives the needed size,
				// scaled up for the left and right banners.
				newCamSize = focusBound.extents.x / cam.aspect / (1f - bannerLeft - bannerRight);
			}
		}
		else if (boundAspect < cam.aspect)
		{
			newCamSize = focusBound.extents.y;
		}
		else
		{
			newCamSize = focusBound.extents.x / cam.aspect;
		}
		newCamSize /= (isSmallScreen ? objectSpaceSmall : objectSpace);
	}

	private void calcCamPosition()
	{
		float x = focusBound.center.x;
		float y = focusBound.center.y;
		if (useUiSpace)
		{
			// Centers the objects in the uncovered area: with bannerUp 0.2, bannerDown 0 and size
			// 5, y rises by 1.
			float verticalBannerDiff = bannerUp - bannerDown;
			y += verticalBannerDiff * newCamSize;
			float horizontalBannerDiff = bannerRight - bannerLeft;
			x += horizontalBannerDiff * newCamSize * cam.aspect;
		}
		x -= ((isSmallScreen ? horizontalPosSmall : horizontalPos) * newCamSize * cam.aspect);
		y -= (isSmallScreen ? verticalPosSmall : verticalPos) * newCamSize;
		// Keeps the camera's current depth.
		newCamPos = new Vector3(x, y, cam.transform.position.z);
	}

	private void calcObjectBound()
	{
		// Starts as a zero-size bound, which add treats as empty, so the first accepted renderer
		// replaces it.
		focusBound = new Bounds(default(Vector3), default(Vector3));
		foreach (GameObject focusObject in objectsForFocus)
		{
			Renderer[] renderers = (dontCheckChildInObjects ? focusObject.GetComponents<Renderer>() : focusObject.GetComponentsInChildren<Renderer>());
			foreach (Renderer renderer in renderers)
			{
				Bounds bounds = renderer.bounds;
				// Renderers whose extents magnitude is under 0.3 add nothing.
				if (!(bounds.extents.magnitude < 0.3f))
				{
					Quaternion rotation = renderer.gameObject.transform.rotation;
					// The bounds are taken unrotated about z; the angle is folded to 0–90 degrees, and
					// an elongated box is widened as the angle nears 45 degrees. Axes are swapped at
					// 90 degrees so the rotated shape's extents come out right.
					float zAngle = rotation.eulerAngles.z % 180f;
					renderer.gameObject.transform.rotation = Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, 0f);
					bounds = renderer.bounds;
					// The rotation is restored at once, so the object is left as found.
					renderer.gameObject.transform.rotation = rotation;
					float extentX = bounds.extents.x;
					float extentY = bounds.extents.y;
					// Unrotated boxes whose extent product is under 0.3 are skipped.
					if (extentX * extentY < 0.3f)
					{
						continue;
					}
					if (zAngle > 90f)
					{
						zAngle = 180f - zAngle;
					}
					if (extentX > extentY)
					{
						// Extents of 4 by 1 at 45 degrees give lerp(1, 4, 1/6) = 1.5, so extentX
						// becomes 6; the lerps below then give 3.5 for both axes.
						extentX *= Mathf.Lerp(1f, extentX / extentY, ((zAngle > 45f) ? (90f - zAngle) : zAngle) / 270f);
					}
					else
					{
						extentY *= Mathf.Lerp(1f, extentY / extentX, ((zAngle > 45f) ? (90f - zAngle) : zAngle) / 270f);
					}
					float x = Mathf.Lerp(extentX, extentY, zAngle / 90f);
					float y = Mathf.Lerp(extentY, extentX, zAngle / 90f);
					bounds.extents = new Vector3(x, y, bounds.extents.z);
					focusBound = add(focusBound, bounds);
				}
			}
		}
		// Width-to-height ratio of the merged area; calcCamSize compares it with the camera's
		// ratio to choose the axis to fit.
		boundAspect = focusBound.size.x / focusBound.size.y;
	}

	private Bounds add(Bounds b1, Bounds b2)
	{
		// A zero-size bound counts as empty, so the other bound is returned unchanged.
		if (b1.size == Vector3.zero)
		{
			return b2;
		}
		if (b2.size == Vector3.zero)
		{
			return b1;
		}
		float minX = Mathf.Min(b1.min.x, b2.min.x);
		float minY = Mathf.Min(b1.min.y, b2.min.y);
		float minZ = Mathf.Min(b1.min.z, b2.min.z);
		float maxX = Mathf.Max(b1.max.x, b2.max.x);
		float maxY = Mathf.Max(b1.max.y, b2.max.y);
		float maxZ = Mathf.Max(b1.max.z, b2.max.z);
		return new Bounds
		{
			min = new Vector3(minX, minY, minZ),
			max = new Vector3(maxX, maxY, maxZ)
		};
	}
}
