/*
 * Checks CameraFit on a scene rebuilt for each test. NewScene empties the shared scene, sets the
 * static screen and adds the main camera carrying CameraFit. Each test then adds objects, plays
 * frames and reads back the collider named CameraFit, the main camera, parents and the corner
 * queries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test builds a scene in the stand-in as the engine would: a main camera carrying CameraFit
// with the Inspector's values, the device's screen, then frames.
public class CameraFitTests
{
	/// <summary>
	/// Clearing comes first: each new GameObject joins the active scene, so an earlier test's
	/// objects would otherwise stay.
	/// </summary>
	static CameraFit NewScene(CameraFit.resolutionTypes resolution, CameraFit.bannerTypes banner, CameraFit.placementTypes placement, int width, int height, float dpi)
	{
		SceneManager.NewScene();
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
		CameraFit cameraFit = mainCamera.AddComponent<CameraFit>();
		cameraFit.designedResolution = resolution;
		cameraFit.banner = banner;
		cameraFit.placement = placement;
		return cameraFit;
	}

	static GameObject Sprite(string name, float x, float y, float width, float height)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0f);
		// Set after the position, because the Renderer stores its bounds relative to it. The
		// sprite has no collider.
		obj.AddComponent<Renderer>().bounds = new Bounds(obj.transform.position, new Vector3(width, height, 0f));
		return obj;
	}

	static BoxCollider2D Box()
	{
		// Find gives the earliest-made object of that name, so a test that made its own CameraFit
		// object reads that object's collider.
		return GameObject.Find("CameraFit").GetComponent<BoxCollider2D>();
	}

	static void Near(float expected, float actual)
	{
		Assert.Equal(expected, actual, 3);
	}

	static void Near(Vector2 expected, Vector2 actual)
	{
		Near(expected.x, actual.x);
		Near(expected.y, actual.y);
	}

	static void NearRect(float x, float y, float width, float height)
	{
		Rect rect = Camera.main.rect;
		Near(new Vector2(x, y), new Vector2(rect.x, rect.y));
		Near(new Vector2(width, height), new Vector2(rect.width, rect.height));
	}

	[Theory]
	[InlineData(CameraFit.resolutionTypes.Iphone_5_Portrait, 640f / 1136 * 10)]
	[InlineData(CameraFit.resolutionTypes.Bluestacks, 1280f / 720 * 10)]
	public void FitsTheDesignedResolution(CameraFit.resolutionTypes resolution, float boxWidth)
	{
		// On a portrait 1080 x 1920 screen, the box is 10 high and as wide as the design's aspect:
		// 640/1136*10 ≈ 5.63 for Iphone_5_Portrait. orthographicSize 5 is half its height.
		NewScene(resolution, CameraFit.bannerTypes.None, CameraFit.placementTypes.CenterMiddle, 1080, 1920, 480f);
		GameObject cameraFitObject = new GameObject("CameraFit");
		cameraFitObject.transform.position = new Vector3(2f, 3f, 0f);
		// The offset 7,7 is expected back at zero, and the camera is expected at this object's
		// position 2,3.
		cameraFitObject.AddComponent<BoxCollider2D>().offset = new Vector2(7f, 7f);
		SceneManager.PlayFrame();

		Near(new Vector2(boxWidth, 10f), Box().size);
		Near(Vector2.zero, Box().offset);
		Near(boxWidth / 10f, Camera.main.aspect);
		Near(5f, Camera.main.orthographicSize);
		Near(new Vector2(2f, 3f), Camera.main.transform.position);
	}

	[Fact]
	public void FitsTheSceneAndKeepsTheBackgroundLayerOut()
	{
		NewScene(CameraFit.resolutionTypes.Scene, CameraFit.bannerTypes.None, CameraFit.placementTypes.CenterMiddle, 1000, 1000, 160f);
		GameObject holder = new GameObject("Holder");
		GameObject cameraFitObject = new GameObject("CameraFit");
		// The CameraFit object starts inside Holder. After the frame it is expected to be a root,
		// with Holder, A and B under it.
		cameraFitObject.transform.parent = holder.transform;
		cameraFitObject.transform.position = new Vector3(-5f, -3f, 0f);
		GameObject a = Sprite("A", -2f, 0f, 2f, 2f), b = Sprite("B", 3f, 4f, 2f, 2f);
		GameObject sky = Sprite("Sky", 50f, 50f, 10f, 10f);
		// Layer 8 keeps Sky a root and out of the box, which it would stretch to 55,55.
		sky.layer = LayerMask.NameToLayer("Background");
		SceneManager.PlayFrame();

		Assert.Same(cameraFitObject, GameObject.Find("CameraFit"));
		Assert.Null(cameraFitObject.transform.parent);
		Assert.Null(Camera.main.transform.parent);
		Assert.Null(sky.transform.parent);
		foreach (GameObject child in new[] { holder, a, b }) Assert.Same(cameraFitObject.transform, child.transform.parent);
		// The box holds A, B and CameraFit's own position (-5,-3): x -5..4, y -3..5.
		Near(new Vector2(9f, 8f), Box().size);
		// The offset is the box centre (-0.5, 1) minus CameraFit's position (-5, -3). The camera
		// goes to that centre, with a size of half the box's height of 8.
		Near(new Vector2(4.5f, 4f), Box().offset);
		Near(9f / 8f, Camera.main.aspect);
		Near(4f, Camera.main.orthographicSize);
		Near(new Vector2(-0.5f, 1f), Camera.main.transform.position);
	}

	// 1080 px at 480 dpi are 360 dp; heights at 480 dpi: 1200 px = 400 dp, 1920 = 640, 2160 = 720,
	// 2163 = 721; banners of 32, 50 and 90 dp are 96, 150 and 270 px.
	[Theory]
	[InlineData(CameraFit.bannerTypes.None, 1920, 0f, 1f)]
	[InlineData(CameraFit.bannerTypes.AdMob_Bottom, 1920, 150f / 1920, 1770f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, 1920, 0f, 1770f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, 1200, 0f, 1104f / 1200)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, 2160, 0f, 2010f / 2160)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, 2163, 0f, 1893f / 2163)]
	public void LeavesRoomForTheBanner(CameraFit.bannerTypes banner, int height, float y, float freeHeight)
	{
		// Stretch fills the free area whatever the design, so only the banner shapes the rect. The
		// cases give 32 dp at 400 dp high, 50 dp at 640 and 720, and 90 dp at 721.
		NewScene(CameraFit.resolutionTypes.Iphone_5_Portrait, banner, CameraFit.placementTypes.Stretch, 1080, height, 480f);
		SceneManager.PlayFrame();

		// A bottom banner lifts y by its height; a top banner leaves y at 0. Both shorten the rect
		// to the free height.
		NearRect(0f, y, 1f, freeHeight);
	}

	// A 5 x 10 box on 1080 x 1770 free pixels above a 150 px banner: 885 x 1770.
	[Theory]
	[InlineData(CameraFit.placementTypes.CenterMiddle, 97.5f / 1080)]
	[InlineData(CameraFit.placementTypes.TopLeft, 0f)]
	[InlineData(CameraFit.placementTypes.BottomRight, 195f / 1080)]
	public void PlacesTheViewportAcross(CameraFit.placementTypes placement, float x)
	{
		NewScene(CameraFit.resolutionTypes.Scene, CameraFit.bannerTypes.AdMob_Bottom, placement, 1080, 1920, 480f);
		// Aspect 0.5 on 1770 free pixels gives 885 wide, leaving 195 px. CenterMiddle takes half
		// (97.5), TopLeft none and BottomRight all.
		Sprite("Board", 0f, 0f, 5f, 10f);
		SceneManager.PlayFrame();

		NearRect(x, 150f / 1920, 885f / 1080, 1770f / 1920);
	}

	// The Bluestacks box on 1080 x 1770 free pixels: 1080 x 607.5, beside a 150 px banner.
	[Theory]
	[InlineData(CameraFit.bannerTypes.AdMob_Bottom, CameraFit.placementTypes.CenterMiddle, 731.25f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Bottom, CameraFit.placementTypes.TopLeft, 1312.5f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Bottom, CameraFit.placementTypes.BottomRight, 150f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, CameraFit.placementTypes.CenterMiddle, 581.25f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, CameraFit.placementTypes.TopLeft, 1162.5f / 1920)]
	[InlineData(CameraFit.bannerTypes.AdMob_Top, CameraFit.placementTypes.BottomRight, 0f)]
	public void PlacesTheViewportUpAndDownBesideTheBanner(CameraFit.bannerTypes banner, CameraFit.placementTypes placement, float y)
	{
		// 1080 wide at 1280:720 is 607.5 high, leaving 1162.5 spare. Centred adds 581.25 to the
		// free area's floor, which is 150 with the banner below and 0 above.
		NewScene(CameraFit.resolutionTypes.Bluestacks, banner, placement, 1080, 1920, 480f);
		SceneManager.PlayFrame();

		NearRect(0f, y, 1f, 607.5f / 1920);
	}

	[Fact]
	public void ReplacesTheBackgroundCamera()
	{
		NewScene(CameraFit.resolutionTypes.Bluestacks, CameraFit.bannerTypes.None, CameraFit.placementTypes.CenterMiddle, 1920, 1080, 160f);
		// This object has no camera. Since Find gives the earliest-made object of a name, finding
		// another shows this one left the scene.
		GameObject old = new GameObject("BackgroundCamera");
		SceneManager.PlayFrame();

		Assert.NotSame(old, GameObject.Find("BackgroundCamera"));
		Camera background = GameObject.Find("BackgroundCamera").GetComponent<Camera>();
		Assert.Equal(CameraClearFlags.SolidColor, background.clearFlags);
		// Layer 8 only, while the main camera draws all else. At depth -2 it draws before the main
		// camera at -1.
		Assert.Equal(1 << 8, background.cullingMask);
		Assert.True(background.orthographic);
		Assert.Equal(-2f, background.depth);
		Assert.Equal(new Vector3(0f, 0f, -10f), background.transform.position);
		Assert.Equal(~(1 << 8), Camera.main.cullingMask);
		Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
		Assert.Equal(-1f, Camera.main.depth);
	}

	[Fact]
	public void RefitsEveryFrame()
	{
		NewScene(CameraFit.resolutionTypes.Scene, CameraFit.bannerTypes.None, CameraFit.placementTypes.CenterMiddle, 1000, 1000, 160f);
		// A is 4 x 2, centred at 2,0. Aspect 2 on the square screen gives a half-high viewport
		// from y 0.25.
		GameObject a = Sprite("A", 2f, 0f, 4f, 2f);
		SceneManager.PlayFrame();
		Near(new Vector2(4f, 2f), Box().size);
		NearRect(0f, 0.25f, 1f, 0.5f);
		Near(new Vector2(2f, 0f), Camera.main.transform.position);

		Screen.width = 1000;
		Screen.height = 500;
		// On the 2:1 screen, A spans y 2..4, yet the box is expected 4 x 4 centred at 0,2,
		// reaching y 0. The viewport becomes half as wide, from x 0.25.
		a.transform.position = new Vector3(0f, 3f, 0f);
		SceneManager.PlayFrame();

		Near(new Vector2(4f, 4f), Box().size);
		Near(2f, Camera.main.orthographicSize);
		NearRect(0.25f, 0f, 0.5f, 1f);
		Near(new Vector2(0f, 2f), Camera.main.transform.position);
	}

	[Fact]
	public void GivesCornersAndSizesToOtherScripts()
	{
		// With no banner, the corners are ±(1280/720 × 5) ≈ 8.89 across and ±5 up, so the camera
		// stays centred on the origin.
		CameraFit cameraFit = NewScene(CameraFit.resolutionTypes.Bluestacks, CameraFit.bannerTypes.None, CameraFit.placementTypes.CenterMiddle, 1920, 1080, 160f);
		GameObject obj = new GameObject("Door");
		obj.transform.position = new Vector3(3f, 4f, 0f);
		BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(2f, 4f);
		// The corners are expected at offset ± half size: x 1 ± 1 and y 0 ± 2. They leave out the
		// Door's position 3,4, which getPosition gives alone.
		collider.offset = new Vector2(1f, 0f);
		SceneManager.PlayFrame();

		float halfWidth = 1280f / 720 * 5;
		Near(new Vector2(-halfWidth, 5f), cameraFit.getCameraCorner(CameraFit.CornerTypes.TopLeft));
		Near(new Vector2(halfWidth, 5f), cameraFit.getCameraCorner(CameraFit.CornerTypes.TopRight));
		Near(new Vector2(-halfWidth, -5f), cameraFit.getCameraCorner(CameraFit.CornerTypes.BottomLeft));
		Near(new Vector2(halfWidth, -5f), cameraFit.getCameraCorner(CameraFit.CornerTypes.BottomRight));
		Near(new Vector2(0f, 2f), cameraFit.getCorner(obj, CameraFit.CornerTypes.TopLeft));
		Near(new Vector2(2f, 2f), cameraFit.getCorner(obj, CameraFit.CornerTypes.TopRight));
		Near(new Vector2(0f, -2f), cameraFit.getCorner(obj, CameraFit.CornerTypes.BottomLeft));
		Near(new Vector2(2f, -2f), cameraFit.getCorner(obj, CameraFit.CornerTypes.BottomRight));
		Near(new Vector2(2f, 4f), cameraFit.getSize(obj));
		Near(new Vector2(3f, 4f), cameraFit.getPosition(obj));
	}
}
