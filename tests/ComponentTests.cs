/*
 * Builds small scenes by hand in a Session that does not start the game, steps them with
 * Engine.Frame, and checks single components by their effects. It covers scene bundle downloads,
 * the NG GUI's scaling, password masking and taps, trigger-driven hiding, render helpers, camera
 * followers and viewport fitting, texture and log loaders, and the MD5 helper. Loads records each
 * Loaded(bool) message its object gets, and Drawer draws one NG element every OnGUI. Rendered
 * gives an object a MeshRenderer so that Shown can read its visibility.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NG;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	class Loads : MonoBehaviour
	{
		public List<bool> got = new List<bool>();
		void Loaded(bool ok) { got.Add(ok); }
	}

	class Drawer : MonoBehaviour
	{
		public NGElement element;
		void OnGUI() { element.Draw(); }
	}

	static GameObject Rendered(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static string Shown(params GameObject[] objects)
	{
		// One character per object, in argument order: a shown object then a hidden one gives
		// "10".
		return string.Concat(Array.ConvertAll(objects, o => o.renderer.enabled ? "1" : "0"));
	}

	/// <summary>
	/// Allows 0.05 either way for float rounding.
	/// </summary>
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.05f, expected + 0.05f); }

	static void Tap(float x, float y)
	{
		Engine.Tap(x, y);
		// One frame after the tap lets it be handled before the next check.
		Engine.Frame(0.02f);
	}

	[Fact]
	public void SceneBundleDownloadsOneAtATimeLoadsFromTheDataFolderAndAMissingOneFails()
	{
		using (Session s = new Session(start: false))
		{
			GameObject go = new GameObject("Bundles");
			AssetBundleManager bundles = go.AddComponent<AssetBundleManager>();
			Loads loads = go.AddComponent<Loads>();
			string error = "none";
			bundles.StartCoroutine(bundles.DownloadScenes("stage1", e => error = e));
			// The second callback writes "second" whatever it gets, so error ending as null shows
			// that the first download reported success and that the second callback did not write
			// last.
			bundles.StartCoroutine(bundles.DownloadScenes("stage2", e => error = "second"));
			Assert.Equal(1f, bundles.GetDownloadRatio());
			Engine.Frame(0.02f);
			Assert.Null(error);
			Assert.Equal(-1f, bundles.GetDownloadRatio());
			// The saved bundle must equal the served file byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "www/RP3D/RP3DCappuccino/stage1.unity3d")),
				File.ReadAllBytes(Path.Combine(s.data, "stage1.unity3d")));

			bundles.StartCoroutine(bundles.LoadAssetBundle("stage1"));
			Engine.Frame(0.02f);
			Assert.Equal(new List<bool> { true }, loads.got);
			Assert.True(bundles.ExistFile("stage1.unity3d"));
			bundles.Delete("stage1");
			Assert.False(bundles.ExistFile("stage1.unity3d"));

			loads.got.Clear();
			// stage9 is not served, so the download reports a 404 and saves no file, while the
			// load sends Loaded(false) and never true.
			bundles.StartCoroutine(bundles.LoadAssetBundle("stage9"));
			bundles.StartCoroutine(bundles.DownloadScenes("stage9", e => error = e));
			Engine.Frame(0.02f);
			Assert.Contains("404", error);
			Assert.False(bundles.ExistFile("stage9.unity3d"));
			Assert.NotEmpty(loads.got);
			Assert.DoesNotContain(true, loads.got);
		}
	}

	[Fact]
	public void NGGuiScalesDesignUnitsToTheScreenMasksPasswordsAndTapsOnlyShownEnabledButtons()
	{
		using (Session s = new Session(start: false))
		{
			// Half of the 1280x720 default, so every design unit halves: font size 40 is drawn as
			// 20.
			Screen.SetResolution(640, 360, false);
			int tapped = 0;
			NGElement panel = new NGElement(NGGUI.LAYOUT.LayoutRB, new Rect(0, 0, 400, 200));
			NGButton button = (NGButton)panel.Add(new StageButton(NGGUI.LAYOUT.LayoutCC, new Rect(0, 0, 0, 0),
				"Main/original-next-shield-trophy1", e => tapped += ((StageButton)e).GetIndex(), 3));
			GUIStyle style = new GUIStyle { fontSize = 40 };
			panel.Add(new NGEdit(NGGUI.LAYOUT.LayoutLT, new Rect(0, 0, 300, 60), null, "nick", style));
			panel.Add(new NGEdit(NGGUI.LAYOUT.LayoutLT, new Rect(0, 100, 300, 60), null, "secret", style, null, true));
			new GameObject("GUI").AddComponent<Drawer>().element = panel;
			new GameObject("Logo").AddComponent<DorvotroGUI>();
			Engine.Frame(0.02f);
			// 8x8 texture centred in a 400x200 panel at the bottom right, at half scale.
			Assert.Contains("Texture original-next-shield-trophy1 (x:538.00, y:308.00, width:4.00, height:4.00)", Engine.gui);
			Assert.Contains(Engine.gui, l => l.StartsWith("Label \"nick\"") && l.EndsWith("size 20"));
			Assert.Contains(Engine.gui, l => l.StartsWith("Label \"******\"") && l.EndsWith("size 20"));
			Assert.DoesNotContain(Engine.gui, l => l.Contains("secret"));

			// The first tap is at the button's design position (1077, 617), which lies outside the
			// 640x360 screen and misses. The second, at half that, hits and adds index 3.
			Tap(1077, 617);
			Tap(539, 309);
			Assert.Equal(3, tapped);
			// Neither the disabled button nor the hidden one takes a tap, so tapped stays 3.
			button.Enable(false);
			Tap(539, 309);
			button.Enable(true);
			button.Show(false);
			Tap(539, 309);
			Assert.Equal(3, tapped);
			Assert.DoesNotContain("[OpenURL]", s.Log);

			// A tap 190 from the right edge and 10 from the top reaches what DorvotroGUI draws and
			// opens the vendor link.
			Tap(640 - 190, 10);
			Assert.Contains("[OpenURL] http://www.vendor.example", s.Log);
		}
	}

	[Fact]
	public void TriggersHideShowDisableAndAnimateAsThePlayerDrivesThrough()
	{
		using (Session s = new Session(start: false))
		{
			GameObject hidden = Rendered("Hidden"), child = Rendered("Child", hidden), disabled = Rendered("Disabled");
			GameObject animated = new GameObject("Animated");
			animated.AddComponent<Animation>().AddClip("C_stage2_mod", 5);
			animated.animation.AddClip("C_stage2_mod2", 5);
			GameObject gate = Rendered("Gate");
			gate.transform.position = new Vector3(0, 0, 10);
			BoxCollider box = gate.AddComponent<BoxCollider>();
			box.size = new Vector3(10, 4, 2);
			box.isTrigger = true;
			gate.AddComponent<TriggerHide>().objects = new GameObject[] { null, hidden };
			gate.AddComponent<ToggleObjectTrigger>();
			gate.AddComponent<DisableObjects>().theObject = disabled;
			ParkingZoneTrigger zone = gate.AddComponent<ParkingZoneTrigger>();
			zone.bSendMessage = true;
			zone.targetMessage = gate;
			zone.animationIndex = 2;
			gate.AddComponent<AnimationTrigger>().obj = animated;
			// Four Player-tagged wheels and, 10 behind them, an untagged trailer.
			GameObject car = new GameObject("Car");
			car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
			for (int i = 0; i < 5; i++)
			{
				GameObject part = new GameObject("Part" + i);
				part.transform.parent = car.transform;
				part.transform.localPosition = i < 4 ? new Vector3(i % 2 * 2 - 1, 0, i / 2 * 2 - 1) : new Vector3(0, 0, -10);
				part.tag = i < 4 ? "Player" : "Untagged";
				part.AddComponent<BoxCollider>();
			}

			Engine.Frame(0.02f);
			Assert.Equal("1110", Shown(hidden, child, disabled, gate));
			// The car moves 10 per second, so at z 10.2 the wheels are centred at 9.2 and 11.2.
			// They overlap the gate's z span of 9 to 11, and these Player-tagged wheels set off
			// every trigger.
			Engine.Frame(1f);
			Assert.Equal("0001", Shown(hidden, child, disabled, gate));
			Assert.True(animated.animation.IsPlaying("C_stage2_mod2"));
			Assert.False(animated.animation.IsPlaying("C_stage2_mod"));
			// At z 20.2 the wheels have passed, and only the untagged trailer, at 10.2, overlaps.
			// The hidden pair return, but disabled still reads 0.
			Engine.Frame(1f);
			Assert.Equal("1101", Shown(hidden, child, disabled, gate));
			// At z 30.2 nothing overlaps the gate, and the scene reads as it did before the car
			// arrived.
			Engine.Frame(1f);
			Assert.Equal("1110", Shown(hidden, child, disabled, gate));
		}
	}

	[Fact]
	public void RenderHelpersScrollUVsSetQueuesAndCombineChildMeshes()
	{
		using (Session s = new Session(start: false))
		{
			UVAnimation uv = Rendered("Water").AddComponent<UVAnimation>();
			uv.scrollSpeedX = 0.5f;
			uv.scrollSpeedY = -0.3f;
			Rendered("Absolute").AddComponent<RenderQueueController>().order = 3100;
			GameObject group = new GameObject("Group");
			GameObject a = Rendered("A", group), b = Rendered("B", group);
			group.AddComponent<RenderQueueController>().order = 2500;
			GameObject target = new GameObject("Target");
			Rendered("T", target).renderer.material.renderQueue = 3000;
			RenderQueueController relative = Rendered("Relative").AddComponent<RenderQueueController>();
			relative.target = target;
			relative.order = 1;

			GameObject combined = new GameObject("Combined");
			combined.transform.position = new Vector3(10, 0, 0);
			Material shared = new Material();
			for (int i = 1; i <= 2; i++)
			{
				GameObject part = Rendered("Part" + i, combined);
				part.transform.localPosition = new Vector3(0, i, 0);
				part.renderer.material = shared;
				part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward }, triangles = new[] { 0, 1, 2 } };
			}
			combined.transform.rotation = Quaternion.Euler(0, 90, 0);
			combined.AddComponent<CombineChildren>();

			Engine.Frame(3.5f);
			Vector2 offset = uv.renderer.material.GetTextureOffset("_MainTex");
			// 0.5 × 3.5 = 1.75 keeps 0.75, and -0.3 × 3.5 = -1.05 keeps -0.05, so the offset drops
			// whole units and keeps its sign.
			Near(0.75f, offset.x);
			Near(-0.05f, offset.y);
			Assert.Equal(3100, GameObject.Find("Absolute").renderer.material.renderQueue);
			Assert.Equal(2500, a.renderer.material.renderQueue);
			Assert.Equal(2500, b.renderer.material.renderQueue);
			// The relative controller adds order 1 to the target's queue of 3000.
			Assert.Equal(3001, relative.renderer.material.renderQueue);

			Mesh mesh = combined.GetComponent<MeshFilter>().mesh;
			// Vertices end up in the parent's local space: each part's triangle is shifted up by
			// its local y of 1 or 2. The parent's x of 10 and its 90° turn leave them unchanged.
			Assert.Equal(new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 2, 0), new Vector3(1, 2, 0), new Vector3(0, 2, 1) }, mesh.vertices);
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
			Assert.Same(shared, combined.renderer.material);
			// After combining, only the parent renders, with the shared material.
			Assert.Equal("100", Shown(combined, GameObject.Find("Part1"), GameObject.Find("Part2")));
		}
	}

	[Fact]
	public void FollowersTrackTheirTargetAndTheViewportFitsItsCorners()
	{
		using (Session s = new Session(start: false))
		{
			GameObject car = new GameObject("Car");
			car.transform.position = new Vector3(5, 0, 0);
			car.transform.rotation = Quaternion.Euler(0, 90, 0);
			Transform shadow = new GameObject("Shadow").transform;
			shadow.parent = car.transform;
			shadow.gameObject.AddComponent<BlobShadowController>();
			SmoothFollow follow = new GameObject("Follow").AddComponent<SmoothFollow>();
			follow.target = car.transform;

			GameObject eye = new GameObject("Eye");
			eye.tag = "MainCamera";
			eye.AddComponent<Camera>();
			GameObject view = new GameObject("View");
			view.transform.position = Vector3.up;
			Camera viewCamera = view.AddComponent<Camera>();
			UIViewport viewport = view.AddComponent<UIViewport>();
			float h = (float)(Math.Tan(Math.PI / 6) * 10), w = h * 16 / 9;
			viewport.topLeft = new GameObject("TL").transform;
			viewport.topLeft.position = new Vector3(0, 0, 10);
			viewport.bottomRight = new GameObject("BR").transform;
			viewport.bottomRight.position = new Vector3(w / 2, -h / 2, 10);
			viewport.fullSize = 4;

			Engine.Frame(5f);
			Assert.Equal(new Vector3(5, 8.246965f, 0), shadow.position);
			// The shadow looks straight down, and its up turns to the car's heading, which is +x
			// after the 90° turn.
			Assert.Equal(new Vector3(0, -1, 0), shadow.forward);
			Assert.Equal(Vector3.right, shadow.rotation * Vector3.up);
			// The eye camera sits at the origin looking down +z. With a 60° vertical field of view
			// and a 16:9 screen, h is half the visible height at distance 10. So the corners (0,
			// 0) and (w/2, -h/2) map to viewport x 0.5 to 0.75 and y 0.25 to 0.5.
			Near(0.5f, viewCamera.rect.x);
			Near(0.25f, viewCamera.rect.y);
			Near(0.25f, viewCamera.rect.width);
			Near(0.25f, viewCamera.rect.height);
			// This matches fullSize 4 times the 0.25 rect height.
			Near(1, viewCamera.orthographicSize);

			Vector3 offset = follow.transform.position - car.transform.position;
			// At distance 15 and 45° up, the follower sits behind the car, and the car faces +x,
			// so the offset is negative x.
			Near(15 * 0.7071f, offset.y);
			Near(-15 * 0.7071f, offset.x);
			follow.Drag(new Vector2(0, -1000));
			Engine.Frame(5f);
			// A large drag takes the pitch to its limit, sin 80° = 0.9848; the opposite drag below
			// reaches sin 20° = 0.342.
			Near(15 * 0.9848f, follow.transform.position.y);
			follow.Drag(new Vector2(1, 1000));
			follow.ChangeDistance(24);
			Engine.Frame(5f);
			offset = follow.transform.position - car.transform.position;
			Near(24, offset.magnitude);
			Near(24 * 0.342f, offset.y);
			// The sideways drag of 1 turns the follower off the car's axis, so z becomes positive.
			Assert.True(offset.z > 1);
			follow.Rallback();
			Engine.Frame(5f);
			offset = follow.transform.position - car.transform.position;
			// Rallback returns to 45° behind the car but keeps the new distance of 24.
			Near(24 * 0.7071f, offset.y);
			Near(0, offset.z);
			Assert.Contains("end rallback", s.Log);
		}
	}

	[Fact]
	public void LoadersFillTexturesAndTheLogLabel()
	{
		using (Session s = new Session(start: false))
		{
			File.Copy(Path.Combine(AppContext.BaseDirectory, "www/RP3D/Update/HOT_background_001.png"), Path.Combine(Application.persistentDataPath, "bg.png"));
			GameObject bg = new GameObject("BG");
			bg.SetActive(false);
			UITexture texture = bg.AddComponent<UITexture>();
			bg.AddComponent<LoadTexture>().file = "bg.png";
			bg.SetActive(true);
			Assert.Equal(64, texture.mainTexture.width);
			texture.mainTexture = null;
			bg.SetActive(false);
			bg.SetActive(true);
			// Only the first activation loads the file, so a second activation leaves the cleared
			// texture null.
			Assert.Null(texture.mainTexture);

			WebTest web = Rendered("Web").AddComponent<WebTest>();
			web.url = "http://www.vendor.example/RP3D/Update/HOT_item_000.png";
			GameObject log = new GameObject("Log");
			UILabel label = log.AddComponent<UILabel>();
			log.AddComponent<Log>();
			Log.Print("early");
			Engine.Frame(0.02f);
			// Two frames let the label take over the log and let WebTest finish its download, so
			// "early" is not in the label.
			Engine.Frame(0.02f);
			Log.Print("a");
			Log.Print("b");
			Assert.Equal("a\nb\n", label.text);
			Texture image = web.renderer.material.mainTexture;
			Assert.Equal(32, image.width);
			Assert.Equal(16, image.height);
		}
	}

	[Fact]
	public void MD5HashIsLowercaseHexOfTheUtf8Bytes()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DFSecurity.MD5Hash("abc"));
		// "é" is two UTF-8 bytes, so this hash checks the text encoding as well as the hex format.
		Assert.Equal("66ddcd97cfdeabb2f6fb8a999b4bc76f", DFSecurity.MD5Hash("é"));
	}
}
