/*
 * Checks the plain helpers: rectangle borders, number routines, the object pool, a wrapping index,
 * vector helpers, swipe tracking and a world-space button. The swipe and button tests set mouse
 * position and button state through Input, then step the engine once per change, so each component
 * sees one frame per input.
 */
using Template;

public class ToolboxTests : TestWorld {
	static Border Box(float x, float y, float w, float h) {
		var b = new GameObject("border").AddComponent<Border>();
		b.transform.position = new Vector3(x, y);
		b.size = new Vector2(w, h);
		return b;
	}

	[Fact]
	public void T1_border_overlaps() {
		Border a = Box(10, 5, 2, 2);
		// The 2×2 box centred at (10, 5) spans x 9..11 and y 4..6, so (10.5, 4.5) is inside and
		// the origin is not.
		Assert.True(a.OverlapPoint(new Vector2(10.5f, 4.5f)));
		Assert.False(a.OverlapPoint(Vector2.zero));
		Assert.True(a.OverlapBorder(Box(11, 6, 4, 2)));
		Assert.True(a.OverlapLine(new Vector2(9.5f, 5), new Vector2(10.5f, 5)));
		Assert.False(a.OverlapLine(new Vector2(-0.5f, 0), new Vector2(0.5f, 0)));
	}

	[Theory]
	[InlineData(3f, 0f)]
	[InlineData(0f, 3f)]
	public void Borders_apart_on_one_axis_do_not_overlap(float x, float y) {
		// The box at 3 spans 2..4 and the size-3 box spans -1.5..1.5, so a gap on either axis
		// alone rules out overlap.
		Assert.False(Box(x, y, 2, 2).OverlapBorder(Box(0, 0, 3, 3)));
	}

	[Theory]
	[InlineData(-3f, 0f, 3f, 0.5f, true)]
	[InlineData(0f, -3f, 0.5f, 3f, true)]
	[InlineData(-0.5f, 0f, 0.5f, 0f, true)]
	[InlineData(0f, 2f, 0.5f, 3f, false)]
	[InlineData(0.5f, 3f, 3f, 0.5f, false)]
	[InlineData(0f, -3f, -3f, 0f, false)]
	public void Line_inside_or_across_an_edge(float x1, float y1, float x2, float y2, bool overlap) {
		Assert.Equal(overlap, Box(0, 0, 2, 2).OverlapLine(new Vector2(x1, y1), new Vector2(x2, y2)));
	}

	[Fact]
	public void T2_numeric_funcs() {
		// The expected values: gcd(84, 36) = 12; 3^4 = 81 ≡ 4 mod 7; 10^2 ≡ 0 mod 10; 10 × 1 ≡ 3
		// mod 7; 1 + 2 + 3 + 4 = 10.
		Assert.Equal(12UL, NumericFuncs.gcd(84, 36));
		Assert.Equal(4UL, NumericFuncs.pows(3, 4, 7));
		Assert.Equal(0UL, NumericFuncs.pows(10, 2, 10));
		Assert.Equal(3UL, NumericFuncs.mul(10, 1, 7));
		Assert.Equal(10, NumericFuncs.DigitSum(1234));
		Assert.True(NumericFuncs.Prime(97));
		Assert.True(NumericFuncs.PrimeFerma(101));
	}

	[Theory]
	[InlineData(2L, true)]
	[InlineData(49L, false)]
	[InlineData(4294967311L, true)]
	[InlineData(1000036000099L, false)] // 1000003 * 1000033, found by the Fermat check
	public void Prime_checks_agree(long n, bool prime) {
		// Fixing the seed makes any random choices in the Fermat check repeat from run to run.
		Random.InitState(7);
		Assert.Equal(prime, NumericFuncs.Prime((ulong)n));
		Assert.Equal(prime, NumericFuncs.PrimeFerma((ulong)n));
		if (n < int.MaxValue) Assert.Equal(prime, NumericFuncs.Prime((int)n));
	}

	[Fact]
	public void T3_pool_hands_out_inactive_items() {
		var pool = new HashPull<string>();
		GameObject a = new GameObject("a"), b = new GameObject("b");
		pool.Add("arrow", a);
		pool.Add("arrow", b);
		Assert.Same(a, pool.GetItem("arrow"));
		Assert.Same(b, pool.GetItem("arrow"));
		// Once both items are handed out, the key has nothing left until b is returned.
		Assert.Null(pool.GetItem("arrow"));
		pool.ReturnInPull("arrow", b);
		Assert.Same(b, pool.GetItem("arrow"));
		// GetItems lists every item added under the key, handed out or not, in the order they were
		// added.
		Assert.Equal(new[] { a, b }, pool.GetItems("arrow"));
	}

	[Fact]
	public void Pool_keeps_keys_apart() {
		var pool = new HashPull<int>();
		var a = new GameObject("a");
		pool.Add(1, a);
		pool.GetItem(1);
		pool.ReturnInPull(2, a);
		Assert.Null(pool.GetItem(1));
		Assert.Null(pool.GetItem(2));
		// Returning an item under a different key makes it available under neither key, and a key
		// never added has no list.
		Assert.Null(pool.GetItems(2));
	}

