/*
 * Drives the script host through the gang menu and the in-gang behaviours. Each test feeds a run
 * of text commands that joins a gang, presses keys, spawns peds and aims at them. It then asserts
 * on the printed tickers and menus, or on the ped and animation lines that a `state` command
 * dumps. Most tests cut the output with Host.States, so index 1 holds the first dump plus whatever
 * the following commands print before the next dump.
 */
using System.IO;
using Xunit;

namespace GangModV1.Tests
{
	public class GangTests
	{
		/// <summary>
		/// The main menu as it prints right after opening, with the cursor on a ticked Gangster
		/// Aim; counting this line tells how often the menu was opened or returned to.
		/// </summary>
		const string MainMenu = "[menu] LS_FactionWarfare V1 / Manage Your Gang: > [x] ~p~Gangster Aim";

		[Fact]
		public void TheIniMenuKeyOpensAndClosesTheGangMenuOnlyInAGang()
		{
			// The prepare callback writes the INI into the fresh scripts copy before the host
			// starts, so the menu key becomes F10 instead of the default.
			var host = new Host(scripts => File.WriteAllText(Path.Combine(scripts, "LS_FactionWarfare.ini"), "[Config]\nMenu_Key=F10\n\n[Missions Config]\nTHE REVENGE=False\n"));
			// F10 before joining is refused. After joining, F11 must do nothing, then F10 opens,
			// closes and reopens the menu. Two Downs and Accept enter Control Homies, Up wraps
			// from Follow Me to Back, and Accept returns.
			string output = host.Run("key F10\n" + Host.Ballas + "key F11\nkey F10\nkey F10\nkey F10\n"
				+ "press FrontendDown\npress FrontendDown\npress FrontendAccept\npress FrontendUp\npress FrontendAccept\ntick\n");
			Assert.Contains("[ticker] ~r~You must join a gang to open the menu", output);
			Assert.Contains("Press ~b~F10~w~ To Open Gang Menu", output);
			// Three prints with the cursor at the top come from the first F10, the third F10 and
			// the return from Back; the Downs reprint the menu with the cursor moved, so they
			// don't match.
			Assert.Equal(3, Host.Count(output, MainMenu));
			Assert.Contains("[menu] Control Homies / Manage & Control Homies: > [ ] ~p~Follow Me | ~p~Vehicle Commands < Enter Vehicle > | ~r~Dismiss Recruits | ~r~Back", output);
			// The Back line followed at once by the main menu shows that Accept on Back reprinted
			// it.
			Assert.Contains("~r~Dismiss Recruits | > ~r~Back\n" + MainMenu, output);
		}

		[Fact]
		public void GangsterAimPlaysWhileAimIsHeldUntilItIsUnticked()
		{
			// Index 1 is the dump while Aim is held and index 2 the dump after release. Index 3
			// comes after Accept unticks Gangster Aim (the cursor starts on it) and Aim is held
			// for two ticks.
			string[] states = Host.States(new Host().Run(Host.Ballas + "hold Aim\ntick\nstate\nrelease Aim\ntick\nstate\n"
				+ "key F11\npress FrontendAccept\nkey F11\nhold Aim\ntick 2\nstate\n"));
			Assert.Contains("anim weapons@pistol_1h@gang aim_med_loop", states[1]);
			Assert.DoesNotContain("aim_med_loop", states[2]);
			Assert.Contains("> [ ] ~p~Gangster Aim", states[2]);
			Assert.DoesNotContain("aim_med_loop", states[3]);
		}

		[Fact]
		public void GangsterDrawPlaysOnEachSwitchToAWeaponUntilItIsUnticked()
		{
			// Switching to the pistol, then aiming and releasing, leaves no draw animation, as
			// states[1] checks, so only the later Knife switch is measured.
			const string ClearAnimation = "weapon Pistol\nhold Aim\ntick\nrelease Aim\ntick\n";
			string[] states = Host.States(new Host().Run(Host.Ballas + ClearAnimation + "state\nweapon Knife\ntick\nstate\n"
				+ "key F11\npress FrontendDown\npress FrontendAccept\nkey F11\n" + ClearAnimation + "weapon Knife\ntick\nstate\n"));
			Assert.DoesNotContain("reaction@intimidation@1h", states[1]);
			Assert.Contains("anim reaction@intimidation@1h intro", states[2]);
			Assert.Contains("> [ ] ~p~Gangster Draw", states[2]);
			Assert.DoesNotContain("reaction@intimidation@1h", states[3]);
		}

