using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps a root object named CameraFit whose BoxCollider2D describes the area to fit, then sizes
/// the main camera's viewport, aspect and orthographic size to that box on every LateUpdate.
/// </summary>
public class CameraFit : MonoBehaviour
{

	// Use this enumerates to select the desired resolution
	public enum resolutionTypes {
		Iphone_5_Portrait,
		Bluestacks,
		Scene
	}
	
	// Use this enumerates to select whether there is a banner on the screen or not
	public enum bannerTypes {
		None,
		AdMob_Top,
		AdMob_Bottom
	}
	
	public enum placementTypes {
		CenterMiddle,
		TopLeft,
		BottomRight,
		Stretch
	}
	
	public enum CornerTypes {
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	public resolutionTypes	designedResolution;
	public bannerTypes 		banner;
	public placementTypes	placement;
	
	private GameObject		_CameraFit;
	private BoxCollider2D	_CameraFitBoxCollider2D;
	
	private Vector2					resolution;			// Current Resolution
	private DeviceOrientation		orientation;		// Current Device Orientation


	private Vector2			adSizePX = Vector2.zero;
	private int				adDirection;
	private GameObject		backgroundCameraObject;
	private Camera			backgroundCamera;
	private int 			backgroundLayer;
	
	public Vector2 getCameraCorner(CornerTypes cornerType) {
		Vector2 returnValue = Vector2.zero;
		switch (cornerType) {
			case CornerTypes.BottomLeft:
				returnValue = new Vector2(_CameraFitBoxCollider2D.offset.x - _CameraFitBoxCollider2D.size.x * 0.5f, _CameraFitBoxCollider2D.offset.y - _CameraFitBoxCollider2D.size.y * 0.5f);
				break;
			case CornerTypes.BottomRight:
				returnValue = new Vector2(_CameraFitBoxCollider2D.offset.x + _CameraFitBoxCollider2D.size.x * 0.5f, _CameraFitBoxCollider2D.offset.y - _CameraFitBoxCollider2D.size.y * 0.5f);
				break;
			case CornerTypes.TopLeft:
				returnValue = new Vector2(_CameraFitBoxCollider2D.offset.x - _CameraFitBoxCollider2D.size.x * 0.5f, _CameraFitBoxCollider2D.offset.y + _CameraFitBoxCollider2D.size.y * 0.5f);
				break;
			case CornerTypes.TopRight:
				returnValue = new Vector2(_CameraFitBoxCollider2D.offset.x + _CameraFitBoxCollider2D.size.x * 0.5f, _CameraFitBoxCollider2D.offset.y + _CameraFitBoxCollider2D.size.y * 0.5f);
				break;
		}
		return returnValue;

	}


	public Vector2 getCorner(GameObject obj, CornerTypes cornerType) {
		Vector2 	returnValue = Vector2.zero;
		BoxCollider2D boxCollider;
		boxCollider = obj.GetComponent<BoxCollider2D>();
		switch (cornerType) {
			case CornerTypes.BottomLeft:
				returnValue = new Vector2(boxCollider.offset.x - boxCollider.size.x * 0.5f, boxCollider.offset.y - boxCollider.size.y * 0.5f);
				break;
			case CornerTypes.BottomRight:
				returnValue = new Vector2(boxCollider.offset.x + boxCollider.size.x * 0.5f, boxCollider.offset.y - boxCollider.size.y * 0.5f);
				break;
			case CornerTypes.TopLeft:
				returnValue = new Vector2(boxCollider.offset.x - boxCollider.size.x * 0.5f, boxCollider.offset.y + boxCollider.size.y * 0.5f);
				break;
			case CornerTypes.TopRight:
				returnValue = new Vector2(boxCollider.offset.x + boxCollider.size.x * 0.5f, boxCollider.offset.y + boxCollider.size.y * 0.5f);
				break;
		}
		return returnValue;
	}
	
	public Vector2 getSize(GameObject obj) {
		return obj.GetComponent<BoxCollider2D>().size;
	}
	
	public Vector2 getPosition(GameObject obj) {
		return obj.transform.position;
	}
	
