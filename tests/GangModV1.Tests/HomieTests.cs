/*
 * Tests recruiting and managing homies. Each scenario joins a gang and spawns peds, then aims at
 * them and presses Context, or drives the Control Homies submenu. It checks the tickers, help
 * prompts and ped lines printed by `state`. The local Run strips the blocking field so ped lines
 * match whatever member support set, and Recruit builds the aim-and-press commands for a list of
 * handles.
 */
using Xunit;

namespace GangModV1.Tests
{
	public class HomieTests
	{
		/// <summary>
		/// One recruit or dismiss attempt on handle {0}: the tick lets the help prompt appear
		/// before Context is pressed.
		/// </summary>
		const string Aim = "aim {0}\ntick\npress Context\n";

		/// <summary>The output cut at each state, without the blocked events that the members' support sets.</summary>
		static string[] Run(Host host, string commands) => Host.States(host.Run(commands).Replace(" blocking True", "").Replace(" blocking False", ""));

		/// <summary>
		/// Example: Recruit(4, 6) gives "aim 4, tick, press Context", then the same for 6, then
		/// "aim none". With no handles the result is only "aim none".
		/// </summary>
		static string Recruit(params int[] handles)
		{
			string commands = "";
			foreach (int handle in handles)
			{
				commands += string.Format(Aim, handle);
			}
			return commands + "aim none\n";
		}

		[Fact]
		public void AimingAtAPedOfHisGangRecruitsItAndARivalIsRefused()
		{
			// Handles follow spawn order, so the rival Ballas ped is 5. Recruit(5) runs before the
			// first dump, so states[0] must hold neither prompt nor ticker, and that dump must
			// still place ped 5 in its gang.
			string[] states = Run(new Host(), Host.Families + "spawn g_m_y_famca_01 -196 -1672 34 AMBIENT_GANG_FAMILY\n"
				+ "spawn g_m_y_ballaeast_01 -195 -1672 34 AMBIENT_GANG_BALLAS\nspawn g_m_y_famca_01 -197 -1672 34 AMBIENT_GANG_FAMILY\n" + Recruit(5) + "state\n" + Recruit(4, 6) + "state\n"
				+ "key F11\npress FrontendDown\npress FrontendDown\npress FrontendAccept\ntick\n");
			Assert.DoesNotContain("Recruit This", states[0]);
			Assert.DoesNotContain("recruited", states[0]);
			Assert.Contains("ped 5 g_m_y_ballaeast_01 at (-195, -1672, 34) group AMBIENT_GANG_BALLAS dead False persistent False", states[1]);
			Assert.Contains("[help] Press ~INPUT_CONTEXT~ To Recruit This ~g~Homie", states[1]);
			Assert.Contains("[ticker] ~g~Homie has been recruited", states[1]);
			// A recruited ped joins the PLAYER group, becomes persistent, gets a Gang Member blip
			// and follows the player.
			Assert.Contains("ped 4 g_m_y_famca_01 at (-196, -1672, 34) group PLAYER dead False persistent True blip Gang Member task FollowToOffsetFromEntity 2", states[2]);
			Assert.Contains("ped 6 g_m_y_famca_01 at (-197, -1672, 34) group PLAYER dead False persistent True blip Gang Member task FollowToOffsetFromEntity 2", states[2]);
			Assert.Contains("[state] blip Gang Member sprite Friend color Green at (-196, -1672, 34) radius 0 entity 4", states[2]);
			// Opening Control Homies after recruiting shows Follow Me already ticked, in the
			// Families green.
			Assert.Contains("[menu] Control Homies / Manage & Control Homies: > [x] ~g~Follow Me | ~g~Vehicle Commands < Enter Vehicle >", states[2]);
		}

		[Fact]
		public void BallasRecruitUpToFiveMembersOfTheirGroup()
		{
			// g_f_y_ballas_01 is not in the mod's Ballas models, so only its group makes it recruitable.
			string spawns = "";
			// Six spawns give handles 4 to 9 at x 90 to 95; for i = 5 the text is "95", which is
			// ped 9.
			for (int i = 0; i < 6; i++)
			{
				spawns += $"spawn g_f_y_ballas_01 9{i} -1950 20.75 AMBIENT_GANG_BALLAS\n";
			}
			string output = string.Join("", Run(new Host(), Host.Ballas + spawns + Recruit(4, 5, 6, 7, 8, 9) + "state\n"));
			// Six attempts yield five tickers and five blips, so the sixth, ped 9 at x 95, stays
			// in its gang.
			Assert.Equal(5, Host.Count(output, "[ticker] ~p~Homie has been recruited"));
			Assert.Equal(5, Host.Count(output, "[state] blip Gang Member sprite Friend color 50"));
			Assert.Contains("ped 9 g_f_y_ballas_01 at (95, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False", output);
		}

		[Fact]
		public void AimingAtARecruitDismissesIt()
		{
			string[] states = Run(new Host(), Host.Vagos + "spawn g_m_y_mexgoon_01 318 -2040 20.8 AMBIENT_GANG_MEXICAN\n"
				+ Recruit(4) + "aim 4\ntick\nstate\npress Context\nstate\n");
			// Aiming again at a recruit offers Dismiss instead of Recruit; the first dump comes
			// before Context, so ped 4 is still in PLAYER.
			Assert.Contains("[help] Press ~INPUT_CONTEXT~ To ~r~Dismiss~w~ This ~y~Homie", states[0]);
			Assert.Contains("ped 4 g_m_y_mexgoon_01 at (318, -2040, 20.8) group PLAYER dead False persistent True", states[1]);
			Assert.Contains("[ticker] ~r~Homie Dismissed", states[1]);
			// Dismissal returns ped 4 to its gang, not persistent and wandering, and removes its
			// blip.
			Assert.Contains("ped 4 g_m_y_mexgoon_01 at (318, -2040, 20.8) group AMBIENT_GANG_MEXICAN dead False persistent False blip - task Wander", states[2]);
			Assert.DoesNotContain("Gang Member", states[2]);
		}