		[Fact]
		public void GangMembersAreCalmedArmedAgainstTheTargetAndTakeOnTheirAttackers()
		{
			// g_f_y_ballas_01 is not in the mod's Ballas models, so only its group makes it a member.
			string[] states = Host.States(new Host().Run(Host.Ballas + "spawn g_m_y_ballaeast_01 96 -1950 20.75 AMBIENT_GANG_BALLAS\n"
				+ "spawn g_f_y_ballas_01 97 -1950 20.75 AMBIENT_GANG_BALLAS\nspawn g_m_y_famca_01 99 -1950 20.75 AMBIENT_GANG_FAMILY\n"
				+ "attack 4 player\naim 3\ntick\nstate\naim none\nattack 6 5\ntick\nstate\naim 6\ntick\nstate\n"));
			// Both Ballas peds show blocking True with no task or combat, even though ped 4 was
			// told to attack the player; the Families ped 6 gets no blocking.
			Assert.Contains("ped 4 g_m_y_ballaeast_01 at (96, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True blip - task - - anim - combat -", states[1]);
			Assert.Contains("ped 5 g_f_y_ballas_01 at (97, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True blip - task - - anim - combat -", states[1]);
			Assert.Contains("ped 6 g_m_y_famca_01 at (99, -1950, 20.75) group AMBIENT_GANG_FAMILY dead False persistent False blocking False", states[1]);
			// After ped 6 attacks ped 5, only ped 5 fights back; ped 4 still has no task.
			Assert.Contains("ped 5 g_f_y_ballas_01 at (97, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True blip - task Combat 6", states[2]);
			Assert.Contains("ped 4 g_m_y_ballaeast_01 at (96, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True blip - task - -", states[2]);
			// Once the player aims at ped 6, ped 4 fights it too.
			Assert.Contains("ped 4 g_m_y_ballaeast_01 at (96, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True blip - task Combat 6", states[3]);
		}

		[Fact]
		public void GuardDogsLeaveThePlayerAndHisGroupAttacksHisTarget()
		{
			// The rottweiler is ped 4 and is told to attack the player; peds 5, 6 and 7 follow in
			// spawn order.
			string[] states = Host.States(new Host().Run(Host.Ballas + "spawn a_c_rottweiler 90 -1950 20.75 GUARD_DOG\nattack 4 player\n"
				+ "spawn g_m_y_ballaeast_01 96 -1950 20.75 AMBIENT_GANG_BALLAS\nspawn s_m_y_dealer_01 97 -1950 20.75 PLAYER\n"
				+ "spawn g_m_y_famca_01 99 -1950 20.75 AMBIENT_GANG_FAMILY\naim 7\ntick\nstate\naim 5\ntick\npress Context\naim 7\ntick\nstate\n"));
			// The guard dog wanders instead of attacking, and the PLAYER-group dealer has no task
			// yet.
			Assert.Contains("ped 4 a_c_rottweiler at (90, -1950, 20.75) group GUARD_DOG dead False persistent False blocking False blip - task Wander - anim - combat -", states[1]);
			Assert.Contains("ped 6 s_m_y_dealer_01 at (97, -1950, 20.75) group PLAYER dead False persistent False blocking False blip - task - -", states[1]);
			// The dealer attacks the aimed ped 7 only in the cut after the Context press made
			// while aiming at ped 5.
			Assert.Contains("ped 6 s_m_y_dealer_01 at (97, -1950, 20.75) group PLAYER dead False persistent False blocking False blip - task Combat 7", states[2]);
		}
	}
}
