/*
 * Tests trick timing on landing and how ramp height sets launch speed, driving the game through
 * the Game harness. Land jumps and starts a trick once downward speed passes a threshold, then
 * returns the combo text at touchdown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : Game {
	// Jumps, starts the trick once falling faster than the given speed, and steps until it lands.
	static string[] Land(string trick, float falling) {
		Ride("Free Ride");
		Jump(20);
		// A more negative threshold starts the trick later, leaving less airtime to finish it.
		StepUntil(() => Player.moveVector.y < falling);
		Do(trick == "kickflip" ? "hold FlipButton" : "release FlipButton", "hold Vertical", "step", "release Vertical", "release FlipButton");
		// Touchdown is detected as the player's height returning exactly to 0.5.
		StepUntil(() => Player.thePosition.y == 0.5f);
		return Combo;
	}

	[Fact]
	public void LandingBeforeEightyPercentOfAKickflipOrSeventyOfATrickxFailsAndTheCardsLeaveInTheFailStyle() {
		Assert.Equal(new[] { "trickx!" }, Land("trickx", -0.62f));
		// Pins the trickx animation between 70% and 80% at landing, so it counts as done.
		Assert.InRange(GameObject.Find("boarder").animation["trickx"].normalizedTime, 0.7f, 0.8f);
		// Starting at -0.66 instead of -0.62 lands before 70%, adding the fail cards.
		Assert.Equal(new[] { "trickx!", "TIMING FAIL!", "Screw up I cant find elsewhere" }, Land("trickx", -0.66f));
		Assert.Equal(new[] { "Kickflip!", "TIMING FAIL!", "Screw up I cant find elsewhere" }, Land("kickflip", -0.52f));
		Do("step");
		Assert.Equal(new[] { "cardKickflip(Clone)", "cardFail(Clone)" }, Live("card").Select(c => c.name));
		StepUntil(() => Combo.Length == 0);
		Vector3 before = Live("card")[0].transform.position;
		Do("step 5");
		Assert.NotEqual(before.x, Live("card")[0].transform.position.x);
		Do("step 25");
		Assert.Equal(0.5f, Player.thePosition.y);
		// Pressing Vertical on the ground must not start a new combo.
		Do("hold Vertical", "step", "release Vertical");
		Assert.Empty(Combo);
	}

	[Fact]
	public void ALaunchUpToThreeRisesToTheCeilingAndFasterIsACrash() {
		Ride("Free Ride");
		GameObject ramp = GameObject.Find("Ramp");
		ramp.transform.localScale = new Vector3(1, 5, 1);
		Ahead(ramp, 0, 10);
		StepUntil(() => Player.thePosition.y > 1);
		Assert.InRange(Player.moveVector.y, 2.4f, 2.5f);
		StepUntil(() => Player.thePosition.y >= 44.5f);
		Assert.Equal(44.5f, Player.thePosition.y);
		StepUntil(() => Player.thePosition.y == 0.5f);
		// A taller ramp launches faster than allowed, so the player stays at 0.5.
		ramp.transform.localScale = new Vector3(1, 7, 1);
		Ahead(ramp, 0, 10);
		Do("step 5");
		Assert.Equal(0.5f, Player.thePosition.y);
		Assert.InRange(Player.moveVector.z, 0.4f, 1.5f);
	}
}
