/*
 * Registers several game scripts for a gang-membership mod that share static state kept on Main,
 * Mission and Recruited1. While Main.in_gang is set, two tick handlers play gangster aiming and
 * weapon-draw animations on the player, and a third recolours menu item titles to match the joined
 * gang. GangModConfigFile loads the INI settings at startup and sets Main.ModDisable when the INI,
 * the sounds folder or radio.wav is missing. GangRespect offers static routines that make nearby
 * members of one gang stop fighting the player and recruits, arm themselves and attack whatever
 * the player targets, steering its behaviour through the shared Main.perm flag. CleanUp undoes
 * this world state when the script host aborts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using LemonUI;
using LemonUI.Menus;
using System.Windows.Forms;
using Font = System.Drawing.Font;
using System.Media;
using System.IO;

namespace GangModV1
{
	/// <summary>
	/// Has no tick handler; its only job is to run teardown when the script is aborted, such as on
	/// a script reload or game exit.
	/// </summary>
	public class CleanUp : Script
	{
		public CleanUp()
		{
			this.Aborted += this.OnAborted;
		}

		/// <summary>
		/// Deletes mod-owned blips, peds and vehicles, resets the player's relations with the three
		/// ambient gangs, and releases recruits so nothing spawned by the mod lingers after the
		/// script stops.
		/// </summary>
		private void OnAborted(object sender, EventArgs e)
		{
			foreach (Blip blip in Main.GangBlips)
			{
				if (blip != null && blip.Exists())
				{
					blip.Delete();
				}
			}
			foreach (Ped cop in Mission.cops)
			{
				if (cop != null && cop.Exists())
				{
					cop.Delete();
				}
			}
			foreach (Vehicle vehicle in Mission.vhs)
			{
				if (vehicle != null && vehicle.Exists())
				{
					vehicle.Delete();
				}
			}
			foreach (Ped manager in Mission.managers)
			{
				if (manager != null && manager.Exists())
				{
					manager.Delete();
				}
			}
			foreach (Ped homie in Mission.homies)
			{
				if (homie != null && homie.Exists() && homie.AttachedBlip != null && homie.AttachedBlip.Exists())
				{
					homie.AttachedBlip.Delete();
				}
				homie.Delete();
			}
			if (Mission.m1 != null)
			{
				if (Mission.m1.AttachedBlip != null && Mission.m1.AttachedBlip.Exists())
				{
					Mission.m1.AttachedBlip.Delete();
				}
				Mission.m1.Delete();
			}
			if (Mission.npc != null)
			{
				// The null-conditional call skips the blip deletion when the ped has no attached
				// blip.
				Mission.npc.AttachedBlip?.Delete();
				Mission.npc.Delete();
			}
			// These three group hashes are also what GangRespect uses to pick out gang members, so
			// the same names must be used in both places.
			int ballasHash = (int)StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
			int vagosHash = (int)StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
			int familiesHash = (int)StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
			Ped character = Game.Player.Character;
			// Each pair sets the level to 2 in both directions, because a relationship between two
			// groups is stored separately for each direction.
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, ballasHash, character.RelationshipGroup.Hash);
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, character.RelationshipGroup.Hash, ballasHash);
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, vagosHash, character.RelationshipGroup.Hash);
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, character.RelationshipGroup.Hash, vagosHash);
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, familiesHash, character.RelationshipGroup.Hash);
			Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, character.RelationshipGroup.Hash, familiesHash);
			foreach (Blip blip in Main.allBlips)
			{
				if (blip != null && blip.Exists())
				{
					blip.Delete();
				}
			}
			// The lists are cleared after their blips are deleted so that a later run does not
			// touch handles that no longer exist.
			Main.GangBlips.Clear();
			Main.allBlips.Clear();
			// GangRespect sets BlockPermanentEvents on gang peds, matched by group or by model, so
			// it is handed back to them here; only peds within 200 units are reached.
			foreach (Ped ped in World.GetNearbyPeds(Game.Player.Character.Position, 200f))
			{
				if (ped != null && ped.Exists() && !ped.IsDead && ped != Game.Player.Character && (ped.RelationshipGroup == vagosHash || ped.RelationshipGroup == ballasHash || ped.RelationshipGroup == familiesHash || Main.ballasPedModels.Contains(ped.Model) || Main.famPedModels.Contains(ped.Model) || Main.vagosPedModels.Contains(ped.Model)))
				{
					ped.BlockPermanentEvents = false;
				}
			}
			// Recruits are removed from the player's group, lose persistence and are told to
			// wander, so the game can despawn them normally instead of leaving them idle.
			if (Main.recruited.Count > 0)
			{
				foreach (Ped recruit in Main.recruited)
				{
					if (recruit.Exists())
					{
						recruit.LeaveGroup();
						recruit.IsPersistent = false;
						recruit.Task.ClearAllImmediately();
						recruit.AttachedBlip?.Delete();
						recruit.Task.Wander(40000f, false);
						recruit.MarkAsNoLongerNeeded();
						// When more than one respect flag is set, the last matching assignment
						// wins; with both respect_vagos and respect_ballas true, the recruit ends
						// up in the Ballas group.
						if (Main.respect_vagos && Main.in_gang)
						{
							recruit.RelationshipGroup = new RelationshipGroup(vagosHash);
						}
						if (Main.respect_families && Main.in_gang)
						{
							recruit.RelationshipGroup = new RelationshipGroup(familiesHash);
						}
						if (Main.respect_ballas && Main.in_gang)
						{
							recruit.RelationshipGroup = new RelationshipGroup(ballasHash);
						}
					}
				}
			}
			Main.recruited.Clear();
		}
	}

	/// <summary>
	/// Each tick, replaces the player's normal aim pose with a one-handed gang aiming animation
	/// while a listed light weapon is held on foot.
	/// </summary>
	public class GangAimDraw : Script
	{
		/// <summary>
		/// Public static so the menu can switch the behaviour on or off; it is read on every tick.
		/// </summary>
		public static bool aim_enable = true;

		private string animDict = "weapons@pistol_1h@gang";

		private string animName = "aim_med_loop";

		public GangAimDraw()
		{
			this.Tick += this.OnTick;
		}

		private void OnTick(object sender, EventArgs e)
		{
			Ped character = Game.Player.Character;
			if (character == null || !character.Exists())
			{
				return;
			}
			// Only the listed pistols and compact guns qualify, one of them given as a raw hash
			// cast, and each one also requires the player to be out of a vehicle.
			if (Main.in_gang && aim_enable && ((character.Weapons.Current.Hash == WeaponHash.Pistol && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.PistolMk2 && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.CombatPistol && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.MicroSMG && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.CompactRifle && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.APPistol && !character.IsInVehicle()) || (character.Weapons.Current.Hash == (WeaponHash)350597077u && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.MiniSMG && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.SNSPistol && !character.IsInVehicle()) || (character.Weapons.Current.Hash == WeaponHash.SNSPistolMk2 && !character.IsInVehicle())))
			{
				// Movement and cover states are skipped because an upper-body loop would fight
				// with those game-driven poses.
				if (character.IsFalling || character.IsAimingFromCover || character.IsClimbing || character.IsRagdoll || character.IsJumping || character.IsInCover || character.IsEnteringVehicle)
				{
					return;
				}
				// REQUEST_ANIM_DICT loads the dictionary asynchronously, so on the first ticks
				// only the request is made and the animation starts on a later tick once it
				// reports loaded.
				if (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, animDict))
				{
					character.Task.ClearAll();
					Function.Call(Hash.REQUEST_ANIM_DICT, animDict);
				}
				else
				{
					// Arm IK is turned off every frame so the engine does not pull the arms back
					// to the standard aim pose over the custom animation.
					Function.Call(Hash.SET_PED_CAN_ARM_IK, character.Handle, false);
					// Blocks hip fire: firing works only while aim is held, which keeps shots
					// matched to the aiming animation.
					if (Game.IsControlPressed(GTA.Control.Attack) && !Game.IsControlPressed(GTA.Control.Aim))
					{
						Game.Player.DisableFiringThisFrame();
					}
					if (Game.IsControlPressed(GTA.Control.Aim))
					{
						// The playing check stops the looped animation from being restarted every
						// tick, which would reset it to its first frame.
						if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, character.Handle, animDict, animName, 3))
						{
							character.Task.PlayAnimation(animDict, animName, 8f, -1, AnimationFlags.Loop | AnimationFlags.UpperBodyOnly | AnimationFlags.AllowRotation);
						}
					}
					else
					{
						// When aim is released, the loop is stopped with a blend-out of 2 so the
						// pose eases back instead of snapping.
						Function.Call(Hash.STOP_ANIM_TASK, character.Handle, animDict, animName, 2f);
					}
				}
			}
		}
	}

	public class GangsColoring : Script
	{
		public GangsColoring()
		{
			this.Tick += this.OnTick;
		}

		/// <summary>
		/// Recolours five menu item titles with the GTA text colour code of the gang the player
		/// belongs to: ~p~ for Ballas, ~g~ for Families and ~y~ for Vagos.
		/// </summary>
		private void OnTick(object sender, EventArgs e)
		{
			if (Main.respect_ballas && Main.in_gang)
			{
				// If any of the five titles already carries this gang's colour, the method
				// returns, which also skips the other gangs' blocks for that tick.
				if (Main.wpdraw.Title == "~p~Gangster Aim" || Main.wpdraw2.Title == "~p~Gangster Draw" || Main.controlHomies.Title == "~p~Control Homies >>" || Recruited1.followcheck.Title == "~p~Follow Me" || Recruited1.List.Title == "~p~Vehicle Commands")
				{
					return;
				}
				Main.wpdraw.Title = "~p~Gangster Aim";
				Main.wpdraw2.Title = "~p~Gangster Draw";
				Main.controlHomies.Title = "~p~Control Homies >>";
				Recruited1.followcheck.Title = "~p~Follow Me";
				Recruited1.List.Title = "~p~Vehicle Commands";
			}
			if (Main.respect_families && Main.in_gang)
			{
				if (Main.wpdraw.Title == "~g~Gangster Aim" || Main.wpdraw2.Title == "~g~Gangster Draw" || Main.controlHomies.Title == "~g~Control Homies >>" || Recruited1.followcheck.Title == "~g~Follow Me" || Recruited1.List.Title == "~g~Vehicle Commands")
				{
					return;
				}
				Main.wpdraw.Title = "~g~Gangster Aim";
				Main.wpdraw2.Title = "~g~Gangster Draw";
				Main.controlHomies.Title = "~g~Control Homies >>";
				Recruited1.followcheck.Title = "~g~Follow Me";
				Recruited1.List.Title = "~g~Vehicle Commands";
			}
			if (Main.respect_vagos && Main.in_gang)
			{
				if (Main.wpdraw.Title == "~y~Gangster Aim" || Main.wpdraw2.Title == "~y~Gangster Draw" || Main.controlHomies.Title == "~y~Control Homies >>" || Recruited1.followcheck.Title == "~y~Follow Me" || Recruited1.List.Title == "~y~Vehicle Commands")
				{
					return;
				}
				Main.wpdraw.Title = "~y~Gangster Aim";
				Main.wpdraw2.Title = "~y~Gangster Draw";
				Main.controlHomies.Title = "~y~Control Homies >>";
				Recruited1.followcheck.Title = "~y~Follow Me";
				Recruited1.List.Title = "~y~Vehicle Commands";
			}
		}
	}

	/// <summary>
	/// Plays a short weapon-draw gesture whenever the player's current weapon changes while in a
	/// gang.
	/// </summary>
	public class GangDraw : Script
	{
		public static bool enable_wponback = true;

		/// <summary>
		/// Holds the weapon seen on the last tick that ran while in a gang and enabled; changes
		/// made while disabled are only noticed on the next enabled tick.
		/// </summary>
		private WeaponHash lastWeapon = WeaponHash.Unarmed;

		public GangDraw()
		{
			this.Tick += this.OnTick;
		}

		private void OnTick(object sender, EventArgs e)
		{
			Ped character = Game.Player.Character;
			if (character == null || !character.Exists())
			{
				return;
			}
			if (Main.in_gang && enable_wponback)
			{
				WeaponHash hash = character.Weapons.Current.Hash;
				// Only a change triggers the animation; for example, switching from Unarmed to
				// Pistol plays it once, while holding the pistol on later ticks does nothing.
				if (hash != lastWeapon)
				{
					lastWeapon = hash;
					if (hash != WeaponHash.Unarmed)
					{
						PlayGunAnim(character);
					}
				}
			}
		}

		private void PlayGunAnim(Ped player)
		{
			string animDict = "reaction@intimidation@1h";
			string animName = "intro";
			AnimationFlags flag = AnimationFlags.UpperBodyOnly | AnimationFlags.AllowRotation;
			// Plays for 2700 ms on the upper body only, so the player can keep moving and turning
			// during the draw.
			player.Task.PlayAnimation(animDict, animName, 8f, 2700, flag);
		}
	}

	/// <summary>
	/// Loads settings once when the script starts and exposes the menu key and the mission
	/// completion flag as static fields for other scripts.
	/// </summary>
	public class GangModConfigFile : Script
	{
		public static Keys menu_key = Keys.F11;

		public static bool completed = false;

		public static ScriptSettings config;

		public GangModConfigFile()
		{
			// When the INI is missing, a new one is written with the current default values and
			// the mod is disabled for this session, so the game has to be reloaded.
			if (!File.Exists("scripts/LS_FactionWarfare.ini"))
			{
				Main.ModDisable = true;
				Notification.PostTicker("~b~LS_FactionWarfare:~r~\n\nLS_FactionWarfare.ini Is Not Found\n\n~g~New INI File Has Been Created\n~w~( Reload The Game )", true, true);
				config = ScriptSettings.Load("scripts\\LS_FactionWarfare.ini");
				config.SetValue("Config", "Menu_Key", menu_key);
				config.SetValue("Missions Config", "THE REVENGE", completed);
				config.Save();
			}
			// The sounds folder and radio.wav are checked separately, and each missing item
			// disables the mod and shows its own notice.
			if (!Directory.Exists("scripts/sounds"))
			{
				Main.ModDisable = true;
				Notification.PostTicker("~b~LS_FactionWarfare:~r~\n\nSounds Folder Is Not Found\n~w~( ~y~Please Reinstall The Mod )", true, true);
			}
			if (!File.Exists("scripts/sounds/radio.wav"))
			{
				Main.ModDisable = true;
				Notification.PostTicker("~b~LS_FactionWarfare:\n\n~r~radio.wav is missing in sounds folder\n~w~( ~y~Please Reinstall The Mod )", true, true);
			}
			// The INI is reloaded here whether or not it was just created, and the static fields
			// already set serve as defaults for any key that is absent.
			config = ScriptSettings.Load("scripts\\LS_FactionWarfare.ini");
			menu_key = config.GetValue("Config", "Menu_Key", menu_key);
			completed = config.GetValue("Missions Config", "THE REVENGE", completed);
			// These values are written back only to the in-memory settings; this constructor calls
			// Save only when it creates the file.
			config.SetValue("Config", "Menu_Key", menu_key);
			config.SetValue("Missions Config", "THE REVENGE", completed);
		}
	}

	/// <summary>
	/// Its static methods work on gang peds within 200 units of the player, matched by relationship
	/// group hash or by model list, and leave out Mission.npc.
	/// </summary>
	public class GangRespect : Script
	{
		public GangRespect()
		{
		}

		/// <summary>
		/// For nearby Ballas it ends any hostility toward the player or recruits, arms and steadies
		/// them, and sends them after the entity the player is targeting.
		/// </summary>
		public static void BallasRespect()
		{
			int hashKey = (int)StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
			Ped character = Game.Player.Character;
			if (character == null || !character.Exists())
			{
				return;
			}
			foreach (Ped nearbyPed in World.GetNearbyPeds(character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || nearbyPed == character || (nearbyPed.RelationshipGroup.Hash != hashKey && !Main.ballasPedModels.Contains(nearbyPed.Model)) || nearbyPed == Mission.npc)
				{
					continue;
				}
				// Main.perm is shared by all three gangs' routines; while it is true, gang peds
				// stop reacting to ambient events, and its value carries over from one ped to the
				// next and between calls.
				if (Main.perm)
				{
					nearbyPed.BlockPermanentEvents = true;
				}
				// A gang ped already fighting someone other than the player clears Main.perm, so
				// later peds are left free to react to that fight.
				if (nearbyPed.IsInCombat && !nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = false;
				}
				// Hostility toward the player is cancelled by clearing tasks, weapon damage memory
				// and alertness; continue then skips arming and targeting for this ped on this
				// pass.
				if (nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					nearbyPed.ClearLastWeaponDamage();
					Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
					continue;
				}
				// Peds fighting a recruit are calmed the same way, but without continue, so they
				// still go on to be armed and given a target below.
				if (Main.recruited.Count > 0)
				{
					foreach (Ped item in Main.recruited)
					{
						if (item != null && item.Exists() && !item.IsDead && nearbyPed.IsInCombatAgainst(item))
						{
							Main.perm = true;
							nearbyPed.Task.ClearAll();
							nearbyPed.ClearLastWeaponDamage();
							Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
						}
					}
				}
				// A fleeing gang ped only has its tasks cleared, so it stops running and is not
				// sent into combat.
				if (nearbyPed.IsFleeing)
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					continue;
				}
				// A pistol with 1000 rounds is given only if the ped lacks one, so repeated calls
				// do not stack weapons.
				if (!nearbyPed.Weapons.HasWeapon(WeaponHash.Pistol))
				{
					nearbyPed.Weapons.Give(WeaponHash.Pistol, 1000, equipNow: false, isAmmoLoaded: true);
				}
				nearbyPed.Accuracy = 75;
				// TargetedEntity is whatever the player is aiming at; every qualifying gang ped is
				// ordered to fight it, which can include a different member of the same gang.
				Entity targetedEntity = Game.Player.TargetedEntity;
				if (targetedEntity != null && targetedEntity.IsAlive && targetedEntity != nearbyPed && targetedEntity != Mission.npc)
				{
					Function.Call(Hash.TASK_COMBAT_PED, nearbyPed, targetedEntity, 0, 16);
				}
			}
		}

		/// <summary>
		/// Makes nearby Ballas fight back against anyone in combat with them or with the player, so
		/// gang members defend each other.
		/// </summary>
		public static void BallasRespect2()
		{
			foreach (Ped nearbyPed in World.GetNearbyPeds(Game.Player.Character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || (nearbyPed.RelationshipGroup.Hash != (int)StringHash.AtStringHash("AMBIENT_GANG_BALLAS") && !Main.ballasPedModels.Contains(nearbyPed.Model)))
				{
					continue;
				}
				// For each gang ped a second 200-unit scan is made around it, and the first ped
				// found fighting it or the player becomes its target.
				foreach (Ped nearbyPed2 in World.GetNearbyPeds(nearbyPed, 200f))
				{
					if (nearbyPed2 != null && nearbyPed2.Exists() && nearbyPed2 != Game.Player.Character && nearbyPed2 != nearbyPed && nearbyPed2 != Mission.npc && (nearbyPed2.IsInCombatAgainst(nearbyPed) || nearbyPed2.IsInCombatAgainst(Game.Player.Character)))
					{
						// Starting a real fight clears Main.perm so that the other routines stop
						// blocking event reactions while combat is under way.
						nearbyPed.Task.Combat(nearbyPed2, TaskCombatFlags.None, (TaskThreatResponseFlags)16);
						Main.perm = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same steps as BallasRespect, applied to Families peds matched by group or by
		/// famPedModels.
		/// </summary>
		public static void FamiliesRespect()
		{
			int hashKey = (int)StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
			Ped character = Game.Player.Character;
			if (character == null || !character.Exists())
			{
				return;
			}
			foreach (Ped nearbyPed in World.GetNearbyPeds(character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || nearbyPed == character || (nearbyPed.RelationshipGroup.Hash != hashKey && !Main.famPedModels.Contains(nearbyPed.Model)) || nearbyPed == Mission.npc)
				{
					continue;
				}
				if (Main.perm)
				{
					nearbyPed.BlockPermanentEvents = true;
				}
				if (nearbyPed.IsInCombat && !nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = false;
				}
				if (nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					nearbyPed.ClearLastWeaponDamage();
					Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
					continue;
				}
				if (Main.recruited.Count > 0)
				{
					foreach (Ped item in Main.recruited)
					{
						if (item != null && item.Exists() && !item.IsDead && nearbyPed.IsInCombatAgainst(item))
						{
							Main.perm = true;
							nearbyPed.Task.ClearAll();
							nearbyPed.ClearLastWeaponDamage();
							Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
						}
					}
				}
				if (nearbyPed.IsFleeing)
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					continue;
				}
				if (!nearbyPed.Weapons.HasWeapon(WeaponHash.Pistol))
				{
					nearbyPed.Weapons.Give(WeaponHash.Pistol, 1000, equipNow: false, isAmmoLoaded: true);
				}
				nearbyPed.Accuracy = 75;
				Entity targetedEntity = Game.Player.TargetedEntity;
				if (targetedEntity != null && targetedEntity.IsAlive && targetedEntity != nearbyPed && targetedEntity != Mission.npc)
				{
					Function.Call(Hash.TASK_COMBAT_PED, nearbyPed, targetedEntity, 0, 16);
				}
			}
		}

		/// <summary>
		/// Same steps as BallasRespect2, applied to Families peds.
		/// </summary>
		public static void FamiliesRespect2()
		{
			foreach (Ped nearbyPed in World.GetNearbyPeds(Game.Player.Character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || (nearbyPed.RelationshipGroup.Hash != StringHash.AtStringHash("AMBIENT_GANG_FAMILY") && !Main.famPedModels.Contains(nearbyPed.Model)))
				{
					continue;
				}
				foreach (Ped nearbyPed2 in World.GetNearbyPeds(nearbyPed, 200f))
				{
					if (nearbyPed2 != null && nearbyPed2.Exists() && nearbyPed2 != Game.Player.Character && nearbyPed2 != nearbyPed && nearbyPed2 != Mission.npc && (nearbyPed2.IsInCombatAgainst(nearbyPed) || nearbyPed2.IsInCombatAgainst(Game.Player.Character)))
					{
						nearbyPed.Task.Combat(nearbyPed2, TaskCombatFlags.None, (TaskThreatResponseFlags)16);
						Main.perm = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same steps as BallasRespect, applied to Vagos peds matched by group or by
		/// vagosPedModels.
		/// </summary>
		public static void VagosRespect()
		{
			int hashKey = (int)StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
			Ped character = Game.Player.Character;
			if (character == null || !character.Exists())
			{
				return;
			}
			foreach (Ped nearbyPed in World.GetNearbyPeds(character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || nearbyPed == character || (nearbyPed.RelationshipGroup.Hash != hashKey && !Main.vagosPedModels.Contains(nearbyPed.Model)) || nearbyPed == Mission.npc)
				{
					continue;
				}
				if (Main.perm)
				{
					nearbyPed.BlockPermanentEvents = true;
				}
				if (nearbyPed.IsInCombat && !nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = false;
				}
				if (nearbyPed.IsInCombatAgainst(character))
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					nearbyPed.ClearLastWeaponDamage();
					Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
					continue;
				}
				if (Main.recruited.Count > 0)
				{
					foreach (Ped item in Main.recruited)
					{
						if (item != null && item.Exists() && !item.IsDead && nearbyPed.IsInCombatAgainst(item))
						{
							Main.perm = true;
							nearbyPed.Task.ClearAll();
							nearbyPed.ClearLastWeaponDamage();
							Function.Call(Hash.SET_PED_ALERTNESS, nearbyPed.Handle, 0);
						}
					}
				}
				if (nearbyPed.IsFleeing)
				{
					Main.perm = true;
					nearbyPed.Task.ClearAll();
					continue;
				}
				if (!nearbyPed.Weapons.HasWeapon(WeaponHash.Pistol))
				{
					nearbyPed.Weapons.Give(WeaponHash.Pistol, 1000, equipNow: false, isAmmoLoaded: true);
				}
				nearbyPed.Accuracy = 75;
				Entity targetedEntity = Game.Player.TargetedEntity;
				if (targetedEntity != null && targetedEntity.IsAlive && targetedEntity != nearbyPed && targetedEntity != Mission.npc)
				{
					Function.Call(Hash.TASK_COMBAT_PED, nearbyPed, targetedEntity, 0, 16);
				}
			}
		}

		/// <summary>
		/// Same steps as BallasRespect2, applied to Vagos peds.
		/// </summary>
		public static void VagosRespect2()
		{
			foreach (Ped nearbyPed in World.GetNearbyPeds(Game.Player.Character, 200f))
			{
				if (nearbyPed == null || !nearbyPed.Exists() || nearbyPed.IsDead || (nearbyPed.RelationshipGroup.Hash != StringHash.AtStringHash("AMBIENT_GANG_MEXICAN") && !Main.vagosPedModels.Contains(nearbyPed.Model)))
				{
					continue;
				}
				foreach (Ped nearbyPed2 in World.GetNearbyPeds(nearbyPed, 200f))
				{
					if (nearbyPed2 != null && nearbyPed2.Exists() && nearbyPed2 != Game.Player.Character && nearbyPed2 != nearbyPed && nearbyPed2 != Mission.npc && (nearbyPed2.IsInCombatAgainst(nearbyPed) || nearbyPed2.IsInCombatAgainst(Game.Player.Character)))
					{
						nearbyPed.Task.Combat(nearbyPed2, TaskCombatFlags.None, (TaskThreatResponseFlags)16);
						Main.perm = false;
						break;
					}
				}
			}
		}
	}
}