	void Awake() {
		backgroundLayer = LayerMask.NameToLayer("Background");
		
		// Check if the Camera Fit object exists
		
		_CameraFit = GameObject.Find("CameraFit");
		
		if (_CameraFit == null) {
			_CameraFit = new GameObject("CameraFit");
		}
		
		_CameraFit.transform.parent = null;
		
		if (_CameraFit.GetComponent<BoxCollider2D>() == null) 
		{
			_CameraFit.AddComponent<BoxCollider2D>();
		}		
		
		_CameraFitBoxCollider2D = _CameraFit.GetComponent<BoxCollider2D>();
		
		// Reset so that with no banner Fit reserves nothing.
		adSizePX = Vector3.zero;		

		float table_width, table_height;
		
		table_width = 0;
		table_height = 0;
		
		adDirection = 0;
		
		switch(banner) {
			case bannerTypes.AdMob_Top:
			case bannerTypes.AdMob_Bottom:
				// We are getting the height of Screen in density-independent pixels ( height in pixel / (DPI/160) )
				
				table_height = Screen.height / (Screen.dpi / 160f);
				
				table_width = 0f;
				
				if (table_height <= 400f) {
					// Only for screen height 0 < height (in dp) <= 400, the banner height is : 32
					table_height = 32f;
				} else 
				if (table_height > 400f && table_height <= 720f) 
				{
					// Only for screen height 400 < height (in dp) <= 720, the banner height is : 50
					table_height = 50f;
				} else 
				if (table_height > 720f) {
					// Only for screen height 720 < height (in dp), the banner height is : 90
					table_height = 90f;
				}

				// The dp banner height is converted back to pixels, so 50 dp at 480 dpi reserves
				// 150 px of screen height. No width is reserved.
				adSizePX = new Vector2(table_width, table_height * (Screen.dpi / 160f));
				
				break;
		}
		
		if (banner == bannerTypes.None) {
			adDirection = 0;
		} else if (banner == bannerTypes.AdMob_Top)  {
			adDirection = 1;
		} else if (banner == bannerTypes.AdMob_Bottom) {
			adDirection = 2;
		}
		
		// Background camera for background color
		
		Destroy(GameObject.Find("BackgroundCamera"));
		
		backgroundCameraObject = new GameObject("BackgroundCamera");
		backgroundCameraObject.AddComponent<Camera>();
		backgroundCamera = backgroundCameraObject.GetComponent<Camera>();
		backgroundCamera.clearFlags = CameraClearFlags.SolidColor;
		// The background camera renders only the Background layer and the main camera excludes it,
		// so each object is drawn by one camera.
		backgroundCamera.cullingMask = 0;
		backgroundCamera.cullingMask |= (1 << backgroundLayer);
		
		backgroundCamera.orthographic = true;
		// Depth -2 draws the background camera before the main camera at depth -1, so the main
		// camera's viewport sits over the background colour.
		backgroundCamera.depth = -2f;
		backgroundCamera.transform.position = new Vector3(0f, 0f, -10f); // Fix the position of Z axis
		
		Camera.main.cullingMask &= ~(1 << backgroundLayer);
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		
		Camera.main.depth = -1f;
		
		// Sizes the collider before Start calls Fit, since Fit divides by the collider size.
		Compute();
		
	}

	// Use this for initialization
	void Start ()
	{
		Fit();
	}
	
	// Start Fitting the camera
	void Fit() {
		
		float screenWidth, screenHeight;
		float subscreensizeWidth, subscreensizeHeight;
		float table_width = 0f, table_height = 0f;
		
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		//////////////// Banner
		
		Vector2 adSize = new Vector2(screenWidth - adSizePX.x, screenHeight - adSizePX.y);
		
		
		// Compute the camera Aspect ratio
		Camera.main.aspect = _CameraFitBoxCollider2D.size.x/_CameraFitBoxCollider2D.size.y;
		
		
		
		// Fit the background
		// Calculate required ortho size
		
		Vector2 retNewOrtho = new Vector2(Camera.main.aspect, 1);
		// Largest rectangle with the box's aspect that fits the screen left after the banner, in
		// pixels. A box aspect of 0.5 on 1080x1770 free pixels gives 885x1770.
		Vector2 retOrtho = Mathf.Min(adSize.x/retNewOrtho.x, adSize.y/retNewOrtho.y) * retNewOrtho;
		
		
		
		Vector2 retRelativeBanner = new Vector2(adSizePX.x/Screen.width, adSizePX.y/Screen.height);
		
		// Calculate the width of viewport
		subscreensizeWidth = 1f - adSizePX.x/screenWidth;
		subscreensizeHeight = 1f - adSizePX.y/screenHeight;
		
		
		// Calculate the width of viewport - other option (remove the white cracks in some sizes)
		if (placement != placementTypes.Stretch) {
			// Outside Stretch the viewport matches that rectangle exactly, so it is letterboxed
			// rather than stretched.
			subscreensizeWidth = retOrtho.x/screenWidth;
			subscreensizeHeight = retOrtho.y/screenHeight;
		}
		
		// Update the x and y

		if (adDirection == 2) { // bottom banner
			switch (placement) {
					case placementTypes.CenterMiddle:
						// With a bottom banner the free band starts above the banner, so the
						// vertical centre is moved up by the banner fraction.
						table_height = retRelativeBanner.y + (1f - subscreensizeHeight - retRelativeBanner.y) * 0.5f;
						table_width = (1f - subscreensizeWidth) * 0.5f;
						break;
					case placementTypes.TopLeft:
						table_height = 1f - subscreensizeHeight;
						table_width = 0f;
						break;
					case placementTypes.BottomRight:
						table_height = retRelativeBanner.y;
						table_width = 1f - subscreensizeWidth;
						break;
					case placementTypes.Stretch:
						table_height = retRelativeBanner.y;
						table_width = 0f;
						break;
			}
		} else { // no banner, top banner
			switch (placement) {
					case placementTypes.CenterMiddle:
						// With a top banner the band below it is centred; with no banner the
						// banner fraction is 0.
						table_height = (1f - subscreensizeHeight - retRelativeBanner.y) * 0.5f;
						table_width = (1f - subscreensizeWidth) * 0.5f;
						break;
					case placementTypes.TopLeft:
						table_height = 1f - subscreensizeHeight - retRelativeBanner.y;
						table_width = 0f;
						break;
					case placementTypes.BottomRight:
						table_height = 0f;
						table_width = 1f - subscreensizeWidth;
						break;
					case placementTypes.Stretch:
						table_height = 0f;
						table_width = 0f;
						break;
			}
		}
		
		Camera.main.rect = new Rect(table_width, table_height, subscreensizeWidth, subscreensizeHeight);
		
		// Fits width of the object in the camera
		if (Camera.main.aspect > 1f) {
			// Fits height of object
			Camera.main.orthographicSize = Mathf.Min(_CameraFitBoxCollider2D.size.x, _CameraFitBoxCollider2D.size.y/1f) * 0.5f;
		} else {
			// Fits width of object
			Camera.main.orthographicSize = Mathf.Max(_CameraFitBoxCollider2D.size.x, _CameraFitBoxCollider2D.size.y/1f) * 0.5f;
		}
		
		// Center the camera to object
		Camera.main.transform.position = new Vector3(_CameraFit.transform.position.x, _CameraFit.transform.position.y, Camera.main.transform.position.z) + new Vector3(_CameraFitBoxCollider2D.offset.x, _CameraFitBoxCollider2D.offset.y, 0);
		
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		Compute();	
	}
	
