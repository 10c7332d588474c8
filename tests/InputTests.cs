/*
 * Exercises input from simulated mouse and touch through the engine's frames to InputElement
 * events. MakeCamera adds an orthographic camera with an input handler, Place gives each element a
 * collider at a known x, and At turns a position into screen space through the first camera found.
 * Record subscribes to an element so that the order of DOWN, MOVE, OUT, UP, CLICK, TAP or
 * CANCELLED can be asserted. Popup tests check that world input is switched off and that held
 * touches are cancelled. Other tests build sprite meshes and animation, scroll areas, the results
 * animation and drag rotation directly, then step frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Touch input through the cameras' input handlers, popups switching world input off, text fields, the
	// sprite mesh built through QuadData, sprites and their animation, scroll areas, the results screen's
	// animation sequence and drag rotation.
	public class InputTests : GameTest
	{
		// An orthographic camera at z -10 looking at the layers of mask, with its input handler.
		static T MakeCamera<T>(string name, int mask) where T : CameraInputHandler
		{
			GameObject go = new GameObject(name);
			// At z -10 with Unity's default forward along +z, so elements at z 0 are in front of
			// the camera.
			go.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			// A mask of -1 has every bit set, so the camera sees all layers.
			cam.cullingMask = mask;
			return go.AddComponent<T>();
		}

		// Puts the element's object (with a collider) at x (world units).
		static InputElement Place(InputElement element, float x)
		{
			element.transform.position = new Vector3(x, 0f, 0f);
			// The camera's input finds elements by their colliders; an element that already has
			// one keeps it and gets no second collider.
			if (element.GetComponent<Collider>() == null) element.gameObject.AddComponent<BoxCollider>();
			return element;
		}

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		static InputElement NewElement(string name, float x)
		{
			return Place(new GameObject(name).AddComponent<InputElement>(), x);
		}

		static Vector3 At(Component c, float dx = 0f)
		{
			// Takes whichever camera FindObjectOfType returns, so tests that use At build only one
			// camera.
			Camera cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
			return cam.WorldToScreenPoint(c.transform.position) + new Vector3(dx, 0f, 0f);
		}

		static void Tap(Vector3 at)
		{
			// Press and release come before any frame runs, at the same point; two frames let the
			// handler take both.
			Input.SimulateMouse(at, true);
			Input.SimulateMouse(at, false);
			Engine.RunFrames(2);
		}

		static List<InputElement.InputAction> Record(InputElement element)
		{
			List<InputElement.InputAction> actions = new List<InputElement.InputAction>();
			// Records only the action, in the order it is raised.
			element.inputAction += (e, action, input) => actions.Add(action);
			return actions;
		}

		[Fact]
		public void TapOnNextPageTurnsThePageAndAHiddenButtonTakesNoTap()
		{
			MakeCamera<CameraInputHandler>("UiCamera", -1);
			// built as the leaderboard view holds it: the buttons and the page text on children named after the fields
			GameObject go = new GameObject("pagination");
			// Kept inactive while the children and fields are set, so the component's start-up
			// finds them when the object is switched on.
			go.SetActive(false);
			PaginationDisplay pages = go.AddComponent<PaginationDisplay>();
			pages.backButton = Place(Child<InputElement>(go, "backButton"), -3f);
			pages.nextButton = Place(Child<InputElement>(go, "nextButton"), 3f);
			pages.pageText = Child<tk2dTextMesh>(go, "pageText");
			go.SetActive(true);
			List<int> changes = new List<int>();
			pages.OnPageChanged += changes.Add;
			// Page 2 of 3, so next moves to page 3.
			pages.SetPage(2, 3);

			Tap(At(pages.nextButton));
			Assert.Equal(new[] { 3 }, changes);

			pages.SetPage(3, 3);
			// On the last page, next is hidden and takes no tap, so only back raises a change (to
			// 2).
			Tap(At(pages.nextButton));
			Tap(At(pages.backButton));
			Assert.Equal(new[] { 3, 2 }, changes);
			// The page text pads both numbers to three digits.
			Assert.Equal("Page: 003/003", pages.pageText.text);
		}

		[Fact]
		public void WorldInputIsOffWhileAPopupIsOpenAndItsCloseButtonTurnsItBackOn()
		{
			new GameObject("WindowManager").AddComponent<WindowManager>();
			WorldCamera();
			GlobalCameraInputHandler world = Find<GlobalCameraInputHandler>();

			CorePopupCreator.ShowPopup<TurnShadowsOffPopup>("TurnShadowsOffPopup", null);
			Engine.RunFrames(3);
			TurnShadowsOffPopup popup = WindowManager.defaultManager.getWindowOfType<TurnShadowsOffPopup>();
			Assert.NotNull(popup);
			// Opening the popup switched the world camera's input off and paused the game.
			Assert.False(world.enabled);
			Assert.True(MainLevelManager.gamePaused);
			Vector3 close = popup.close.transform.position;
			InputElement worldButton = NewElement("worldButton", 0f);
			worldButton.transform.position = new Vector3(close.x, close.y, 0f); // under the popup's close button, where the world's camera sees it
			List<InputElement.InputAction> worldActions = Record(worldButton);

			// the close button sits in front of the world button: only the popup's camera takes the tap
			Touch(popup.close);
			// Closing destroys the popup; it compares equal to null after the frames that Touch
			// runs.
			Assert.True(popup == null);
			Assert.True(world.enabled);
			Assert.False(MainLevelManager.gamePaused);
			Assert.Empty(worldActions);

			// With world input back on, the same button now gets DOWN then CLICK.
			Touch(worldButton);
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.CLICK }, worldActions);
		}

		// A password field as a scene holds it: its prompt in the TextMesh, drawn by TextMeshInputRenderer.
		static TextInputElement PasswordField()
		{
			GameObject go = new GameObject("password");
			// The prompt is in the TextMesh before the renderer is added.
			go.AddComponent<TextMesh>().text = "Password";
			go.AddComponent<TextMeshInputRenderer>();
			// Fetched rather than added: the test relies on adding TextMeshInputRenderer having
			// brought a TextInputElement with it.
			TextInputElement field = go.GetComponent<TextInputElement>();
			field.type = TextInputElement.ValidationType.PASSWORD;
			field.minLength = 6;
			// A 4 by 1 collider gives taps a target around the text.
			go.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
			return field;
		}

		[Fact]
		public void TappedTextFieldTakesTypedTextMasksThePasswordAndValidates()
		{
			MakeCamera<CameraInputHandler>("UiCamera", -1);
			TextInputElement field = PasswordField();
			TextMesh shown = field.GetComponent<TextMesh>();
			Tap(At(field));
			Assert.True(field.IsEditing());

			Input.SimulateString("abc");
			Engine.Step();
			Assert.Equal("abc", field.GetText());
			// A newline ends editing.
			Input.SimulateString("\n");
			Engine.Step();
			Assert.False(field.IsEditing());
			Assert.False(field.Validate()); // shorter than minLength
			Engine.Step();
			// One star per character, in red while the text fails validation.
			Assert.Equal("<color=\"#FF0000\">***</color>", shown.text);

			Tap(At(field));
			Input.SimulateString("defg");
			Input.SimulateString("\n");
			Engine.RunFrames(3);
			// A second tap appends to the text already there rather than starting over: 3 + 4 = 7
			// characters, now valid and shown in white.
			Assert.Equal("abcdefg", field.GetText());
			Assert.True(field.Validate());
			Assert.Equal("<color=\"#FFFFFF\">*******</color>", shown.text);
		}

		[Fact]
		public void DragOverATextFieldIsNotAClick()
		{
			MakeCamera<CameraInputHandler>("UiCamera", -1);
			TextInputElement field = PasswordField();
			Input.SimulateMouse(At(field), true);
			// Moving 60 pixels while held makes this a drag, so the release does not start
			// editing.
			Input.SimulateMouse(At(field, 60f), true);
			Input.SimulateMouse(At(field, 60f), false);
			Engine.RunFrames(3);
			Assert.False(field.IsEditing());
		}

		[Fact]
		public void GeekSpriteBuildsItsTiledMeshFromTheSpritesQuad()
		{
			Mesh source = new Mesh();
			// A 2 by 1 quad with corner UVs, while the sprite data gives its texture as 64 by 32.
			source.vertices = new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(0, 1, 0) };
			source.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			GeekSpriteCollection collection = new GeekSpriteCollection();
			collection.managerGUID = "ui";
			collection.defaultMaterialPrefabName = "UiMaterial";
			collection.sprites.Add(new GeekSpriteData(new QuadData(source), "button", "tex1", 64, 32));
			GeekSpriteIndex.GetInstance().collections.Add(collection);
			((Material)Resources.Load("UiMaterial", typeof(Material))).mainTexture = new Texture2D(64, 32);

			GeekSprite sprite = new GameObject("sprite").AddComponent<GeekSprite>();
			// Two tiles across at half scale: each tile is 1 by 0.5, and together they are 2 wide.
			sprite.config.tilesX = 2;
			sprite.config.scale = 0.5f;
			sprite.SwapSprite(new GeekSpriteReference("ui", "tex1"));

			Mesh mesh = sprite.meshFilter.sharedMesh;
			// Each tile is two triangles over its own four vertices; the second tile's indices are
			// offset by 4.
			Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
			Vector3[] verts = mesh.vertices;
			Vector2[] uvs = mesh.uv;
			Assert.Equal(8, verts.Length);
			// two tiles of 1 x 0.5 side by side, centred on the object
			Assert.Equal(new Vector3(0, 0, 0), mesh.bounds.center);
			Assert.Equal(new Vector3(2f, 0.5f, 0f), mesh.bounds.size);
			for (int i = 0; i < 4; i++)
			{
				// The second tile is the first moved 1 unit right.
				Assert.Equal(verts[i] + new Vector3(1f, 0f, 0f), verts[i + 4]);
				// Doubling a first-tile vertex and shifting it by (2, 0.5) maps it back onto the
				// source quad, e.g. (-1, -0.25) × 2 + (2, 0.5) = (0, 0), whose UV must match.
				Assert.Equal(source.uv[System.Array.IndexOf(source.vertices, verts[i] * 2f + new Vector3(2f, 0.5f, 0f))], uvs[i]);
				Assert.Equal(uvs[i], uvs[i + 4]);
			}
		}

		[Fact]
		public void ASpriteWithNoneYetTakesOneAndAStoppedAnimationPlaysAgain()
		{
			Mesh quad = new Mesh();
			quad.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
			quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			GeekSpriteCollection collection = new GeekSpriteCollection();
			collection.managerGUID = "ui";
			collection.defaultMaterialPrefabName = "UiMaterial";
			collection.sprites.Add(new GeekSpriteData(new QuadData(quad), "frame1", "tex1", 32, 32));
			collection.sprites.Add(new GeekSpriteData(new QuadData(quad), "frame2", "tex2", 32, 32));
			GeekSpriteAnimation run = new GeekSpriteAnimation { name = "run", frameRate = 1f };
			run.sprites.Add(new AnimatedGeekSpriteReference("ui", "tex1"));
			run.sprites.Add(new AnimatedGeekSpriteReference("ui", "tex2"));
			collection.animations.Add(run);
			GeekSpriteIndex.GetInstance().collections.Add(collection);
			((Material)Resources.Load("UiMaterial", typeof(Material))).mainTexture = new Texture2D(32, 32);

			GeekSprite sprite = new GameObject("sprite").AddComponent<GeekSprite>();
			sprite.sprite = null; // none set yet
			sprite.SwapSprite(new GeekSpriteReference("ui", "tex1"));
			Assert.Equal("tex1", sprite.sprite.textureGUID);
			// The sprite's mesh is built as one quad.
			Assert.Equal(4, sprite.meshFilter.sharedMesh.vertices.Length);

			AnimatedGeekSprite animated = sprite.gameObject.AddComponent<AnimatedGeekSprite>();
			// One Step lets the new component start before Play is called.
			Engine.Step();
			animated.Play("run");
			animated.Stop();
			// A Play after Stop has to run again; 1.5 s of frames passes the one-second mark, so
			// the sprite has moved on to tex2.
			animated.Play("run");
			Engine.RunSeconds(1.5f); // the second frame at 1 frame a second
			Assert.Equal("tex2", sprite.sprite.textureGUID);
		}

		[Theory]
		[InlineData(typeof(ScrollTouchArea), typeof(ScrollArea))]
		[InlineData(typeof(ScrollTouchAreaJH), typeof(ScrollAreaJH))]
		public void ScrollAreaSpringsToItsTopEdgeInLocalUnitsAndPagesNoFurtherThanItsLastPage(System.Type touchArea, System.Type scrollArea)
		{
			GameObject go = new GameObject("scroll");
			// The touch area brings its scroll area along; dynamic lets one body drive both scroll
			// area types through their shared field names.
			go.AddComponent(touchArea);
			dynamic area = go.GetComponent(scrollArea);
			foreach (System.Reflection.FieldInfo f in scrollArea.GetFields())
				if (f.Name.StartsWith("test")) f.SetValue(area, true); // the JH area's parts all on
			Transform content = new GameObject("content").transform;
			content.parent = go.transform;
			area.target = content;

			// at scale 2 the 4-unit view's top sits 2 above the content's top: 1 unit in the content's own space
			go.transform.localScale = new Vector3(2f, 2f, 1f);
			// Rect(x, y, width, height): the view spans y -2..2 and the content spans y -8..0.
			area.boundExtents = new Rect(0f, -2f, 0f, 4f);
			area.contentExtents = new Rect(0f, -8f, 0f, 8f);
			// 200 frames give the spring time to settle.
			Engine.RunFrames(200);
			Assert.Equal(1f, content.localPosition.y, 2);

			// content three views tall, let go past its end: it springs back onto the third page, not on toward a fourth
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			area.paginateY = true;
			// The view spans -1..1 (2 tall) and the content spans -5..1 (6 tall), which is three
			// pages; 5.5 is past the end.
			area.boundExtents = new Rect(0f, -1f, 0f, 2f);
			area.contentExtents = new Rect(0f, -5f, 0f, 6f);
			content.localPosition = new Vector3(0f, 5.5f, 0f);
			Engine.RunFrames(10);
			// After ten frames the content need not be at rest, so only a range on the third
			// page's side is checked.
			Assert.InRange(content.localPosition.y, 4f, 4.5f);
		}

		[Fact]
		public void TheResultsTapSendsEveryAnimatedObjectToItsPlace()
		{
			GuiAnimationController controller = new GameObject("guiAnimationController").AddComponent<GuiAnimationController>();
			controller.enabled = false; // its own start-up, which sets the results window's layer, is not needed here
			controller.gosToAnimate = new[] { new GameObject("title"), new GameObject("coins") };
			controller.positionsToMoveTo = new[] { new GameObject("titleTo").transform, new GameObject("coinsTo").transform };
			controller.positionsToMoveTo[0].position = new Vector3(1f, 0f, 0f);
			controller.positionsToMoveTo[1].position = new Vector3(2f, 0f, 0f);
			controller.animTimes = new[] { 1f, 1f };
			// The delays and times of 1 s are not waited out: after ten frames both objects must
			// already be at their targets.
			controller.animTimeDelay = new[] { 1f, 1f };

			controller.StartCoroutine(controller.StartAnimationSequence(0.001f)); // as the results window's tap starts it
			Engine.RunFrames(10);
			Assert.Equal(new Vector3(1f, 0f, 0f), controller.gosToAnimate[0].transform.position);
			Assert.Equal(new Vector3(2f, 0f, 0f), controller.gosToAnimate[1].transform.position);
		}

		[Fact]
		public void DragRotateKeepsATiltWithinItsRange()
		{
			DragRotateOld drag = new GameObject("drag").AddComponent<DragRotateOld>();
			drag.target = new GameObject("model").transform;
			// -30 is within range and reads back as 330 in Unity's 0..360 euler form.
			drag.target.localEulerAngles = new Vector3(-30f, 0f, 0f);
			Engine.Step();
			Assert.Equal(330f, drag.target.localEulerAngles.x, 2);
			// 30 is outside the allowed tilt and reads 0 after one frame.
			drag.target.localEulerAngles = new Vector3(30f, 0f, 0f);
			Engine.Step();
			Assert.Equal(0f, drag.target.localEulerAngles.x, 2);
		}

		[Fact]
		public void SlidingOffLetsGoUnlessTheElementKeepsTrackingAndReleaseElsewhereIsNoClick()
		{
			MakeCamera<CameraInputHandler>("UiCamera", -1);
			InputElement a = NewElement("a", 0f), b = NewElement("b", 3f);
			List<InputElement.InputAction> onA = Record(a), onB = Record(b);

			Input.SimulateMouse(At(a), true);
			// Sliding onto b raises OUT on a and lets go of it; b gets nothing, since the press
			// began on a.
			Input.SimulateMouse(At(b), true);
			Input.SimulateMouse(At(b), false);
			Engine.RunFrames(3);
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.OUT }, onA);

			onA.Clear();
			Input.SimulateMouse(At(a), true);
			// A release away from a, with no move frame in between, still ends in OUT and not
			// CLICK.
			Input.SimulateMouse(At(b), false);
			Engine.RunFrames(2);
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.OUT }, onA);

			onA.Clear();
			// With removeOnOut off, a keeps the touch: the slide is a MOVE and the release an UP,
			// and there is still no CLICK.
			a.removeOnOut = false;
			Input.SimulateMouse(At(a), true);
			Input.SimulateMouse(At(b), true);
			Input.SimulateMouse(At(b), false);
			Engine.RunFrames(3);
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.MOVE, InputElement.InputAction.UP }, onA);
			// b took no action in any of the three cases.
			Assert.Empty(onB);
		}

		[Fact]
		public void APopupCancelsTheTouchesHeldOnTheWorld()
		{
			new GameObject("WindowManager").AddComponent<WindowManager>();
			GlobalCameraInputHandler world = MakeCamera<GlobalCameraInputHandler>("WorldCamera", -1);
			InputElement button = NewElement("button", 0f);
			List<InputElement.InputAction> actions = Record(button);
			PopupWindow popup = new GameObject("popup").AddComponent<PopupWindow>();

			// The touch begins before the popup opens.
			Input.SimulateTouches(new Touch(1, At(button), TouchPhase.Began));
			Engine.Step();
			popup.ShowPopup();
			Input.SimulateTouches(new Touch(1, At(button), TouchPhase.Ended));
			Engine.Step();
			// Opening the popup cancelled the held touch, so its later Ended raises CANCELLED
			// instead of TAP.
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.CANCELLED }, actions);

			popup.HidePopup();
			// After the popup is hidden, a touch that the system cancels also gives CANCELLED, and
			// a fresh touch gives TAP.
			Input.SimulateTouches(new Touch(2, At(button), TouchPhase.Began));
			Input.SimulateTouches(new Touch(2, At(button), TouchPhase.Canceled));
			Input.SimulateTouches(new Touch(3, At(button), TouchPhase.Began));
			Input.SimulateTouches(new Touch(3, At(button), TouchPhase.Ended));
			Engine.RunFrames(4);
			Assert.True(world.enabled);
			Assert.Equal(new[] { InputElement.InputAction.DOWN, InputElement.InputAction.CANCELLED,
				InputElement.InputAction.DOWN, InputElement.InputAction.CANCELLED, InputElement.InputAction.DOWN, InputElement.InputAction.TAP }, actions);
		}
	}
}
