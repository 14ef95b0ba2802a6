/*
 * Tests drive the example through Host commands, much as typed lines would, and check the printed
 * frame, the live objects, PlayerPrefs and fields of the scripts. Each test starts from the Game
 * constructor's clean state: its own prefs file, no button held, seed 1 and the step count at
 * zero. Each step is 0.02 s of game time, so 50 steps make one second. Checks on GUI.drawn read
 * only the calls of the last step, and Live reads Engine.live in creation order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of shared/JOBS.md.
public class JobTests : Game {
	/// <summary>
	/// The alpha of the last GUI call of the last step, which is the fade that these tests read.
	/// </summary>
	static float Fade => GUI.drawn.Last().alpha;

	[Fact]
	public void SplashCyclesItsFramesFadesInHoldsFadesOutAndLoadsCaverns() {
		Engine.Load("Splash");
		Assert.Contains("texture frame2 1.00", Do("step 4"));
		Assert.Equal(0.96f, Fade, 3);
		Assert.Contains("texture frame26 1.00", Do("step 48"));
		Assert.Contains("texture frame2 1.00", Do("step 4"));
		Do("step 60");
		Assert.True(Fade <= 0);
		Do("step 100");
		Assert.True(Fade <= 0);
		Do("step 30");
		Assert.InRange(Fade, 0.01f, 0.99f);
		Do("step 100");
		Assert.Null(GameObject.Find("Splash"));
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void MenuShowsTheRecordsButtonsAndControlsWhileTheBoardDriftsAndTheCameraOrbits() {
		// The records are saved before the load so that the menu can read them on its first step.
		PlayerPrefs.SetInt("bestScore", 900);
		PlayerPrefs.SetInt("lastCombo", 3);
		Engine.Load("Caverns");
		string frame = Do("step");
		foreach (string line in new[] { "label Best Score: 900", "label Best Combo: 0", "label Last Score: 0", "label Last Combo: 3",
				"button Play", "button Free Ride", "label ___Controls:___", "texture theLogotex", "texture theBGtex", "GUI Camera (0.00, 0.00, 0.00) off" })
			Assert.Contains(line, frame);
		// For every one of 500 steps the camera sits 3 above the rider at a horizontal distance of
		// √68 ≈ 8.246, whatever the angle of its orbit. The rider also stays within 2.2 of the
		// centre line.
		for (int i = 0; i < 500; i++) {
			Do("step");
			Vector3 offset = GameObject.Find("Main Camera").transform.position - Player.thePosition;
			Assert.Equal(3, offset.y, 3);
			Assert.Equal(Math.Sqrt(68), Math.Sqrt(offset.x * offset.x + offset.z * offset.z), 3);
			Assert.InRange(Player.thePosition.x, -2.2f, 2.2f);
		}
		Assert.Contains(Live("Ramp"), r => r.transform.position.x == -80);
		Assert.Contains(Live("Pillar"), p => p.transform.position.x == 47);
	}

	[Fact]
	public void TimedRunShowsItsClockAndAtTwoMinutesSavesTheRecordsAndShowsTheMenu() {
		PlayerPrefs.SetInt("bestScore", 5000);
		PlayerPrefs.SetInt("lastScore", 5000);
		Do("seed 7");
		Ride("Play");
		// At 0.02 s a step, 375 steps are 7.5 s, which the clock shows as 0:07.
		Assert.Contains("label 0:07", Do("step 375"));
		Do("hold Escape", "step", "release Escape");
		Assert.True(Player.menuMode);
		Do("click Play", "step");
		// The test expects the clock to count from the second Play: 3775 steps are 75.5 s, shown
		// as 1:15.
		Assert.Contains("label 1:15", Do("step 3775"));
		// Together with the step after the click, this makes 5950 steps. The 22 steps of the jump
		// and the 40 steps after it then pass 6000 steps, which is two minutes.
		Do("step 2174");
		// The expected score adds the 20 that the jump's Bop banks, as in the free-ride test.
		int score = int.Parse(Text("textScore")) + 20;
		Jump(20);
		string frame = Do("step 40");
		Assert.True(Player.menuMode);
		Assert.Equal(score, PlayerPrefs.GetInt("lastScore", 0));
		// A run that scores less than the old best leaves bestScore at 5000 and changes only the
		// last records.
		Assert.Equal(5000, PlayerPrefs.GetInt("bestScore", 0));
		Assert.Contains("label Last Score: " + score, frame);
		Assert.Contains("label Last Combo: " + PlayerPrefs.GetInt("lastCombo", 0), frame);
	}

	[Fact]
	public void FreeRideHasNoClockSavesNoRecordsAndEscapeGoesBackToTheMenu() {
		Ride("Free Ride");
		Jump(5);
		Do("step 70");
		Assert.Equal("20", Text("textScore"));
		Assert.DoesNotContain(GUI.drawn, d => d.kind == "label");
		// A default of -1 that comes back shows that the key was never written.
		Assert.Equal(-1, PlayerPrefs.GetInt("bestScore", -1));
		Assert.Equal(-1, PlayerPrefs.GetInt("lastScore", -1));
		Do("hold Escape", "step");
		Assert.True(Player.menuMode);
	}

	[Fact]
	public void RidingSteersCrouchesJumpsFallsAndBobs() {
		Ride("Free Ride");
		Do("axis Horizontal 1", "step 10");
		Assert.InRange(Player.moveVector.x, 0.1f, 1);
		// Euler angles come back from 0 to 360, so a tilt to the right of a few degrees reads just
		// under 360, for example -5 as 355.
		Vector3 angles = Player.transform.eulerAngles;
		Assert.InRange(angles.y, 1, 89);
		Assert.InRange(angles.z, 271, 359);
		Do("axis Horizontal 0", "step 30");
		Assert.InRange(Math.Abs(Player.moveVector.x), 0, 0.05f);
		Do("hold Jump", "step 100");
		Assert.InRange(Player.moveVector.z, 2.4f, 2.5f);
		Do("release Jump", "step");
		Assert.Equal(new[] { "Bop!" }, Combo);
		Assert.InRange(Player.moveVector.y, 0.85f, 0.95f);
		Assert.InRange(Player.transform.eulerAngles.x, 335, 359);
		Do("step 100");
		Assert.True(Player.moveVector.y < 0);
		Assert.InRange(Player.transform.eulerAngles.x, 0.1f, 25);
		Do("step 100");
		// thePosition.y is exactly 0.5 on the ground, while the transform's y keeps changing as
		// the board bobs.
		Assert.Equal(0.5f, Player.thePosition.y);
		float y = Player.transform.position.y;
		Do("step 5");
		Assert.NotEqual(y, Player.transform.position.y);
		Do("axis Horizontal 1");
		// Horizontal is held right until the rider reaches x = 50. There the test expects the
		// rider to be held at 50 and pushed back.
		StepUntil(() => Player.transform.position.x == 50);
		Assert.True(Player.moveVector.x < 0);
		Assert.Equal(50, Player.thePosition.x);
	}

	[Fact]
	public void TricksInTheAirScoreAndSlowTimeDownAndBackUp() {
		Ride("Free Ride");
		Jump(20);
		Do("step 5", "hold Vertical", "step", "release Vertical", "step");
		Assert.Equal(new[] { "Bop!", "trickx!" }, Combo);
		Assert.Equal("220", Text("textCombo"));
		Do("step 20");
		// The test expects time to slow to about 0.2 and the board sound to drop in pitch with it.
		Assert.InRange(Player.timeWarp, 0.19f, 0.21f);
		Assert.InRange(((AudioSource)Player.GetComponent("AudioSource")).pitch, 0, 0.5f);
		StepUntil(() => !Player.slowMo);
		float warp = Player.timeWarp;
		Do("step");
		// Once slow motion is over, timeWarp is expected to grow by 0.02 a step.
		Assert.Equal(warp + 0.02f, Player.timeWarp, 4);
		StepUntil(() => Player.thePosition.y == 0.5f && Combo.Length == 0);
		Jump(20);
		// A trick made while FlipButton is held is expected to count as a Kickflip, not a trickx.
		Do("step 5", "hold FlipButton", "hold Vertical", "step", "release Vertical", "release FlipButton", "step");
		Assert.Equal(new[] { "Bop!", "Kickflip!" }, Combo);
		Assert.Equal("70", Text("textCombo"));
	}

	[Fact]
	public void RampsLaunchPillarsSmashAndLitPillarsSingeOnceIn20Steps() {
		Ride("Free Ride");
		Do("step 60");
		// The live ramp is moved 5 units ahead of the rider rather than copied, so the test
		// expects the rider to ride up onto it.
		Ahead(GameObject.Find("Ramp"), 0, 5);
		Do("step 5");
		Assert.InRange(Player.moveVector.y, 0.4f, 0.5f);
		Assert.True(Player.thePosition.y > 1);
		StepUntil(() => Player.thePosition.y == 0.5f);
		// A lit pillar at the prefab's scale of 1 is a 2-wide box inside an 8-wide Heat box.
		// Offsets of ±3 therefore pass through the heat, which reaches 4 from the centre, but miss
		// the pillar, which reaches only 1. The two pillars are passed within 15 steps and give a
		// single Singe Bonus.
		Ahead(Cavern.pillarPieceB, 3, 5);
		Ahead(Cavern.pillarPieceB, -3, 15);
		Do("step 15");
		Assert.Equal(new[] { "Singe Bonus!" }, Combo);
		Assert.Equal("100", Text("textCombo"));
		// At an offset of 0 the rider meets the pillar box itself.
		Ahead(Cavern.pillarPiece, 0, 5);
		StepUntil(() => Combo.Contains("SMASH!"));
		Assert.Equal(new[] { "Singe Bonus!", "SMASH!" }, Combo);
		Do("step 2");
		Assert.Empty(Combo);
		// After the smash the character is expected to be shown and hidden in turn, one step
		// apart.
		bool shown = GameObject.Find("PlayerChara").renderer.enabled;
		Do("step");
		Assert.NotEqual(shown, GameObject.Find("PlayerChara").renderer.enabled);
		Do("step 40");
		Assert.InRange(Player.moveVector.z, 0.39f, 0.41f);
	}

	[Fact]
	public void ComboBanksItsScoreTimesItsEntriesWhenItsWindowRunsOut() {
		Ride("Play");
		Jump(20);
		Do("step 5", "hold FlipButton", "hold Vertical", "step", "release Vertical", "release FlipButton", "step");
		// Two entries give a multiplier of 2, so the 70 of the combo banks as 140.
		Assert.Equal("2", Text("textMultiplier"));
		Assert.Equal("70", Text("textCombo"));
		// The width of the last GUI call, which is the combo window, shrinks by 2 each step. It
		// goes from 118 to 98 in 10 steps, and from 98 it reaches 0 in 49 steps, within the 52
		// that follow.
		Assert.Equal(118, GUI.drawn.Last().rect.width, 3);
		Do("step 10");
		Assert.Equal(98, GUI.drawn.Last().rect.width, 3);
		Do("step 52");
		Assert.Equal("140", Text("textScore"));
		Assert.Equal("0", Text("textMultiplier"));
		Assert.Equal(140, PlayerPrefs.GetInt("bestScore", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("bestCombo", 0));
	}

	/// <summary>
	/// Only the clones carry a "card" name, because the prefabs' names come from the fields of the
	/// card manager.
	/// </summary>
	static GameObject[] Cards => Live("card");

	[Fact]
	public void ComboCardsStackAndFlyOffWhenTheComboEmpties() {
		Ride("Free Ride");
		Jump(20);
		Do("step 5", "hold Vertical", "step", "release Vertical", "step");
		Assert.Equal(new[] { "cardBop(Clone)", "cardtrickX(Clone)" }, Cards.Select(c => c.name));
		Assert.All(Cards, c => Assert.Equal("Cards", c.transform.parent.gameObject.name));
		Do("step 20");
		// The positions are compared as two-place strings, so that float rounding does not fail
		// the test.
		Assert.Equal(new Vector3(0.2f, 0.1f, 0.1f).ToString(), Cards[0].transform.localPosition.ToString());
		StepUntil(() => Combo.Length == 0);
		Vector3 before = Cards[0].transform.position;
		Do("step 5");
		Assert.Equal(before.x, Cards[0].transform.position.x, 4);
		Assert.True(Cards[0].transform.position.y < before.y);
		Do("step 110");
		Assert.Empty(Cards);
	}

	[Fact]
	public void TabStepsTheCameraModeOncePerPressWrapsToOneAndIsRestored() {
		Ride("Free Ride");
		Do("step");
		Transform cam = GameObject.Find("Main Camera").transform;
		Assert.Equal(-12, cam.position.z - Player.thePosition.z, 3);
		Do("hold Tab", "step 5", "release Tab", "step");
		Assert.Equal(-20, cam.position.z - Player.thePosition.z, 3);
		Do("hold Tab", "step", "release Tab", "step");
		Assert.Equal(20, cam.position.z - Player.thePosition.z, 3);
		Assert.Equal(200, cam.eulerAngles.y, 3);
		Do("hold Tab", "step", "release Tab", "step");
		Assert.Equal(-10, cam.position.z - Player.thePosition.z, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("camMode", 0));
		Ride("Free Ride");
		Do("step");
		Assert.Equal(-10, GameObject.Find("Main Camera").transform.position.z - Player.thePosition.z, 3);
	}

	[Fact]
	public void NumberKeysPickOrMuteTheBoardSoundAndTheChoiceIsRestored() {
		PlayerPrefs.SetInt("hoverboardSound", 3);
		Engine.Load("Caverns");
		// The saved choice 3 is expected to play boardSoundC at pitch 0.80 while the menu is
		// shown.
		Assert.Contains("sound boardSoundC pitch 0.80", Do("step"));
		Do("hold SoundA", "step", "release SoundA");
		Assert.Contains("sound boardSoundA", Do("step"));
		Assert.Equal(1, PlayerPrefs.GetInt("hoverboardSound", 0));
		Do("click Free Ride", "step", "hold Jump");
		Do("step 100");
		Vector3 move = Player.moveVector;
		Do("step");
		AudioSource audio = (AudioSource)Player.GetComponent("AudioSource");
		// The pitch is expected to follow forward speed plus sideways speed, less 1.1 times any
		// upward speed. It is checked one step after moveVector is read.
		Assert.Equal(move.z + Math.Abs(move.x) - 1.1f * Math.Max(move.y, 0), audio.pitch, 3);
		// A time beyond one step shows that the clip kept playing and was not started again each
		// step.
		Assert.True(audio.time > 0.02f);
		Do("hold SoundD", "step", "release SoundD");
		// SoundD silences the board, and after a reload that choice still holds.
		Assert.DoesNotContain("sound board", Do("step 50"));
		Engine.Load("Caverns");
		Assert.DoesNotContain("sound board", Do("step"));
		Do("hold SoundB", "step", "release SoundB");
		Assert.Contains("sound boardSoundB", Do("step"));
	}

	[Fact]
	public void CavernRecyclesFloorsSpawnsAndRemovesPillarsAndMovesItsParts() {
		Engine.Load("Caverns");
		Do("step 100");
		Transform cam = GameObject.Find("Main Camera").transform;
		// Live("Pillar") also matches PillarLit clones, so no pillar of either kind has spawned
		// yet.
		Assert.Empty(Live("Pillar"));
		Assert.Equal(new float[] { 0, 100, 200, 300 }, Live("Floor").Select(f => f.transform.position.z));
		Assert.Equal(new Vector3(Player.transform.position.x, 0.1f, Player.transform.position.z), GameObject.Find("Shadow").transform.position);
		Assert.Equal(20, GameObject.Find("Lava").transform.position.z, 3);
		Material lava = GameObject.Find("Lava").renderer.material;
		float scroll = lava.mainTextureOffset.y;
		Do("step 10");
		// The lava texture scrolls 0.01 a step, so 10 steps add 0.1.
		Assert.Equal(scroll + 0.1f, lava.mainTextureOffset.y, 3);
		for (int i = 0; i < 400; i++) {
			int pillars = Live("Pillar").Length;
			Do("step");
			if (Live("Pillar").Length > pillars)
				Assert.Equal(cam.position.z + 400, Live("Pillar").Last().transform.position.z, 3);
		}
		float[] floors = Live("Floor").Select(f => f.transform.position.z).Order().ToArray();
		// The floors stay 100 apart after being recycled, and the rearmost lies 250 to 350 behind
		// the camera.
		Assert.Equal(new float[] { 0, 100, 200, 300 }, floors.Select(z => z - floors[0]));
		Assert.InRange(floors[0], cam.position.z - 350, cam.position.z - 250);
		Assert.All(Live("Pillar"), p => Assert.True(p.transform.position.z >= cam.position.z - 350));
		Assert.NotEmpty(Live("PillarLit"));
		Assert.All(Live("PillarLit"), p => Assert.InRange(p.transform.localScale.x, 0.9f, 1.1f));
		Assert.All(Live("PillarLit"), p => Assert.False(p.transform.Find("Tube.002").gameObject.renderer.enabled));
		// "Pillar(Clone)" leaves out "PillarLit(Clone)", so this range applies to plain pillars
		// only.
		Assert.All(Live("Pillar(Clone)"), p => Assert.InRange(p.transform.localScale.x, 0.7f, 5));
		float[] ramps = Live("Ramp").Select(r => r.transform.position.z).Order().ToArray();
		Assert.Equal(new float[] { 0, 100, 200 }, ramps.Select(z => z - ramps[0]));
		Assert.InRange(ramps[0], cam.position.z - 50, cam.position.z + 50);
	}

	[Fact]
	public void DungeonPutsATenByTenGridOfFiveUnitCellsIntoItsMesh() {
		// Clearing the live list leaves the dungeon as the only object, and a single Step runs its
		// Start.
		Engine.live.Clear();
		GameObject dungeon = new GameObject("Dungeon");
		MeshFilter filter = dungeon.AddComponent<MeshFilter>();
		dungeon.AddComponent<DungeonGen>();
		Engine.Step();
		Mesh mesh = filter.mesh;
		// A 10 by 10 grid has 100 cells. Each cell is two triangles with three vertices of their
		// own, which makes 600 vertices, so the triangle list is just 0 to 599.
		Assert.Equal(600, mesh.vertices.Length);
		Assert.Equal(new Vector3(5, 0, 5), mesh.vertices[2]);
		Assert.Equal(new Vector3(0, 0, 5), mesh.vertices[5]);
		Assert.Equal(new Vector3(50, 0, 50), mesh.vertices[598]);
		Assert.Equal(new Vector3(50, 0, 50), mesh.bounds.max);
		Assert.Equal(Enumerable.Range(0, 600), mesh.triangles);
		// Each triangle is half of one cell.
		for (int i = 0; i < 600; i += 3) {
			Vector3 a = mesh.vertices[i], b = mesh.vertices[i + 1], c = mesh.vertices[i + 2];
			// The area of half the cross product is half of a 5 by 5 cell, 12.5.
			Assert.Equal(12.5f, Math.Abs((b.x - a.x) * (c.z - a.z) - (c.x - a.x) * (b.z - a.z)) / 2);
			Assert.All(new[] { b, c }, v => Assert.True(Math.Abs(v.x - a.x) <= 5 && Math.Abs(v.z - a.z) <= 5));
		}
	}
}
