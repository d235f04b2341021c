// Does the engine's part for CameraFit through the stand-in in stubs/: builds the scene, sets the
// component's fields as the Inspector would, and plays one frame for each screen given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	/// <summary>
	/// Prints, for each screen given, what one frame made of the scene: the CameraFit collider,
	/// both cameras, the corners and, for each object given, its parent and what CameraFit reports
	/// for it. Returns 1 with the usage line when arguments are missing.
	/// </summary>
	static int Main(string[] args)
	{
		// Screens are the arguments after the three enum names, up to the first one holding '='.
		// For example, "Scene None Stretch 1080x1920@480 720x1280@320 Board=0,0,5,10" counts 2.
		int screens = args.Skip(3).TakeWhile(a => !a.Contains('=')).Count();
		if (args.Length < 4 || screens == 0) {
			Console.WriteLine("usage: <designedResolution> <banner> <placement> <width>x<height>@<dpi>... [Name=x,y,w,h[,Background]]...");
			return 1;
		}
		// Screen reads zero until set, and Camera.aspect divides by its height, so the first
		// screen is set before the scene is built.
		SetScreen(args[3]);

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
		CameraFit cameraFit = mainCamera.AddComponent<CameraFit>();
		// Enum.Parse matches names case-sensitively and throws on an unknown one.
		cameraFit.designedResolution = Enum.Parse<CameraFit.resolutionTypes>(args[0]);
		cameraFit.banner = Enum.Parse<CameraFit.bannerTypes>(args[1]);
		cameraFit.placement = Enum.Parse<CameraFit.placementTypes>(args[2]);

		List<GameObject> objects = new List<GameObject>();
		// Every later argument is read as an object: "Board=0,0,5,10" splits into its name and
		// four numbers.
		foreach (string arg in args.Skip(3 + screens)) {
			string[] parts = arg.Split('=', ',');
			// All four numbers are needed, since values[0] to values[3] are read below.
			float[] values = parts.Skip(1).Take(4).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
			GameObject obj = new GameObject(parts[0]);
			obj.transform.position = new Vector3(values[0], values[1], 0f);
			// Set after the position, because the Renderer keeps its bounds relative to it.
			obj.AddComponent<Renderer>().bounds = new Bounds(obj.transform.position, new Vector3(values[2], values[3], 0f));
			obj.AddComponent<BoxCollider2D>().size = new Vector2(values[2], values[3]);
			// Only an exact sixth part "Background" moves the object to layer 8.
			if (parts.Length > 5 && parts[5] == "Background") obj.layer = LayerMask.NameToLayer("Background");
			objects.Add(obj);
		}

		// Awake and Start reach CameraFit in the first frame only, so each later screen is fitted
		// by LateUpdate alone.
		foreach (string screen in args.Skip(3).Take(screens)) {
			SetScreen(screen);
			SceneManager.PlayFrame();

			// Neither name is made here, so both objects must come from the frame. Find gives the
			// earliest-made object of a name, or null, on which GetComponent throws.
			BoxCollider2D box = GameObject.Find("CameraFit").GetComponent<BoxCollider2D>();
			Camera main = Camera.main, background = GameObject.Find("BackgroundCamera").GetComponent<Camera>();
			Console.WriteLine("screen " + screen);
			Console.WriteLine("  CameraFit box: size " + box.size + ", offset " + box.offset);
			Console.WriteLine("  main camera: aspect " + Format(main.aspect) + ", orthographicSize " + Format(main.orthographicSize) + ", rect " + main.rect + ", position " + main.transform.position
				+ ", cullingMask " + main.cullingMask + ", depth " + main.depth + ", clearFlags " + main.clearFlags);
			Console.WriteLine("  background camera: cullingMask " + background.cullingMask + ", depth " + background.depth + ", clearFlags " + background.clearFlags);
			Console.WriteLine("  corners: " + string.Join(", ", Enum.GetValues<CameraFit.CornerTypes>().Select(c => c + " " + cameraFit.getCameraCorner(c))));
			foreach (GameObject obj in objects) {
				Console.WriteLine("  " + obj.name + ": parent " + (obj.transform.parent == null ? "none" : obj.transform.parent.gameObject.name) + ", position " + cameraFit.getPosition(obj)
					+ ", size " + cameraFit.getSize(obj) + ", BottomLeft " + cameraFit.getCorner(obj, CameraFit.CornerTypes.BottomLeft) + ", TopRight " + cameraFit.getCorner(obj, CameraFit.CornerTypes.TopRight));
			}
		}
		return 0;
	}

	// <width>x<height>@<dpi>
	static void SetScreen(string screen)
	{
		// "1080x1920@480" splits into width 1080, height 1920 and dpi 480.
		string[] parts = screen.Split('x', '@');
		Screen.width = int.Parse(parts[0]);
		Screen.height = int.Parse(parts[1]);
		Screen.dpi = float.Parse(parts[2], CultureInfo.InvariantCulture);
	}

	static string Format(float f)
	{
		// Two invariant decimals, as vectors and rects print.
		return f.ToString("F2", CultureInfo.InvariantCulture);
	}
}
