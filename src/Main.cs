/*
 * Runs a gang-joining game mode around one fixed entry point. A start blip and a ground marker
 * show that point, and pressing E there opens a character-choice camera. BallasStart, VagosStart
 * and FamiliesStart each put the player in a gang: they set the shared static flags (in_gang and
 * one respect_ flag), swap the start blip for three zone blips, rearm the player, set relationship
 * levels between the player's group and the three ambient gang groups, and spawn a mission NPC.
 * OnTick reads the same flags every frame to run respect logic, steer recruited peds and draw the
 * marker. The Leave Gang menu item undoes that setup and restores the start blip.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using LemonUI;
using LemonUI.Menus;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GangModV1
{
    /// <summary>
    /// All shared state is static, so the static Start methods, which have no instance, change the
    /// same flags, blips and menu items that OnTick, OnKeyDown and the menu handlers read.
    /// </summary>
    public class Main : Script
    {
        /// <summary>
        /// Drives GangAimDraw.aim_enable; its handler turns it back off while in_gang is false, and
        /// each Start method ticks it on.
        /// </summary>
        public static NativeCheckboxItem wpdraw;
        /// <summary>
        /// Drives GangDraw.enable_wponback, with the same in_gang guard and the same ticking by the
        /// Start methods as wpdraw.
        /// </summary>
        public static NativeCheckboxItem wpdraw2;
        public static NativeItem controlHomies;
        public static NativeListItem<string> List;
        public static NativeListItem<string> List2;





        /// <summary>
        /// Holds mainMenu; pool.Process at the end of OnTick draws it and handles its input each
        /// frame, so a menu left out of the pool never shows.
        /// </summary>
        private ObjectPool pool = new ObjectPool();

        /// <summary>
        /// Checked first by both the constructor and OnTick; while true, no handlers are registered
        /// and no per-frame work runs. It starts false and nothing here sets it.
        /// </summary>
        public static bool ModDisable = false;
        /// <summary>
        /// Peds the player has recruited. OnTick restarts their follow task, and Leave Gang
        /// releases each one that still exists and then empties the list.
        /// </summary>
        public static List<Ped> recruited = new List<Ped>();
        /// <summary>
        /// Holds the three translucent zone blips made by a Start method, so Leave Gang can delete
        /// them.
        /// </summary>
        public static List<Blip> allBlips = new List<Blip>();
        /// <summary>
        /// Holds the start blip while the player is out of a gang; each Start method deletes and
        /// clears it, and Leave Gang recreates it.
        /// </summary>
        public static List<Blip> GangBlips = new List<Blip>();



        /// <summary>
        /// True while out of a gang: OnTick then draws the entry marker and shows the enter prompt.
        /// The Start methods set it false and Leave Gang sets it back.
        /// </summary>
        public static bool showMarker = true;
        public static bool perm = true;

        /// <summary>
        /// Gates the menu key, both checkbox handlers, the per-tick gang logic and the E entry. A
        /// Start method sets it true and Leave Gang sets it false.
        /// </summary>
        public static bool in_gang = false;
        /// <summary>
        /// Each Start method sets one of these three. The set flag picks which respect routines run
        /// each tick and which group released recruits join.
        /// </summary>
        public static bool respect_ballas = false;
        public static bool respect_families = false;
        public static bool respect_vagos = false;

        /// <summary>
        /// The gang menu; each Start method repaints its banner in that gang's colors.
        /// </summary>
        public static NativeMenu mainMenu = new NativeMenu("LS_FactionWarfare V1", "Manage Your Gang");









        /// <summary>
        /// Runs once when the script loads. It registers the frame and key handlers, places the
        /// start blip, builds the menu items and their handlers, and adds the menu to the pool
        /// last.
        /// </summary>
        public Main()
        {
            if (ModDisable)
            {
                return;
            }


            GTA.UI.Notification.PostTicker("~b~LS_FactionWarfare:~w~\n\nMod Version 1.00\nLoaded By ~y~Modmaker", true, true);


            Tick += OnTick;
            KeyDown += OnKeyDown;

            // This position matches markerPos in OnTick and OnKeyDown; changing one without the
            // others moves the blip away from the point where the prompt and E actually work.
            Blip blip = GTA.World.CreateBlip(new GTA.Math.Vector3(0.4408f, -1824.528f, 29.5366f));
            blip.Sprite = GTA.BlipSprite.Weed;
            blip.Color = (GTA.BlipColor)37;
            blip.Name = "Start - Gang";
            GangBlips.Add(blip);



            wpdraw = new LemonUI.Menus.NativeCheckboxItem("Gangster Aim", "Weapon Draw ( GANG WEAPON HOLD ANIMATION )", false);
            wpdraw2 = new LemonUI.Menus.NativeCheckboxItem("Gangster Draw", "Weapon Draw ( GANG WEAPON PULL OUT ANIMATION )", false);
            controlHomies = new LemonUI.Menus.NativeItem("Control Homies >>", "Manage & Control Homies");
            
            mainMenu.Add(wpdraw);
            mainMenu.Add(wpdraw2);
            mainMenu.Add(controlHomies);





            var leave = new LemonUI.Menus.NativeItem("~r~Leave Gang", "Leave The Gang");
            mainMenu.Add(leave);



            // Hides this menu before showing Recruited1.Rcs, so the two menus are never open
            // together.
            controlHomies.Activated += (sender, e) =>
            {
                mainMenu.Visible = false;
                Recruited1.Rcs.Visible = true;
            };




            // Undoes a gang start in a fixed order: mission entities, relationships, zone blips,
            // recruited peds, then flags and the start blip. It refuses to run while
            // Mission.already is true.
            leave.Activated += (sender, e) =>
            {
                if (Mission.already)
                {
                    GTA.UI.Notification.PostTicker("~r~You are currently in mission\nyou can't leave gang while in mission", true, true);
                    return;
                }
                mainMenu.Visible = false;
                // Only deletes the blips here; the list itself is cleared further down, just
                // before the new start blip is added to it.
                foreach (Blip b in GangBlips)
                {
                    if (b != null && b.Exists())
                    {
                        b.Delete();
                    }
                }
                // Removes each entity the mission lists still track; the null and Exists checks
                // skip handles whose entity is gone.
                foreach (Ped p in Mission.cops)
                {
                    if (p != null && p.Exists())
                    {
                        p.Delete();
                    }
                }
                foreach (Vehicle v in Mission.vhs)
                {
                    if (v != null && v.Exists())
                    {
                        v.Delete();
                    }
                }
                foreach (Ped p in Mission.managers)
                {
                    if (p != null && p.Exists())
                    {
                        p.Delete();
                    }
                }
                // Only null is checked here, not Exists(). The target's blip is gone once the
                // mission is completed, so it is deleted only where it is.
                if (Mission.m1 != null)
                {
                    Mission.m1.AttachedBlip?.Delete();
                    Mission.m1.Delete();

                }

                if (Mission.npc != null)
                {
                    Mission.npc.AttachedBlip.Delete();
                    Mission.npc.Delete();
                }
                
                foreach (Ped h in Mission.homies)
                {

                    if (h != null && h.Exists() && h.AttachedBlip != null && h.AttachedBlip.Exists())
                    {
                        h.AttachedBlip.Delete();
                    }
                    h.Delete();
                }



                // These names do not match the Start methods: here hash is the ballas group, hash2
                // the mexican group and hash3 the family group. The recruit loop below depends on
                // this mapping.
                int hash = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
                int hash2 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
                int hash3 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_FAMILY");



                var p1 = GTA.Game.Player.Character;
                // Sets each gang group and the player's group to level 2 in both directions,
                // replacing the 0 and 5 levels a Start method set. Each pair needs two calls
                // because the native sets only how the first group treats the second.
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, hash, p1.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, p1.RelationshipGroup.Hash, hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, hash2, p1.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, p1.RelationshipGroup.Hash, hash2);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, hash3, p1.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, p1.RelationshipGroup.Hash, hash3);






                // Removes the three zone blips from the map; the list is cleared with the flags
                // below.
                foreach (Blip b in allBlips)
                {
                    if (b != null && b.Exists())
                    {
                        b.Delete();
                    }
                }





                // Lets live gang peds within 200 units of the player react to events again by
                // clearing BlockPermanentEvents. The player and dead or missing peds are skipped,
                // and an empty model array applies no model filter.
                Ped[] nearby = World.GetNearbyPeds(GTA.Game.Player.Character.Position, 200f, new Model[] { });
                foreach (Ped p in nearby)
                {
                    if (p == null || !p.Exists() || p.IsDead || p == GTA.Game.Player.Character)
                        continue;




                    if (p.RelationshipGroup == hash2 || p.RelationshipGroup == hash || p.RelationshipGroup == hash3)
                    {
                        p.BlockPermanentEvents = false;
                    }

                }









                // Each recruit that still exists leaves the player's group, loses persistence,
                // tasks and blip, is sent wandering, and is marked no longer needed so the game
                // may remove it later.
                if (recruited.Count > 0)
                {
                    foreach (Ped p in recruited)
                    {
                        if (p.Exists())
                        {



                            p.LeaveGroup();
                            p.IsPersistent = false;
                            p.Task.ClearAllImmediately();
                            p.AttachedBlip?.Delete();
                            p.Task.Wander(40000f, false);
                            p.MarkAsNoLongerNeeded();




                            // in_gang is still true here, so the set respect flag chooses the
                            // group. For a ballas member, respect_ballas puts the recruit into the
                            // ballas hash.
                            if (respect_vagos && in_gang)
                            {
                                p.RelationshipGroup = hash2;
                            }
                            if (respect_families && in_gang)
                            {
                                p.RelationshipGroup = hash3;
                            }
                            if (respect_ballas && in_gang)
                            {
                                p.RelationshipGroup = hash;
                            }


                        }
                    }
                    // Cleared after the loop, because changing a List<T> inside its own foreach
                    // throws on the next step.
                    recruited.Clear();
                }




                // These flags are reset after the recruited loop above, whose in_gang checks hand
                // each recruit back to its gang's group.
                showMarker = true;
                respect_ballas = false;
                respect_families = false;
                respect_vagos = false;
                in_gang = false;
                // Both lists are emptied after their blips were deleted above. The new start blip
                // is added only after this, so it stays tracked for the next Start method to
                // delete.
                GangBlips.Clear();
                allBlips.Clear();
                // Same point and look as the blip made in the constructor, so a new join works
                // exactly like the first.
                Blip blip = GTA.World.CreateBlip(new GTA.Math.Vector3(0.4408f, -1824.528f, 29.5366f));
                blip.Sprite = GTA.BlipSprite.Weed;
                blip.Color = (GTA.BlipColor)37;
                blip.Name = "Start - Gang";
                GangBlips.Add(blip);






                // A second pass over every ped rather than the 200-unit set, reading each group
                // hash through the native call, so gang peds farther away also get
                // BlockPermanentEvents cleared. A null result ends the handler, but every other
                // step has already run.
                Ped[] nearbys = World.GetAllPeds(new Model[] { });
                if (nearbys == null)
                {
                    return;
                }

                foreach (Ped f in nearbys)
                {
                    if (f == null || !f.Exists() || f.IsDead || f == GTA.Game.Player.Character)
                        continue;


                    int rel = Function.Call<int>(Hash.GET_PED_RELATIONSHIP_GROUP_HASH, f.Handle);

                    if (rel == hash3 || rel == hash || rel == hash2)
                    {
                        f.BlockPermanentEvents = false;
                    }

                }








            };




            // Rejects any change while out of a gang by posting a notice and forcing the box off;
            // otherwise copies the checked state into GangAimDraw.aim_enable.
            wpdraw.CheckboxChanged += (sender, e) =>
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    wpdraw.Checked = false;
                    return;
                }
                if (wpdraw.Checked == true)
                {
                    GangAimDraw.aim_enable = true;
                }
                else
                {
                    GangAimDraw.aim_enable = false;
                }
            };

            // Same guard as wpdraw, but copies the state into GangDraw.enable_wponback.
            wpdraw2.CheckboxChanged += (sender, e) =>
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    wpdraw2.Checked = false;
                    return;
                }
                if (wpdraw2.Checked == true)
                {
                    GangDraw.enable_wponback = true;
                }
                else
                {
                    GangDraw.enable_wponback = false;
                }
            };




            // Added after all items and handlers exist; from then on, pool.Process in OnTick draws
            // the menu.
            pool.Add(mainMenu);
        }




        /// <summary>
        /// Runs every frame in this order: respect routines for the joined gang, calming guard
        /// dogs, crew combat assist, restarting recruit follow tasks, the entry marker and prompt,
        /// and finally pool.Process.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            if (ModDisable)
            {
                return;
            }


            // Only the joined gang's pair of routines runs; while in_gang is false, none of the
            // three pairs is called.
            if (respect_ballas == true && in_gang == true)
            {
                GangModV1.GangRespect.BallasRespect();
                GangModV1.GangRespect.BallasRespect2();
            }

            if (respect_families == true && in_gang == true)
            {
                GangModV1.GangRespect.FamiliesRespect();
                GangModV1.GangRespect.FamiliesRespect2();
            }

            if (respect_vagos == true && in_gang == true)
            {
                GangModV1.GangRespect.VagosRespect();
                GangModV1.GangRespect.VagosRespect2();
            }





            if (in_gang == true)
            {
                // While in a gang, any live ped within 200 units in the GUARD_DOG group that is
                // fighting the player has its tasks cleared and is sent wandering, ending the
                // attack.
                Ped[] peds = World.GetNearbyPeds(GTA.Game.Player.Character, 200f, new GTA.Model[] { });
                foreach (Ped ped in peds)
                {
                    Ped player = GTA.Game.Player.Character;
                    if (ped != null && ped.Exists() && !ped.IsDead)
                    {
                        int pedGroup = ped.RelationshipGroup.Hash;
                        int guardDogHash = Function.Call<int>(Hash.GET_HASH_KEY, "GUARD_DOG");

                        if (pedGroup == guardDogHash && ped.IsInCombatAgainst(player))
                        {
                            ped.Task.ClearAll();
                            ped.Task.Wander(40000f, false);
                        }
                    }
                }
            }






            // Peds in the player's relationship group within 200 units act as the crew. The block
            // runs only while at least one recruit exists, but it covers every same-group ped, not
            // only those in recruited.
            if (in_gang == true && recruited.Count > 0)
            {
                foreach (var p in World.GetNearbyPeds(GTA.Game.Player.Character, 200f, new GTA.Model[] { }))
                {
                    if (p.RelationshipGroup.Hash == GTA.Game.Player.Character.RelationshipGroup.Hash)
                    {
                        var g = GTA.Game.Player.Character;

                        if (p.Exists() && p != g)
                        {
                            // A ped that fights the player or flees is reset and skipped, and the
                            // scan goes on to the remaining peds.
                            if (p.IsInCombatAgainst(g))
                            {
                                p.Task.ClearAll();
                                continue;
                            }

                            if (p.IsFleeing)
                            {
                                p.Task.ClearAll();
                                continue;
                            }



                            // Each frame a crew ped gets accuracy 75. If the player targets a
                            // living entity that is neither this ped nor Mission.npc, the ped is
                            // ordered to fight it, so aiming at the mission NPC never sets the
                            // crew on it.
                            p.Accuracy = 75;
                            var target = GTA.Game.Player.TargetedEntity;
                            if (target != null && target.IsAlive && target != p && target != Mission.npc)
                            {
                                Function.Call(Hash.TASK_COMBAT_PED, p, target, 0, 16);
                            }
                        }
                    }
                }
               
                
                
                
            }




            // Restarts the follow task for recruits that have stopped moving.
            if (recruited.Count > 0)
            {
                foreach (Ped p in recruited)
                {
                    // Reads the status of the script task named by this constant; the condition
                    // below acts only on the values 3 and 1.
                    int move = Function.Call<int>(Hash.GET_SCRIPT_TASK_STATUS, p, 2166240316u);
                    bool m = p.Velocity.Length() < 0.1f && !p.IsInCombat && !p.IsFleeing && !p.IsInVehicle();

                    // && binds tighter than ||, so this reads (status 3 and m and follow checked)
                    // or (status 1 and m and follow checked). A recruit with status 3 and speed
                    // 0.05 that is not fighting, fleeing or in a vehicle gets a new follow task;
                    // at speed 0.5, m is false and it is left alone.
                    if (move == 3 && m && Recruited1.followcheck.Checked == true || move == 1 && m && Recruited1.followcheck.Checked == true)
                    {
                        if (p.IsInVehicle()) break;

                        // Tasks are cleared first so the follow order replaces whatever was still
                        // queued; the offset (0, -2, 0) is given relative to the player.
                        p.Task.ClearAll();
                        p.Task.FollowToOffsetFromEntity(GTA.Game.Player.Character, new Vector3(0f, -2f, 0f), 2f, -1, 2f, true);
                    }
                }
            }









            if (showMarker == true)
            {
                // Lowered by 1 so the cylinder base sits below the stored point: Z 29.5366 becomes
                // 28.5366. It is drawn 1.5 wide and 0.5 high in white on every frame while
                // showMarker is true.
                Vector3 markerPos = new Vector3(0.4408f, -1824.528f, 29.5366f);
                markerPos.Z -= 1f;
                GTA.World.DrawMarker(MarkerType.VerticalCylinder, markerPos, Vector3.Zero, Vector3.Zero, new Vector3(1.5f, 1.5f, 0.5f), Color.White);
            }






            // The prompt shows within 1 unit of the unlowered point, the same distance OnKeyDown
            // checks before acting on E. It stays hidden while the character menu is open.
            if (showMarker == true)
            {
                Vector3 markerPos = new Vector3(0.4408f, -1824.528f, 29.5366f);
                float dist = GTA.Game.Player.Character.Position.DistanceTo(markerPos);

                if (dist < 1f && CharacterChoice.mainMenu.Visible == false)
                {
                    GTA.UI.Screen.ShowHelpText("Press ~INPUT_CONTEXT~ To Enter", -1, true, false);
                }
            }




            // Must run every frame, or the menu neither draws nor takes input.
            pool.Process();
        }


        /// <summary>
        /// Puts the player in the ballas gang. It sets the flags, replaces the start blip with
        /// three zone blips, swaps weapons, sets relationship levels, ticks both draw checkboxes,
        /// recolors the banner and spawns the mission NPC. VagosStart and FamiliesStart follow the
        /// same steps and differ only in the flag, the pair given level 0, the texts, the banner
        /// colors and the NPC spawn.
        /// </summary>
        public static void BallasStart()
        {
            Vector3 ballasHQ = new Vector3(98.0021f, -1954.365f, 20.7536f);
            Vector3 familiesHQ = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 vagosHQ = new Vector3(324.8124f, -2017.966f, 21.3121f);
            Vector3 playerpos = new Vector3(19.4547f, -1867.086f, 23.4146f);
            GTA.UI.Notification.PostTicker("You have joined the ~p~ballas gang\n\n~y~You have full control of the gang", true, true);
            GTA.UI.Notification.PostTicker("Your ~r~rival gangs~w~ is ~g~Families~w~ and ~y~Vagos", true, true);
            // Hides the entry marker and prompt; since in_gang becomes true, E at the entry then
            // does nothing either.
            showMarker = false;

            in_gang = true;
            respect_ballas = true;



            // Deletes the start blip and clears the list, so Leave Gang finds no stale handles in
            // it.
            foreach (Blip b in GangBlips)
            {
                if (b != null && b.Exists())
                {
                    b.Delete();
                }
            }
            GangBlips.Clear();




            // Radii of the circular zone blips: 170 for the ballas and families zones, 140 for the
            // vagos zone.
            float ballasRadius = 170f;
            float familiesRadius = 170f;
            float vagosRadius = 140f;



            // Passing a radius makes an area blip; Alpha 128 out of 255 leaves it half transparent
            // so the map shows through.
            Blip ballasBlip = GTA.World.CreateBlip(playerpos, ballasRadius);
            ballasBlip.Color = (GTA.BlipColor)50;
            ballasBlip.Alpha = 128;
            ballasBlip.Name = "BALLAS_ZONE";

            Blip familiesBlip = GTA.World.CreateBlip(familiesHQ, familiesRadius);
            familiesBlip.Color = GTA.BlipColor.Green;
            familiesBlip.Alpha = 128;
            familiesBlip.Name = "FAMILIES_ZONE";

            Blip vagosBlip = GTA.World.CreateBlip(vagosHQ, vagosRadius);
            vagosBlip.Color = GTA.BlipColor.Yellow;
            vagosBlip.Alpha = 128;
            vagosBlip.Name = "VAGOS_ZONE";


            // Kept so Leave Gang can delete all three zones.
            allBlips.Add(ballasBlip);
            allBlips.Add(familiesBlip);
            allBlips.Add(vagosBlip);







            // Strips every weapon first, then gives each of the three listed weapons with 500
            // rounds.
            GTA.Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] weapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,
                WeaponHash.Knife,
                WeaponHash.Pistol
            };
            foreach (WeaponHash weapon in weapons)
            {
                GTA.Game.Player.Character.Weapons.Give(weapon, 500, true, true);

            }










            //## RELATIONSHIP MOD ##

            int hash = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
            // In the Start methods, hash is the family group, hash2 the ballas group and hash3 the
            // mexican group, an order that differs from the one in Leave Gang.
            int hash2 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
            int hash3 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
            var player = GTA.Game.Player.Character;




            // The player and the ballas group get level 0 both ways. The player and each rival,
            // and the ballas group and each rival, get level 5. The family-to-mexican pair is left
            // as it was, and Leave Gang later resets only the pairs that include the player.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, hash2, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, hash3);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash3);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, player.RelationshipGroup.Hash);



            // Set after in_gang is true, because the checkbox handlers turn a box back off while
            // in_gang is false.
            wpdraw.Checked = true;
            wpdraw2.Checked = true;













            // Each Start method gives the banner its own color at alpha 220 and picks a text color
            // to match.
            mainMenu.Banner.Color = Color.FromArgb(220, 120, 0, 180);
            mainMenu.BannerText.Color = Color.White;












            // Gives Mission.SpawnNPC a fixed point and a float for this gang; the other Start
            // methods pass their own values.
            Mission.SpawnNPC(new Vector3(85.5581f, -1959.667f, 21.1217f), 3.8419F);
            // The help text names the configured menu key through interpolation and stays up for
            // 13000 ms.
            GTA.UI.Screen.ShowHelpText($"~p~LS_FactionWarfare V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~{GangModConfigFile.menu_key}~w~ To Open Gang Menu\n\n~o~More Versions Like This Mod Available In Discord", 13000);
        }









        /// <summary>
        /// Same sequence as BallasStart for the vagos gang: it sets respect_vagos and gives the
        /// mexican group (hash3) and the player level 0 both ways. The player and each rival, and
        /// the mexican group and each rival, get level 5.
        /// </summary>
        public static void VagosStart()
        {
            Vector3 ballasHQ = new Vector3(98.0021f, -1954.365f, 20.7536f);
            Vector3 familiesHQ = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 vagosHQ = new Vector3(324.8124f, -2017.966f, 21.3121f);
            Vector3 playerpos = new Vector3(19.4547f, -1867.086f, 23.4146f);
            GTA.UI.Notification.PostTicker("You have joined the ~y~vagos gang\n\n~y~You have full control of the gang", true, true);
            GTA.UI.Notification.PostTicker("Your ~r~rival gangs~w~ is ~g~Families~w~ and ~p~Ballas", true, true);

            showMarker = false;

            in_gang = true;
            respect_vagos = true;


            foreach (Blip b in GangBlips)
            {
                if (b != null && b.Exists())
                {
                    b.Delete();
                }
            }
            GangBlips.Clear();





            float ballasRadius = 170f;
            float familiesRadius = 170f;
            float vagosRadius = 140f;



            Blip ballasBlip = GTA.World.CreateBlip(playerpos, ballasRadius);
            ballasBlip.Color = (GTA.BlipColor)50;
            ballasBlip.Alpha = 128;
            ballasBlip.Name = "BALLAS_ZONE";

            Blip familiesBlip = GTA.World.CreateBlip(familiesHQ, familiesRadius);
            familiesBlip.Color = GTA.BlipColor.Green;
            familiesBlip.Alpha = 128;
            familiesBlip.Name = "FAMILIES_ZONE";

            Blip vagosBlip = GTA.World.CreateBlip(vagosHQ, vagosRadius);
            vagosBlip.Color = GTA.BlipColor.Yellow;
            vagosBlip.Alpha = 128;
            vagosBlip.Name = "VAGOS_ZONE";


            allBlips.Add(ballasBlip);
            allBlips.Add(familiesBlip);
            allBlips.Add(vagosBlip);






            GTA.Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] weapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,
                WeaponHash.Knife,
                WeaponHash.Pistol
            };
            foreach (WeaponHash weapon in weapons)
            {
                GTA.Game.Player.Character.Weapons.Give(weapon, 500, true, true);

            }












            //## RELATIONSHIP MOD ##

            int hash = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
            int hash2 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
            int hash3 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
            var player = GTA.Game.Player.Character;








            // The joined gang here is hash3, the mexican group; the level 5 calls below pair the
            // player and hash3 with each of the other two groups.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, hash3, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, hash3);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, hash3);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, hash3);


            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, player.RelationshipGroup.Hash);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, player.RelationshipGroup.Hash);














            wpdraw.Checked = true;
            wpdraw2.Checked = true;

            // Vagos banner, with black text instead of the white used by the other two gangs.
            mainMenu.Banner.Color = Color.FromArgb(220, 230, 190, 0);
            mainMenu.BannerText.Color = Color.Black;









            // NPC spawn for the vagos gang; the call and the help text mirror the end of
            // BallasStart.
            Mission.SpawnNPC(new Vector3(342.2992f, -2064.597f, 20.9364f), 320.9631F);
            GTA.UI.Screen.ShowHelpText($"~y~LS_FactionWarfare V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~{GangModConfigFile.menu_key}~w~ To Open Gang Menu\n\n~o~More Versions Like This Mod Available In Discord", 13000);
        }



        /// <summary>
        /// Same sequence as BallasStart for the families gang: it sets respect_families and gives
        /// the family group (hash) and the player level 0 both ways, with level 5 toward the ballas
        /// and mexican groups.
        /// </summary>
        public static void FamiliesStart()
        {
            Vector3 familiesHQ = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 playerpos = new Vector3(19.4547f, -1867.086f, 23.4146f);
            Vector3 vagosHQ = new Vector3(324.8124f, -2017.966f, 21.3121f);
            GTA.UI.Notification.PostTicker("You have joined the ~g~families gang\n\n~y~You have full control of the gang", true, true);
            GTA.UI.Notification.PostTicker("Your ~r~rival gangs~w~ is ~y~Vagos~w~ and ~p~Ballas", true, true);
            showMarker = false;

            in_gang = true;
            respect_families = true;


            foreach (Blip b in GangBlips)
            {
                if (b != null && b.Exists())
                {
                    b.Delete();
                }
            }
            GangBlips.Clear();




            float ballasRadius = 170f;
            float familiesRadius = 170f;
            float vagosRadius = 140f;



            Blip ballasBlip = GTA.World.CreateBlip(playerpos, ballasRadius);
            ballasBlip.Color = (GTA.BlipColor)50;
            ballasBlip.Alpha = 128;
            ballasBlip.Name = "BALLAS_ZONE";

            Blip familiesBlip = GTA.World.CreateBlip(familiesHQ, familiesRadius);
            familiesBlip.Color = GTA.BlipColor.Green;
            familiesBlip.Alpha = 128;
            familiesBlip.Name = "FAMILIES_ZONE";

            Blip vagosBlip = GTA.World.CreateBlip(vagosHQ, vagosRadius);
            vagosBlip.Color = GTA.BlipColor.Yellow;
            vagosBlip.Alpha = 128;
            vagosBlip.Name = "VAGOS_ZONE";


            allBlips.Add(ballasBlip);
            allBlips.Add(familiesBlip);
            allBlips.Add(vagosBlip);





            GTA.Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] weapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,
                WeaponHash.Knife,
                WeaponHash.Pistol
            };
            foreach (WeaponHash weapon in weapons)
            {
                GTA.Game.Player.Character.Weapons.Give(weapon, 500, true, true);

            }





            //## RELATIONSHIP MOD ##

            int hash = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
            int hash2 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
            int hash3 = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
            var player = GTA.Game.Player.Character;




            // The joined gang here is hash, the family group; the ballas-to-mexican pair is left
            // untouched.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, hash, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, hash);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, hash);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash, hash3);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, hash);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash2);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash2, player.RelationshipGroup.Hash);

            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, hash3);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, hash3, player.RelationshipGroup.Hash);



            wpdraw.Checked = true;
            wpdraw2.Checked = true;

            // Families banner color, with white text.
            mainMenu.Banner.Color = Color.FromArgb(220, 0, 120, 0);
            mainMenu.BannerText.Color = Color.White;









            // NPC spawn for the families gang; the call and the help text mirror the end of
            // BallasStart.
            Mission.SpawnNPC(new Vector3(-214.7225f, -1617.859f, 34.8693f), 356.8335F);
            GTA.UI.Screen.ShowHelpText($"~g~LS_FactionWarfare V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~{GangModConfigFile.menu_key}~w~ To Open Gang Menu\n\n~o~More Versions Like This Mod Available In Discord", 13000);
        }




        /// <summary>
        /// Model converts implicitly from a string, so each name becomes a Model value; each gang
        /// list holds three models.
        /// </summary>
        public static List<Model> famPedModels = new List<Model>
{
"g_m_y_famca_01",
"g_m_y_famdnf_01",
"g_m_y_famfor_01",
};




        public static List<Model> ballasPedModels = new List<Model>
{
    "g_m_y_ballaeast_01",
    "g_m_y_ballaorig_01",
    "g_m_y_ballasout_01",
};

        public static List<Model> vagosPedModels = new List<Model>
{
   "g_m_y_mexgoon_01",
   "g_m_y_mexgoon_02",
   "g_m_y_mexgoon_03",
};





        /// <summary>
        /// Handles two keys on their own: the configured menu key toggles the gang menu once in a
        /// gang, and E at the entry point starts the character choice.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The return below also ends the handler before the E check, which matters only if
            // menu_key is set to E.
            if (e.KeyCode == GangModConfigFile.menu_key)
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You must join a gang to open the menu", true, true);
                    return;
                }
                mainMenu.Visible = !mainMenu.Visible;
            }



            if (e.KeyCode == System.Windows.Forms.Keys.E)
            {
                // Acts only while out of a gang and with the character menu hidden, within the
                // same 1 unit of the entry point that OnTick uses for the prompt.
                if (!CharacterChoice.mainMenu.Visible && in_gang == false)
                {
                    Vector3 markerPos = new Vector3(0.4408f, -1824.528f, 29.5366f);
                    float dist = GTA.Game.Player.Character.Position.DistanceTo(markerPos);
                    if (dist < 1f)
                    {
                        // Wait pauses this script for 2000 ms, so the screen stays fully dark
                        // before fading back in.
                        GTA.UI.Screen.FadeOut(2000);
                        GTA.Script.Wait(2000);
                        GTA.UI.Screen.FadeIn(2000);

                        // Freezes the player in place, makes them invincible and hides the radar
                        // for the character-choice view; this handler does not undo any of these.
                        GTA.Game.Player.Character.IsPositionFrozen = true;
                        GTA.Game.Player.Character.IsInvincible = true;
                        Function.Call(Hash.DISPLAY_RADAR, false);

                        CharacterChoice.EnableMenu = true;
                        // Places the camera at CharacterChoice.camPos and camRot with a 65 field
                        // of view, aims it at spawnPos, and then starts rendering so the view
                        // switches to it.
                        CharacterChoice.menuCam = Camera.Create(ScriptedCameraNameHash.DefaultScriptedCamera, CharacterChoice.camPos, CharacterChoice.camRot, 65f, false, EulerRotationOrder.YXZ);
                        CharacterChoice.menuCam.PointAt(CharacterChoice.spawnPos);
                        CharacterChoice.menuCam.IsActive = true;
                        ScriptCameraDirector.StartRendering();
                    }
                }
            }

        }
    }
}
