// The screen's shape (ScreenRatioItem places items for the aspect, ScreenGuiPos pins them to an
// edge, SetAspectRatio letterboxes) and the activation dialog, which never unlocks anything.
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	static float Z(string name)
	{
		return GameObject.Find(name).transform.localPosition.z;
	}

	// The level's GUI items as the host builds them: their z at 4:3 is 0.9 (left side), -0.9 (right
	// side), -0.75 (lever); for 16:9 they move out by 4/3.
	[Fact]
	public void ItemsArePlacedForTheScreensShape()
	{
		Start("M1");
		Screen.width = 1280;
		Screen.height = 720;
		Host.Wait(0.3f);
		Assert.Equal(1.2f, Z("SYSTEM/LeftSide_Aspect"), 4);
		Assert.Equal(-1.2f, Z("SYSTEM/RightSide_Aspect"), 4);
		Assert.Equal(-1, Z("SYSTEM/GuiButtons/lever"), 4);
		Assert.Equal("", Host.Tap("15"));

		// A screen ratio the player saved (1: 5:4) wins over the screen's own.
		Player.currentPlayer.playerSystemSettings.screenRatio = 1;
		Player.WritePlayerStats();
		Start("M1");
		Screen.width = 1280;
		Screen.height = 720;
		Host.Wait(0.3f);
		Assert.Equal(0.84375f, Z("SYSTEM/LeftSide_Aspect"), 4);
	}

	// Above 1.7 gives 5, above 1.5 gives 4, above 1.4 gives 3, above 1.26 gives 2, above 1.2 gives 1;
	// zPos is read at index - 1; at 1.2 or below the item stays.
	[Theory]
	[InlineData(1.2f, 9)]
	[InlineData(1.26f, 1)]
	[InlineData(1.4f, 2)]
	[InlineData(1.5f, 3)]
	[InlineData(1.7f, 4)]
	[InlineData(1.78f, 5)]
	public void AspectIndexThresholds(float aspect, int z)
	{
		Start("M1");
		ScreenRatioItem item = new GameObject("Item").AddComponent<ScreenRatioItem>();
		item.transform.localPosition = new Vector3(0, 0, 9);
		item.zPos = new float[] { 1, 2, 3, 4, 5 };
		Camera.main.aspect = aspect;
		item.SetMyAspectRatio(0, Camera.main);
		Assert.Equal(z, item.transform.localPosition.z);
	}

	// A given index skips the detection; setSize writes the z scale instead; auto pins the item to
	// a viewport edge (at depth 0) plus offset, as ScreenGuiPos does every frame.
	[Fact]
	public void RatioItemBranchesAndEdgePins()
	{
		Start("M1");
		ScreenRatioItem item = new GameObject("Item").AddComponent<ScreenRatioItem>();
		item.zPos = new float[] { 1, 2, 3, 4, 5 };
		item.SetMyAspectRatio(4, Camera.main);
		Assert.Equal(4, item.transform.localPosition.z);
		item.setSize = true;
		item.SetMyAspectRatio(2, Camera.main);
		Assert.Equal(2, item.transform.localScale.z);
		item.auto = true;
		item.setSize = false;
		item.offset = 0.25f;
		item.SetMyAspectRatio(0, Camera.main);
		Assert.Equal(Camera.main.ViewportToWorldPoint(Vector3.zero).z + 0.25f, item.transform.position.z, 4);

		ScreenGuiPos pin = new GameObject("Pinned").AddComponent<ScreenGuiPos>();
		pin.leftSide = false;
		pin.offset = -0.1f;
		Transform cam = Camera.main.transform;
		cam.position += new Vector3(0, 0, 3);
		Host.Wait(0.05f);
		Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).z - 0.1f, pin.transform.position.z, 4);
		cam.position += new Vector3(0, 0, 2);
		Host.Wait(0.05f);
		Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).z - 0.1f, pin.transform.position.z, 4);
	}

	// Wider than wanted: bars left and right; narrower: bars top and bottom; an exact match fills the
	// screen and removes the background camera.
	[Theory]
	[InlineData(1280, 720, 4 / 3f, 0.125f, 0, 0.75f, 1)]
	[InlineData(1024, 768, 16 / 9f, 0, 0.125f, 1, 0.75f)]
	[InlineData(1024, 768, 4 / 3f, 0, 0, 1, 1)]
	public void LetterboxInsets(int width, int height, float wanted, float x, float y, float w, float h)
	{
		Start("M1");
		Screen.width = width;
		Screen.height = height;
		GameObject box = new GameObject("Letterbox");
		Camera cam = box.AddComponent<Camera>();
		SetAspectRatio setter = box.AddComponent<SetAspectRatio>();
		setter.backgroundCam = new GameObject("Background").AddComponent<Camera>();
		setter.SetCamera(wanted);
		Assert.Equal(new[] { x, y, w, h }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, new Close());
		Host.Wait(0.05f);
		Assert.Equal(x == 0 && y == 0, GameObject.Find("Background") == null);
	}

	// A camera given in the inspector is the one letterboxed, not the main camera.
	[Fact]
	public void LetterboxesTheCameraItIsGiven()
	{
		Start("M1");
		Screen.width = 1280;
		Screen.height = 720;
		SetAspectRatio setter = new GameObject("Letterbox").AddComponent<SetAspectRatio>();
		Camera given = new GameObject("Given").AddComponent<Camera>();
		setter.cam = given;
		setter.SetCamera(4 / 3f);
		Assert.Equal(0.75f, given.rect.width, 4);
		Assert.Equal(1, Camera.main.rect.width);
	}

	class Close : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 1e-4f; }
		public int GetHashCode(float f) { return 0; }
	}

	// The activation dialog: the activate button shows "Trying...." and hides itself, then takes no
	// more input and unlocks nothing; cancel or OK close the dialog a second later.
	[Theory]
	[InlineData("ActivateAppButton")]
	[InlineData("CancelActivation")]
	[InlineData("ActivatedOKbutton")]
	public void ActivationDialog(string button)
	{
		Start();
		Host.Wait(1.2f);
		GameObject dialog = new GameObject("ActivationDialog");
		dialog.transform.position = new Vector3(-0.5f, 0, 0);
		Activator activator = dialog.AddComponent<Activator>();
		activator.actText = new GameObject("ActText").AddComponent<TextMesh>();
		activator.actText.transform.parent = dialog.transform;
		activator.actText.text = "Activate the full version?";
		activator.okActivate = DialogButton("ActivateAppButton", dialog, 0.15f);
		activator.cancelActivate = DialogButton("CancelActivation", dialog, -0.15f);
		activator.okButton = DialogButton("ActivatedOKbutton", dialog, 0.45f);
		Assert.Equal("", Host.Tap(button));
		Host.Wait(1.1f);
		bool activate = button == "ActivateAppButton";
		Assert.Equal(activate, GameObject.Find("ActivationDialog") != null);
		if (activate)
		{
			Assert.Equal("Trying....", Host.TextOf("ActText"));
			Assert.False(activator.okActivate.renderer.enabled || activator.okActivate.collider.enabled);
			Host.Tap("CancelActivation");
			Host.Wait(1.1f);
			Assert.NotNull(GameObject.Find("ActivationDialog"));
		}
		Assert.False(GameMain.fullVersion || GameMain.demoMode);
	}

	static Transform DialogButton(string name, GameObject dialog, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = dialog.transform;
		go.transform.localPosition = new Vector3(0, -0.1f, z);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.1f, 0.25f);
		return go.transform;
	}
}