	void Compute() {
		
		// CameraFit is in the root of the hierarchy!!!

		
		Scene scene = SceneManager.GetActiveScene();
		
		
		if (scene.isLoaded)
		{
		
			GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
			
			foreach (GameObject gameObj in roots)
			{
				// Every other root object is reparented under CameraFit each frame, so its
				// renderers count toward the Scene bounds; objects on the background layer stay at
				// the root so only the background camera draws them.
				if (!gameObj.Equals(Camera.main.gameObject) && gameObj.name != "CameraFit" && gameObj.layer != backgroundLayer) // If is not camera or CameraFit
				{
					gameObj.transform.parent = _CameraFit.transform;
				}
				
			}
			
		}
			
		// Save screen device property 1 frame before update		
		bool updateScreen = false;
		
		
		// Resolution and orientation are overwritten just before the comparisons, so updateScreen
		// stays false; Fit is called unconditionally at the end.
		resolution = new Vector2(Screen.width, Screen.height);
		
		orientation = Input.deviceOrientation;

		if (resolution.x != Screen.width || resolution.y != Screen.height)
		{
			resolution = new Vector2(Screen.width, Screen.height);
			updateScreen = true;
		}
		
		// updates orientation
		
		if ((Input.deviceOrientation != DeviceOrientation.FaceUp && 
		     Input.deviceOrientation != DeviceOrientation.FaceDown && 
		     Input.deviceOrientation != DeviceOrientation.Unknown)) 
		{
			if (orientation != Input.deviceOrientation)
			{
				orientation = Input.deviceOrientation;
				updateScreen = true;
			}
		}
		
		// Get bounds from scene


		if (designedResolution == resolutionTypes.Scene) {
			// The bounds start at CameraFit's position with zero size, so that point is always
			// inside the box even when no renderer is found.
			Bounds totalBounds = new Bounds(_CameraFit.transform.position, Vector3.zero);
			
			Renderer[] renderers;
			
			renderers = _CameraFit.GetComponentsInChildren<Renderer>();
			
			// Increase box size depending on all renderers
			foreach (Renderer render in renderers)
			{
				totalBounds.Encapsulate(render.bounds);
			}
			
			// Update BoxCollider2D
			
			Vector2 boxSize = totalBounds.size;
			Vector2 boxPos = totalBounds.center;
			
			// Need to update the offset to respect the scale of CameraFit
			boxSize = new Vector2(boxSize.x/_CameraFit.transform.localScale.x, boxSize.y/_CameraFit.transform.localScale.y);
			boxPos -= new Vector2(_CameraFit.transform.position.x, _CameraFit.transform.position.y);
			boxPos = new Vector2(boxPos.x/_CameraFit.transform.localScale.x, boxPos.y/_CameraFit.transform.localScale.y);
			
			_CameraFitBoxCollider2D.size = boxSize;
			_CameraFitBoxCollider2D.offset = boxPos;
			
		} else {
			
			Vector2 res = Vector2.zero;
			
			switch (designedResolution) {
				case resolutionTypes.Iphone_5_Portrait:	
					res = new Vector2(640, 1136);
					break;
				case resolutionTypes.Bluestacks:
					res = new Vector2(1280, 720);
					break;				
			}
			
			// Adjust the size relative to 10 x 10 units (Default camera size)
			float aspectRatio = res.x/res.y;
			
			// The box is 10 units high with width set by the design aspect, so 640x1136 gives
			// about 5.63 x 10 units and 1280x720 gives about 17.78 x 10.
			_CameraFitBoxCollider2D.size = new Vector2(aspectRatio, 1) * 10;
			
			// Offset
			_CameraFitBoxCollider2D.offset = Vector2.zero;
				

		}
		


		Fit();
		
	}
}
