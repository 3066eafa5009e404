/*
 * Builds small scenes by hand around a camera, steps the engine and checks the screen-fitting,
 * scrolling, lookup, spawning, snapping and UI-effect components. Art gives an object a sprite of
 * a chosen width and pivot, and Label assembles an Indicator from three art pieces and a text
 * mesh. Sizes are in world units of a camera view ten units high on the 1280×720 screen.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolboxSceneTests : TestWorld {
	/// <summary>
	/// This is the world width of that view: 10 × 1280 / 720 ≈ 17.78 units.
	/// </summary>
	static readonly float w = 10f * Screen.width / Screen.height;

	static GameObject Art(string name, float width, float pivot = 0) {
		var go = new GameObject(name, typeof(SpriteRenderer));
		go.GetComponent<Renderer>().localBounds = new Bounds(new Vector3(pivot, 0), new Vector3(width, 1));
		return go;
	}

	static Indicator Label(Indicator.Anchor anchor, bool active = true) {
		var go = new GameObject("label");
		go.SetActive(active);
		go.transform.position = new Vector3(10, 0);
		foreach (string n in new[] { "_left", "_mid", "_right" }) Art(n, 1).transform.parent = go.transform;
		new GameObject("_textM", typeof(TextMesh)).transform.parent = go.transform;
		var ind = go.AddComponent<Indicator>();
		ind.BaseScaleX = 1;
		ind.WidthMultipler = 0.5f;
		ind.anchor = anchor;
		ind.SetText("abcd");
		return ind;
	}

	[Fact]
	public void T7_hud_fits_the_camera() {
		Cam(3, 2).gameObject.AddComponent<CameraInfo>();
		var align = new GameObject("align").AddComponent<AlignScript>();
		align.VerticalAnchor = AlignScript.VerticalAlign.Bottom;
		align.HorizontalAnchor = AlignScript.HorizontalAlign.Right;
		align.Offset = new Vector2(-1, -1);
		var back = Art("back", 1).AddComponent<BackgroundScaler>();
		back.transform.localScale = Vector3.one * 2;
		var wide = Art("wide", 4).AddComponent<BackgroundScaler>();
		Art("bar", 2).AddComponent<Scaler>().FillWidth = true;
		Engine.Step();
		Input.SetMousePosition(new Vector3(Screen.width, Screen.height));
		// With the camera at (3, 2) and a view height of 10, the top-right pixel maps to (3 + w/2,
		// 7). The bottom-right anchor with offset (-1, -1) gives (2 + w/2, -4).
		Near(new Vector3(3 + w / 2, 7), CameraInfo.mousePosition);
		Near(new Vector3(w, 10), CameraInfo.bounds.size);
		Near(new Vector3(2 + w / 2, -4), align.transform.position);
		// The unit-square background is stretched to fill the view exactly. The four-unit-wide one
		// scales evenly by 10 to cover the height, and the two-unit bar fills the width at a scale
		// of w/2.
		Near(new Vector3(w, 10, 1), back.transform.localScale);
		Near(new Vector3(10, 10, 1), wide.transform.localScale);
		Near(new Vector3(w / 2, 1, 1), GameObject.Find("bar").transform.localScale);
		Indicator ind = Label(Indicator.Anchor.mid);
		Assert.Equal("abcd", ind.GetComponentInChildren<TextMesh>().text);
		// A middle width of 3 equals BaseScaleX 1 plus four letters times WidthMultipler 0.5.
		Assert.Equal(3, ind.transform.Find("_mid").localScale.x);
		Assert.Equal("abcd", Label(Indicator.Anchor.mid, active: false).GetComponentInChildren<TextMesh>(true).text);
		var other = new GameObject("other");
		other.SetActive(false);
		var info = other.AddComponent<CameraInfo>();
		info.cam = other.AddComponent<Camera>();
		info.cam.orthographicSize = 2;
		other.SetActive(true);
		// Enabling a second CameraInfo with size 2 switches the shared bounds to a view 4 units
		// high and 0.4 w wide.
		Near(new Vector3(0.4f * w, 4), CameraInfo.bounds.size);
	}

	[Theory]
	[InlineData(Indicator.Anchor.left, 0.5f, 2.5f, 4.5f, TextAnchor.MiddleLeft)]
	[InlineData(Indicator.Anchor.mid, -2f, 0f, 2f, TextAnchor.MiddleCenter)]
	[InlineData(Indicator.Anchor.right, -4.5f, -2.5f, -0.5f, TextAnchor.MiddleRight)]
	public void Indicator_lines_up_from_its_anchor(Indicator.Anchor anchor, float left, float mid, float right, TextAnchor text) {
		Transform t = Label(anchor).transform;
		float X(string n) => t.Find(n).localPosition.x;
		// The end pieces are one unit wide and the middle is 3. Anchored left they run from 0 to
		// 5, centred they sit around 0, and anchored right they mirror the left case.
		Assert.Equal(new[] { left, mid, right }, new[] { X("_left"), X("_mid"), X("_right") });
		Assert.Equal(text, t.GetComponentInChildren<TextMesh>().anchor);
	}

	[Fact]
	public void BackScript_scrolls_on_steady_drag_in_borders() {
		Transform cam = Cam().transform;
		var scroll = cam.gameObject.AddComponent<BackScript>();
		scroll.backs = new[] { Art("b1", 1, 0.5f).GetComponent<SpriteRenderer>(), Art("b2", 1, 0.5f).GetComponent<SpriteRenderer>() };
		void Move(float x, float at) {
			Input.SetMousePosition(new Vector3(x, 300));
			Engine.Step();
			Near(new Vector3(at, 0, -10), cam.position);
		}
		// On the first step the camera snaps from x 0 to w/2. Five 20-pixel drag steps leave it
		// there and the sixth moves it by 0.1. Far drags then stop at 1.5 w and at w/2.
		Move(600, w / 2);
		Input.SetMouseButton(0, true);
		for (int i = 1; i <= 5; i++) Move(600 - 20 * i, w / 2);
		Move(480, w / 2 + 0.1f);
		Move(-9000, 1.5f * w);
		Move(9000, w / 2);
		// With a max border below the minimum, the camera stays at w/2 even on a long leftward
		// drag.
		scroll.SetNewMaxBorder(-50);
		Move(-20000, w / 2);
	}

	static ItemsInfo Items() {
		var info = ScriptableObject.CreateInstance<ItemsInfo>();
		Engine.BeginAssets();
		foreach (string n in new[] { "Stone axe", "Stone" }) {
			var io = new GameObject(n).AddComponent<InteractableObject>();
			io.io_name = n;
			// IDs equal name lengths, so Stone axe is 9 and Stone is 5.
			io.ID = n.Length;
			info.objects.Add(io);
		}
		Engine.EndAssets();
		return info;
	}

	static Enemy Beast(string name) {
		Engine.BeginAssets();
		var e = new GameObject(name, typeof(EventTrigger)).AddComponent<Enemy>();
		e.Name = name;
		e.find_zone = e.target_zone = Art("zone", 1).GetComponent<SpriteRenderer>();
		e.find_zone.transform.parent = e.transform;
		Engine.EndAssets();
		return e;
	}

	[Fact]
	public void T8_items_npc_probe_highlight_achievements() {
		ItemsInfo info = Items();
		Assert.Equal(9, info.GetByID(9).ID);
		Assert.Equal(5, info.GetInfo("Stone").ID);
		var nav = new GameObject("nav").AddComponent<TNavNPC>();
		nav.ec = new GameObject("enemies").AddComponent<EnemyController>();
		nav.ec.source = new[] { Beast("Wolf"), Beast("Boar") };
		// CreateID 2 is expected to spawn Boar, the second source entry, at (0, 0, 15) within half
		// a second.
		nav.CreateID = 2;
		var probe = new GameObject("probe").AddComponent<testInterfaceNull>();
		probe.io = new GameObject("rock", typeof(EventTrigger)).AddComponent<InteractableObject>();
		var hl = new GameObject("hl").AddComponent<UIHighlight>();
		hl.Draw();
		hl.EffectColor = Color.red;
		Engine.Run(0.5f);
		Enemy made = Assert.Single(nav.ec.list_of_enemies);
		Assert.StartsWith("Boar-", made.name);
		Near(new Vector3(0, 0, 15), made.transform.position);
		var o = hl.GetComponent<Outline>();
		Assert.Equal(Color.red, o.effectColor);
		Assert.InRange(o.effectDistance.y, 2, 5);
		// The probe logs False while its object lives and True once that object is destroyed.
		Assert.Equal("False", log[^1]);
		Object.Destroy(probe.io.gameObject);
		Object.Destroy(hl);
		Engine.Run(0.04f);
		Assert.Equal("True", log[^1]);
		Assert.Null(hl.GetComponent<Outline>());
		Social.localUser.Authenticate(null);
		var achievs = new GameObject("achievs").AddComponent<TestAchievs>();
		for (int i = 1; i <= 10; i++) achievs.SendMessage("a" + i);
		// After sign-in, the ten messages report ten different achievement IDs at 100%.
		Assert.Equal(10, new HashSet<string>(log.FindAll(l => l.EndsWith("_ID: 100%"))).Count);
	}

	[Fact]
	public void ItemsInfo_name_part_of_two_letters_or_more() {
		ItemsInfo info = Items();
		Assert.Equal(9, info.GetInfo("axe").ID);
		// Name parts match from two letters up, while a single letter or an unused ID finds
		// nothing.
		Assert.Null(info.GetInfo("e"));
		Assert.Null(info.GetByID(1));
	}

	[Theory]
	[InlineData(5f, 8, true, 0.5f)]
	[InlineData(-5f, 8, true, -0.5f)]
	[InlineData(5f, 9, true, 5f)]
	[InlineData(5f, 8, false, 5f)]
	public void Generator_snaps_to_ground_when_attached(float y, int layer, bool attach, float want) {
		new GameObject("ground", typeof(BoxCollider)) { layer = layer };
		var gen = new GameObject("tree").AddComponent<Generator>();
		gen.ground = 1 << 8;
		gen.attach = attach;
		gen.transform.position = new Vector3(0, y);
		Engine.Step();
		// The layer-8 ground box sits at the origin, so a tree placed above lands at 0.5 and one
		// below lands at -0.5. A layer outside the mask, or attach turned off, leaves y unchanged.
		Assert.Equal(want, gen.transform.position.y);
	}
}
