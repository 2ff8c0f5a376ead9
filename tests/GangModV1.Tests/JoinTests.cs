/*
 * Tests the join flow: the prompt at the start spot, the gang choice and character preview, and
 * what Start sets up for each gang. Runs begin with Host.JoinSpot or one of the gang join strings.
 * Assertions check the player's frozen, invincible and camera flags, the blips and the
 * relationship values that `state` prints.
 */
using Xunit;

namespace GangModV1.Tests
{
	public class JoinTests
	{
		/// <summary>
		/// The choice menu as it first opens, with the cursor on Ballas.
		/// </summary>
		const string ChoiceMenu = "[menu] LS_FactionWarfare V1 / Choice Your Gang: > ~p~Ballas Gang | ~y~Vagos Gang | ~g~Families Gang | ~r~Exit";

		[Fact]
		public void JoinSpotPromptsWithinOneMetreAndEStartsTheChoiceThere()
		{
			// x 1.5 lies 1.0592 m from the spot's 0.4408 with y and z equal, just beyond one
			// metre, so E does nothing.
			string far = new Host().Run("goto 1.5 -1824.528 29.5366\ntick\nkey E\ntick\nstate\n");
			Assert.DoesNotContain("[help]", far);
			Assert.DoesNotContain("[menu]", far);
			Assert.Contains("frozen False invincible False", far);
			Assert.Contains("[state] camera rendering False radar True", far);
			// The marker sits one metre below the spot: 29.5366 - 1 = 28.5366.
			Assert.Contains("[state] marker VerticalCylinder at (0.4408, -1824.528, 28.5366)", far);

			string near = new Host().Run(Host.JoinSpot + "tick\nkey E\ntick\nstate\n");
			Assert.Contains("[help] Press ~INPUT_CONTEXT~ To Enter", near);
			Assert.Contains(ChoiceMenu, near);
			// Entering the choice freezes the player, makes him invincible, and switches to a
			// rendered camera with the radar hidden.
			Assert.Contains("frozen True invincible True", near);
			Assert.Contains("[state] camera rendering True radar False", near);
		}

		[Fact]
		public void CharacterChoiceShowsChangesAndRemovesThePreviewAndExitGivesControlBack()
		{
			// Accept on Ballas opens Change Character and shows the BallaEast preview, and Accept
			// on Change Character swaps it for the female model. Two Downs and Accept pick Back,
			// which removes the preview but keeps the player frozen. Up then wraps to Exit, and
			// Accept gives control back.
			string[] states = Host.States(new Host().Run(Host.JoinSpot + "key E\npress FrontendAccept\nstate\npress FrontendAccept\nstate\n"
				+ "press FrontendDown\npress FrontendDown\npress FrontendAccept\ntick\nstate\n"
				+ "press FrontendUp\npress FrontendAccept\nstate\n"));
			Assert.Contains("[menu] LS_FactionWarfare V1 / Change Character: > ~p~Change Character | ~p~Start | ~r~Back", states[0]);
			Assert.Contains("G_M_Y_BallaEast_01 at (-3.531, -1821.032, 29.5432)", states[1]);
			Assert.Contains("G_F_Y_Ballas_01 at (-3.531, -1821.032, 29.5432)", states[2]);
			Assert.DoesNotContain("G_M_Y_BallaEast_01", states[2]);
			Assert.DoesNotContain("G_F_Y_Ballas_01", states[3]);
			Assert.Contains(ChoiceMenu, states[2]);
			Assert.Contains("frozen True invincible True", states[3]);
			Assert.Contains("frozen False invincible False", states[4]);
			Assert.Contains("[state] camera rendering False radar True", states[4]);
		}

		/// <summary>
		/// Each row holds the join commands, the colour code, the player's gang, the two rivals,
		/// the spawn point on the turf and the mission giver's model and position.
		/// </summary>
		[Theory]
		[InlineData(Host.Ballas, "~p~", "AMBIENT_GANG_BALLAS", "AMBIENT_GANG_FAMILY", "AMBIENT_GANG_MEXICAN", "(94.5712, -1953.054, 20.7504)", "ig_g at (85.5581, -1959.667, 19.1217)")]
		[InlineData(Host.Vagos, "~y~", "AMBIENT_GANG_MEXICAN", "AMBIENT_GANG_BALLAS", "AMBIENT_GANG_FAMILY", "(316.4034, -2040.659, 20.7942)", "ig_g at (342.2992, -2064.597, 18.9364)")]
		[InlineData(Host.Families, "~g~", "AMBIENT_GANG_FAMILY", "AMBIENT_GANG_BALLAS", "AMBIENT_GANG_MEXICAN", "(-198.7822, -1672.5, 33.9977)", "ig_g at (-214.7225, -1617.859, 32.8693)")]
		public void StartMakesThePreviewThePlayerAndJoinsThatGang(string join, string colour, string own, string rival, string rival2, string turf, string giver)
		{
			string output = new Host().Run(join + "state\nkey F11\n");
			Assert.Contains("[ticker] You have joined the " + colour, output);
			Assert.Contains("[ticker] Your ~r~rival gangs~w~ is", output);
			Assert.Contains($"at {turf} group PLAYER weapons MiniSMG,Knife,Pistol current Pistol frozen False invincible False", output);
			Assert.Contains("[state] camera rendering False radar True", output);
			Assert.DoesNotContain("Start - Gang", output);
			Assert.Contains("[state] blip BALLAS_ZONE sprite 0 color 50 at (19.4547, -1867.086, 23.4146) radius 170", output);
			Assert.Contains("[state] blip FAMILIES_ZONE sprite 0 color Green at (-184.0647, -1588.825, 34.735) radius 170", output);
			Assert.Contains("[state] blip VAGOS_ZONE sprite 0 color Yellow at (324.8124, -2017.966, 21.3121) radius 140", output);
			Assert.Contains(giver + " group 0 dead False persistent False blocking True blip Missions", output);
			// The trailing newline makes the value match exactly instead of as the start of a
			// longer number.
			Assert.Contains($"[state] relationship {own} PLAYER 0\n", output);
			Assert.Contains($"[state] relationship PLAYER {own} 0\n", output);
			foreach (string other in new[] { rival, rival2 })
			{
				// The gang and each rival are at 5 both ways, as are the player and each rival,
				// while the gang and the player are at 0.
				Assert.Contains($"[state] relationship {own} {other} 5\n", output);
				Assert.Contains($"[state] relationship {other} {own} 5\n", output);
				Assert.Contains($"[state] relationship PLAYER {other} 5\n", output);
				Assert.Contains($"[state] relationship {other} PLAYER 5\n", output);
			}
			// All three options start ticked in the gang's colour, and the prompt names F11, the
			// default key.
			Assert.Contains($"[menu] LS_FactionWarfare V1 / Manage Your Gang: > [x] {colour}Gangster Aim | [x] {colour}Gangster Draw | {colour}Control Homies >>", output);
			Assert.Contains("Press ~b~F11~w~ To Open Gang Menu", output);
		}
	}
}