	[Fact]
	public void T4_iterator_point_aux_transform() {
		var it = new Iterator(3);
		Assert.Equal(2, it.Dec());
		// Dec from 0 wraps to 2 and Inc from 2 wraps back to 0; with zero length, Dec stays at 0.
		Assert.Equal(0, it.Inc());
		Assert.Equal(0, new Iterator(0).Dec());
		Assert.Equal(new Vector2(2, -1), new Point(2, -1).ToVector2());
		Assert.Equal(new Vector3(-1, 0), Aux.DirectionFromTwoPoints(new Vector3(3, 1), new Vector3(2, 1)));
		Assert.Equal(new Vector3(-1, 0), Aux.RayFromTwoPoints(new Vector3(3, 1), new Vector3(2, 1)).direction);
		Assert.True(Aux.Approximately(1f, 1.0005f, 0.001f));
		Vector3 p = Aux.RndPointXZCircle(2, 1), d = Aux.RndXZCircle(2);
		Assert.True(new Vector2(p.x, p.z).magnitude <= 2 && p.y == 1 && d.y == 0 && new Vector2(d.x, d.z).magnitude <= 2);
		var t = new GameObject("t").transform;
		t.position = new Vector3(5, 5, 5);
		t.SetX(1);
		t.SetY(2);
		Near(new Vector3(1, 2, 5), t.position);
		t.SetZ(3);
		Near(new Vector3(1, 2, 3), t.position);
	}

	/// <summary>
	/// Prints the messages SlideTracker sends to its object, so the log shows the order of message
	/// and event.
	/// </summary>
	class Swipes : MonoBehaviour {
		void OnSlideTop() { print("OnSlideTop"); }
		void OnSlideDown() { print("OnSlideDown"); }
		void OnSlideLeft() { print("OnSlideLeft"); }
		void OnSlideRight() { print("OnSlideRight"); }
	}

	static SlideTracker Tracker() {
		var t = new GameObject("swipe", typeof(Swipes)).AddComponent<SlideTracker>();
		t.OnSlide += d => Debug.Log(d);
		return t;
	}

	static void Drag(float dx, float dy) {
		Input.SetMousePosition(new Vector3(400, 300));
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMousePosition(new Vector3(400 + dx, 300 + dy));
		Engine.Step();
	}

	static void Release() {
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	[Fact]
	public void T5_swipe_right_on_release() {
		Tracker();
		Drag(150, 20);
		Assert.Empty(log);
		Release();
		// A 150-pixel drag fires nothing while the button is held; on release the message comes
		// first, then the event.
		Assert.Equal(new[] { "OnSlideRight", "Right" }, log);
	}

	[Theory]
	[InlineData(120f, 80f, "OnSlideRight", Dir4.Right)]
	[InlineData(-120f, 80f, "OnSlideLeft", Dir4.Left)]
	[InlineData(80f, 120f, "OnSlideTop", Dir4.Top)]
	[InlineData(-80f, -120f, "OnSlideDown", Dir4.Bottm)]
	public void Swipe_goes_the_longer_axis_flags_mute_message(float dx, float dy, string message, Dir4 dir) {
		SlideTracker t = Tracker();
		// The longer axis decides the direction: 120 against 80 goes sideways, and 80 against 120
		// goes up or down.
		Drag(dx, dy);
		Release();
		// With every direction flag off, the second swipe sends no message but still raises the
		// event.
		t.Up = t.Bottom = t.Left = t.Right = false;
		Drag(dx, dy);
		Release();
		Assert.Equal(new[] { message, dir + "", dir + "" }, log);
	}

	[Fact]
	public void Swipe_under_min_ignored_over_max_fires_held() {
		Tracker();
		// A 40-pixel drag is under the minimum, while 250 pixels exceeds the maximum and fires
		// while still held; release then adds nothing.
		Drag(0, 40);
		Release();
		Assert.Empty(log);
		Drag(0, 250);
		Assert.Equal(new[] { "OnSlideTop", "Top" }, log);
		Release();
		Assert.Equal(2, log.Count);
	}

	static WorldButton Button() {
		Cam();
		var b = new GameObject("button", typeof(SpriteRenderer)).AddComponent<WorldButton>();
		b.OnDown += x => Debug.Log("down");
		b.OnUp += x => Debug.Log("up");
		b.OnDownWhenLocked += x => Debug.Log("locked down");
		b.OnUpWhenLocked += x => Debug.Log("locked up");
		Engine.Step();
		return b;
	}

	// The screen's middle is the button at the origin; its corner is off the button.
	static void Mouse(bool pressed, bool over = true) {
		Input.SetMousePosition(over ? new Vector3(Screen.width / 2, Screen.height / 2) : Vector3.zero);
		Input.SetMouseButton(0, pressed);
		Engine.Step();
	}

	[Fact]
	public void T6_world_button_press() {
		WorldButton b = Button();
		var sr = b.GetComponent<SpriteRenderer>();
		Mouse(true);
		// Pressing over the button greys it and logs down; releasing restores white and logs up.
		Assert.Equal(Color.gray, sr.color);
		Mouse(false);
		Assert.Equal(Color.white, sr.color);
		Assert.Equal(new[] { "down", "up" }, log);
	}

	[Fact]
	public void Locked_button_sends_locked_events() {
		WorldButton b = Button();
		var sr = b.GetComponent<SpriteRenderer>();
		b.Lock();
		Mouse(true);
		Mouse(false);
		// While the button is locked, press and release raise only the locked events, and the
		// colour stays grey.
		Assert.Equal(Color.gray, sr.color);
		b.Unlock();
		b.Animate = false;
		Mouse(true);
		// With Animate off, a press that ends off the button raises down but no up, and the colour
		// stays white.
		Mouse(false, over: false);
		Assert.Equal(Color.white, sr.color);
		Assert.Equal(new[] { "locked down", "locked up", "down" }, log);
	}
}
