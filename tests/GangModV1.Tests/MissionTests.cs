/*
 * Tests the mission giver, THE REVENGE mission, leaving the gang and unloading. Giver, Revenge and
 * Leave are command fragments chained after a gang join. Host.Ini, read after the run, shows
 * whether completion was saved, and a second Host seeded with that INI checks that it loads.
 * AssertNoSides checks the relationships that leaving and unloading leave behind.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace GangModV1.Tests
{
	public class MissionTests
	{
		/// <summary>
		/// A standing point at the Ballas giver, close enough for the missions prompt.
		/// </summary>
		const string Giver = "goto 85.5581 -1959.667 21.1217\n";
		/// <summary>
		/// At the giver, E opens the missions list and Accept picks THE REVENGE; after completion
		/// the same Accept is refused.
		/// </summary>
		const string Revenge = Giver + "key E\npress FrontendAccept\n";
		/// <summary>
		/// Opens the gang menu, where Up wraps from the first item to the last, and Accept there
		/// leaves the gang.
		/// </summary>
		const string Leave = "key F11\npress FrontendUp\npress FrontendAccept\n";

		[Fact]
		public void TheMissionsListOpensWithinThreeMetresOfTheGiver()
		{
			// z 25 is 3.8783 m above the giver's 21.1217, beyond three metres, so no prompt shows.
			// The substring starts after the join prompt, so earlier text can't match.
			string[] states = Host.States(new Host().Run(Host.Ballas + "goto 85.5581 -1959.667 25\ntick\nkey E\ntick\nstate\n" + Giver + "tick\nkey E\nstate\n"));
			Assert.DoesNotContain("Missions", states[0].Substring(states[0].IndexOf("Open Gang Menu")));
			Assert.Contains("[help] Press ~INPUT_CONTEXT~ To Open Missions List", states[1]);
			Assert.Contains("[menu] Missions / Comeplete Gang Missions: > THE ~r~REVENGE", states[1]);
		}

		[Fact]
		public void TheRevengeCallsThenSpawnsTheTargetThePoliceAndTheHomiesOnce()
		{
			string output = new Host().Run(Host.Ballas + Revenge + "state\n" + Revenge + Leave + "goto 472 -1017.5 28\ntick\nstate\n");
			string[] states = Host.States(output);
			// The call plays once in states[0], and the second Revenge in states[1] must not
			// replay it.
			Assert.Contains("[subtitle] ~p~Homie:~w~ Boss WE GOT THE LOCATION OF THE OFFICER!\n[subtitle] ~b~You:~w~ WHERE DID YOU FOUND HIM?\n[subtitle] ~p~Homie:~w~ I WILL SEND YOU A LOCATION PLEASE HURRY UP!", states[0]);
			Assert.Contains("ped 2 G_M_Y_BallaEast_01 at (85.5581, -1959.667, 21.1217) group PLAYER dead False persistent True blocking False blip - task - - anim random@arrests generic_radio_chatter", states[1]);
			Assert.Contains("ped 9 Cop01SMY at (467.5888, -1023.46, 28.2372) group 0 dead False persistent False blocking False blip Target", states[1]);
			Assert.Contains("[state] blip Target sprite Standard color Red", states[1]);
			// Three peds look at the target, ped 9.
			Assert.Equal(3, Host.Count(states[1], "task LookAt 9"));
			// Expected count for each police model; "1762753038" is the model as the host prints
			// it.
			Assert.Equal(new[] { 2, 5, 2, 1 }, new[] { "Cop01SMY at", "Sheriff01SMY at", "Swat01SMY at", "1762753038 at" }.Select(model => Host.Count(states[1], model)));
			Assert.Equal(2, Host.Count(states[1], "[state] vehicle 4 Riot") + Host.Count(states[1], "[state] vehicle 5 Riot"));
			Assert.Contains("[state] vehicle 6 FireTruck", states[1]);
			Assert.Contains("[state] vehicle 17 Kuruma", states[1]);
			// Four homies spawn at one spot in the PLAYER group, and one drives the Kuruma (seat
			// -1).
			Assert.Equal(4, Host.Count(states[1], "G_M_Y_BallaOrig_01 at (506.291, -1063.837, 28.0739) group PLAYER"));
			Assert.Contains("blip Homie task - - anim - combat - vehicle 17 seat -1", states[1]);
			Assert.DoesNotContain("[subtitle]", states[1]);
			// Leaving is refused while the mission runs.
			Assert.Contains("[ticker] ~r~You are currently in mission\nyou can't leave gang while in mission", states[1]);
			// After the player moves near, exactly one police ped, ped 13, fights ped 2.
			Assert.Contains("ped 13 Sheriff01SMY at (475.6266, -1017.516, 28.00815) group 0 dead False persistent False blocking False blip - task Combat 2", states[2]);
			Assert.Equal(1, Host.Count(states[2], "task Combat 2"));
		}

		[Fact]
		public void KillingTheTargetCompletesTheMissionAndSavesIt()
		{
			var host = new Host();
			string[] states = Host.States(host.Run(Host.Ballas + Revenge + "kill 9\ntick\nstate\n" + Revenge + "state\n" + Leave + "state\n"));
			Assert.Contains("[ticker] ~g~Target Wiped", states[0]);
			Assert.Contains("[ticker] ~g~Mission Completed", states[0]);
			// After completion the four homies return to the Ballas group, no longer persistent,
			// and the target and homie blips are gone.
			Assert.Equal(4, Host.Count(states[1], "G_M_Y_BallaOrig_01 at (506.291, -1063.837, 28.0739) group AMBIENT_GANG_BALLAS dead False persistent False"));
			Assert.DoesNotContain("Homie", states[1]);
			Assert.DoesNotContain("Target", states[1]);
			Assert.Contains("[menu] Missions / Comeplete Gang Missions: > THE ~r~REVENGE ~w~[~g~COMPLETED~w~]", states[1]);
			Assert.Contains("[ticker] ~r~You already finished this missions", states[1]);
			// The last cut is the dump after leaving, with no police left.
			Assert.DoesNotContain("Cop01SMY", states[3]);
			Assert.Contains("THE REVENGE=True", host.Ini);

			// An INI seeded with True shows the mission as completed without it being played.
			var loaded = new Host(scripts => File.WriteAllText(Path.Combine(scripts, "LS_FactionWarfare.ini"), "[Config]\nMenu_Key=F11\n\n[Missions Config]\nTHE REVENGE=True\n"));
			Assert.Contains("[menu] Missions / Comeplete Gang Missions: > THE ~r~REVENGE ~w~[~g~COMPLETED~w~]", loaded.Run(Host.Ballas + Giver + "key E\n"));
		}

		[Fact]
		public void LeavingTheGangUndoesTheJoinAndTheGangCanBeJoinedAgain()
		{
			string[] states = Host.States(new Host().Run(Host.Ballas + "spawn g_m_y_ballaeast_01 96 -1950 20.75 AMBIENT_GANG_BALLAS\n"
				+ "spawn g_f_y_ballas_01 97 -1950 20.75 AMBIENT_GANG_BALLAS\naim 4\ntick\npress Context\naim none\ntick\nstate\n"
				+ "goto 500 -1950 20.75\n" + Leave + "tick\nkey F11\n" + Revenge + "goto 0 0 0\nkey E\npress FrontendAccept\nstate\n" + Host.Vagos + "state\n"));
			// Before leaving, the unrecruited ped 5 still blocks, as member support set it.
			Assert.Contains("ped 5 g_f_y_ballas_01 at (97, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking True", states[1]);
			Assert.Contains("ped 4 g_m_y_ballaeast_01 at (96, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking False blip - task Wander", states[2]);
			Assert.Contains("ped 5 g_f_y_ballas_01 at (97, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking False", states[2]);
			Assert.DoesNotContain("ig_g", states[2]);
			Assert.DoesNotContain("ZONE", states[2]);
			Assert.DoesNotContain("Gang Member", states[2]);
			Assert.Contains("[state] blip Start - Gang sprite Weed color 37 at (0.4408, -1824.528, 29.5366)", states[2]);
			Assert.Contains("[state] marker VerticalCylinder at (0.4408, -1824.528, 28.5366)", states[2]);
			AssertNoSides(states[2]);
			Assert.DoesNotContain("[menu] Missions", states[2]);
			Assert.DoesNotContain("[subtitle]", states[2]);
			// After the refusal ticker, neither F11 nor E at the giver opens a menu.
			Assert.DoesNotContain("[menu]", states[1].Substring(states[1].IndexOf("[ticker] ~r~You must join a gang to open the menu")));
			// The gang can be joined again, here Vagos, which gets its own giver blip.
			Assert.Contains("[ticker] You have joined the ~y~vagos gang", states[2]);
			Assert.Contains("[state] relationship AMBIENT_GANG_MEXICAN PLAYER 0", states[3]);
			Assert.Contains("[state] blip Missions sprite 428 color White at (342.2992, -2064.597, 18.9364)", states[3]);
		}

		[Fact]
		public void UnloadingCleansUp()
		{
			// The last cut is the dump printed when the host quits mid-mission with one recruit.
			string unloaded = Host.States(new Host().Run(Host.Ballas + "spawn g_m_y_ballaorig_01 97 -1950 20.75 AMBIENT_GANG_BALLAS\naim 4\ntick\npress Context\naim none\n" + Revenge + "quit\n")).Last();
			foreach (string left in new[] { "blip Target", "blip Homie", "blip Missions", "_ZONE", "Cop01SMY", "Sheriff01SMY", "Swat01SMY", "1762753038", "Riot", "FireTruck" })
			{
				Assert.DoesNotContain(left, unloaded);
			}
			AssertNoSides(unloaded);
			Assert.Contains("ped 4 G_M_Y_BallaOrig_01 at (97, -1950, 20.75) group AMBIENT_GANG_BALLAS dead False persistent False blocking False blip - task Wander", unloaded);
			// Quitting during the gang choice turns the scripted camera off.
			Assert.Contains("[state] camera rendering False", Host.States(new Host().Run(Host.JoinSpot + "key E\nquit\n")).Last());
			// This run has no assertion, but Run still fails the test if leaving right after
			// joining prints an error.
			new Host().Run(Host.Ballas + Leave);
		}

		/// <summary>The player and each gang at 2 both ways, as leaving and the unload leave them.</summary>
		static void AssertNoSides(string state)
		{
			// The trailing newline makes 2 the whole value rather than the start of a longer one.
			foreach (string gang in new[] { "AMBIENT_GANG_BALLAS", "AMBIENT_GANG_FAMILY", "AMBIENT_GANG_MEXICAN" })
			{
				Assert.Contains($"[state] relationship {gang} PLAYER 2\n", state);
				Assert.Contains($"[state] relationship PLAYER {gang} 2\n", state);
			}
		}
	}
}