		[Fact]
		public void ControlHomiesFollowsBoardsLeavesAndDismisses()
		{
			string spawns = "";
			for (int i = 0; i < 4; i++)
			{
				// The four spawns stand at x -190 to -193; the Kuruma spawned earlier takes handle
				// 4, so these are peds 5 to 8.
				spawns += $"spawn g_m_y_famca_01 -19{i} -1672 34 AMBIENT_GANG_FAMILY\n";
			}
			// In Control Homies the cursor starts on Follow Me. Down reaches Vehicle Commands,
			// Right and Left switch between Enter and Leave, Up returns to Follow Me, and the next
			// Down reaches Dismiss Recruits. Index n holds the nth dump and the commands after it.
			string[] states = Run(new Host(), Host.Families + "key F11\npress FrontendDown\npress FrontendDown\npress FrontendAccept\n"
				+ "press FrontendAccept\nstate\npress FrontendDown\npress FrontendAccept\nstate\nvehicle Kuruma\npress FrontendAccept\nstate\n"
				+ spawns + Recruit(5, 6, 7, 8) + "press FrontendAccept\nstate\npress FrontendAccept\nstate\n"
				+ "press FrontendRight\npress FrontendAccept\nstate\npress FrontendUp\npress FrontendAccept\nstate\npress FrontendAccept\nstate\n"
				+ "press FrontendDown\npress FrontendLeft\npress FrontendAccept\npress FrontendDown\npress FrontendAccept\nstate\n"
				+ string.Format(Aim, 8) + "state\n");
			// Follow Me with no recruits is refused and stays unticked.
			Assert.Contains("[ticker] ~r~You don't have any gang members recruited", states[0]);
			Assert.Contains("> [ ] ~g~Follow Me", states[0]);
			Assert.Contains("[ticker] ~r~You don't have vehicle", states[1]);
			Assert.Contains("[ticker] ~r~You don't have any gang members recruited", states[2]);
			// With four recruits and a Kuruma, the first Enter Vehicle reports that no seats are
			// left.
			Assert.Contains("[ticker] ~r~No Seats Left", states[3]);
			Assert.Contains("ped 5 g_m_y_famca_01 at (-190, -1672, 34) group PLAYER dead False persistent True blip Gang Member task - - anim - combat - vehicle -", states[4]);
			for (int handle = 6; handle <= 8; handle++)
			{
				// Handle 6 gets seat 2, handle 7 seat 1 and handle 8 seat 0, following 8 - handle;
				// ped 5 stays outside. Seated peds report the vehicle's position.
				Assert.Contains($"ped {handle} g_m_y_famca_01 at (-196.7822, -1672.5, 33.9977) group PLAYER dead False persistent True blip Gang Member task EnterVehicle 4 anim - combat - vehicle 4 seat {8 - handle}", states[4]);
			}
			// Enter Vehicle again on the full car reports that it is full.
			Assert.Contains("[ticker] ~r~Vehicle is full", states[4]);
			Assert.Contains("[x] ~g~Follow Me | > ~g~Vehicle Commands < Leave Vehicle >", states[5]);
			// After Leave Vehicle nobody is seated.
			Assert.DoesNotContain("seat", states[6]);
			// Unticking Follow Me clears all four tasks; ticking it again gives all four the
			// follow task.
			Assert.Equal(4, Host.Count(states[7], "blip Gang Member task - - anim - combat - vehicle -"));
			Assert.Equal(4, Host.Count(states[8], "blip Gang Member task FollowToOffsetFromEntity 2"));
			// Left switches back to Enter Vehicle, and Dismiss Recruits then prints one ticker per
			// homie, four in all.
			Assert.Equal(4, Host.Count(states[8], "[ticker] ~r~Homies Dismissed"));
			Assert.Equal(4, Host.Count(states[9], "group AMBIENT_GANG_FAMILY dead False persistent False blip - task Wander"));
			// The dismissed peds return to their gang and wander, and ped 8 keeps seat 0; aiming
			// at it afterwards offers no Homie prompt.
			Assert.Contains("ped 8 g_m_y_famca_01 at (-196.7822, -1672.5, 33.9977) group AMBIENT_GANG_FAMILY dead False persistent False blip - task Wander - anim - combat - vehicle 4 seat 0", states[9]);
			Assert.DoesNotContain("Gang Member", states[9]);
			Assert.DoesNotContain("Homie", states[9]);
		}

		[Fact]
		public void ADeadRecruitIsDropped()
		{
			string output = string.Join("", Run(new Host(), Host.Vagos + "spawn g_m_y_mexgoon_01 318 -2040 20.8 AMBIENT_GANG_MEXICAN\n" + Recruit(4) + "kill 4\ntick\nstate\n"));
			// The dead recruit still shows the PLAYER group but loses persistence and its blip.
			Assert.Contains("[ticker] ~r~A homie has died", output);
			Assert.Contains("ped 4 g_m_y_mexgoon_01 at (318, -2040, 20.8) group PLAYER dead True persistent False blip -", output);
			Assert.DoesNotContain("Gang Member", output);
		}
	}
}
