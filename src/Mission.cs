/*
 * Runs a single gang mission, "THE REVENGE", from a LemonUI menu that opens near a mission-giver
 * ped. Activating the menu item plays a blocking radio cutscene built from Script.Wait calls, then
 * spawns a police group around a target ped (m1) and a car of four armed homies. OnTick watches
 * for m1's death; it then clears blips, returns the homies to an ambient gang relationship group,
 * and saves completion to the config file. Each tick it also releases dead spawned peds, sends one
 * nearby cop into combat, and shows help text near the mission giver. All mission state lives in
 * static fields, so one set of spawned peds is shared by every method.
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
using System.Media;
using System.Windows.Forms;
using Screen = GTA.UI.Screen;

namespace GangModV1
{
    public class Mission : Script
    {
        /// <summary>
        /// The mission target; OnTick treats its death as mission completion, and it stays null
        /// until spawnTRG runs.
        /// </summary>
        public static Ped m1;
        /// <summary>
        /// Peds added by spawnTRG; OnTick releases dead ones and makes the first one within 5 units
        /// fight the player.
        /// </summary>
        public static List<Ped> cops = new List<Ped>();
        /// <summary>
        /// Filled by spawnHomies; OnTick moves them out of the player's relationship group once the
        /// target dies.
        /// </summary>
        public static List<Ped> homies = new List<Ped>();
        public static List<Ped> managers = new List<Ped>();
        public static List<Vehicle> vhs = new List<Vehicle>();
        /// <summary>
        /// Stays null until SpawnNPC runs, and both the help text and the E key check it, so the
        /// menu can't open before then.
        /// </summary>
        public static Ped npc = null;

        /// <summary>
        /// Set at the end of conv and cleared on completion, so the mission can't be started again
        /// while it is running.
        /// </summary>
        public static bool already = false;
        public static NativeMenu menu = new NativeMenu("Missions", "Comeplete Gang Missions");
        public static NativeItem revenge;

        /// <summary>
        /// Guards the completion block in OnTick so it runs once after m1 dies, even though m1
        /// stays non-null and dead on later ticks.
        /// </summary>
        private bool Wiped;

        SoundPlayer radio = new SoundPlayer("scripts/sounds/radio.wav");

        /// <summary>
        /// The pool must be processed every tick (OnTick does this) for the menu to draw and fire
        /// Activated.
        /// </summary>
        private ObjectPool pool = new ObjectPool();

        public Mission()
        {
            pool.Add(menu);
            revenge = new NativeItem("THE ~r~REVENGE", "First mission will be a revenge for your gang from the ~b~LSPD");
            menu.Add(revenge);
            // Restores the completed label from the saved config when the script loads.
            if (GangModConfigFile.completed)
            {
                revenge.Title = "THE ~r~REVENGE ~w~[~g~COMPLETED~w~]";
               
            }

            revenge.Activated += (sender, e) =>
            {
                // The saved completion flag is checked before the running flag, so a finished
                // mission always shows the notice instead of silently doing nothing.
                if(GangModConfigFile.completed)
                {
                    Notification.PostTicker("~r~You already finished this missions\n\nYou can do it again by configing the ini file", true, true);
                    return;
                }
                if (already) return;
                conv();
               
            };

            KeyDown += OnKeyDown;
            Tick += OnTick;
        }

        private void spawnHomies()
        {

            // Spawns a Kuruma of four homies whose model comes from the first respect flag that is
            // set, checked in the order ballas, vagos, families.
            Vector3 hpos = new Vector3(506.291f, -1063.837f, 28.0739f);

            var v1 = World.CreateVehicle(VehicleHash.Kuruma, hpos, 2.308f);
            string selgang = "none";
            if(Main.respect_ballas)
            {
                selgang = "G_M_Y_BallaOrig_01";
            }
            else if (Main.respect_vagos)
            {
                selgang = "g_m_y_mexgoon_01";
            }
            else if (Main.respect_families)
            {
                selgang = "G_M_Y_FamCA_01";
            }
            Model modelped = new Model(selgang);
            // Loads the model before the seats are filled, waiting up to 1000 ms.
            modelped.Request(1000);
            Ped hd1 = v1.CreatePedOnSeat(VehicleSeat.Driver, modelped);
            Ped hd2 = v1.CreatePedOnSeat(VehicleSeat.Passenger, modelped);
            Ped hd3 = v1.CreatePedOnSeat(VehicleSeat.LeftRear, modelped);
            Ped hd4 = v1.CreatePedOnSeat(VehicleSeat.RightRear, modelped);

            // Only the driver gets a blip, and its colour follows the same flag order as the model
            // choice.
            Blip b = hd1.AddBlip();
            b.Sprite = BlipSprite.Standard;
            if(Main.respect_ballas)
            {
                b.Color = (BlipColor)50;
            }
            else if (Main.respect_vagos)
            {
                b.Color = BlipColor.Yellow;
            }
            else if (Main.respect_families)
            {
                b.Color = BlipColor.Green;
            }
            b.Name = "Homie";


            homies.Add(hd1);
            homies.Add(hd2);
            homies.Add(hd3);
            homies.Add(hd4);
            // Walks the whole homies list, so any peds already in it also get another SMG.
            foreach (var ped in homies)
            {
                ped.Weapons.Give(WeaponHash.AssaultSMG, 500, false, true);
            }

            // The homies join the player's group for the mission; OnTick moves them to an ambient
            // gang group after the target dies.
            hd1.RelationshipGroup = Game.Player.Character.RelationshipGroup;
            hd2.RelationshipGroup = Game.Player.Character.RelationshipGroup;
            hd3.RelationshipGroup = Game.Player.Character.RelationshipGroup;
            hd4.RelationshipGroup = Game.Player.Character.RelationshipGroup;

        }

        void conv()
        {
            // Blocks the script for about 20.5 s in all: 3000 + 8000 + 500 + 8000 + 1000 ms of
            // waits, with fades and subtitles in between.
            Screen.FadeOut(2000);
            string dct = "random@arrests";
            string anim = "generic_radio_chatter";

            // Stays null if no respect flag is set; concatenating null gives an empty string, so
            // the subtitle just has no colour code.
            string col = null;
            menu.Visible = false;
            if (Main.respect_ballas)
            {
                col = "~p~";
            }
            else if (Main.respect_vagos)
            {
                col = "~y~";
            }
            else if (Main.respect_families)
            {
                col = "~g~";
            }
            Script.Wait(3000);
            Screen.FadeIn(2000);
            Screen.ShowSubtitle(col + "Homie:~w~ Boss WE GOT THE LOCATION OF THE OFFICER!",8000);
            Script.Wait(8000);

            radio.Play();

            // A duration of -1 with UpperBodyOnly loops the radio gesture while the player can
            // still move.
            Game.Player.Character.Task.PlayAnimation(dct, anim, 8.0f, -1, AnimationFlags.UpperBodyOnly);

            Script.Wait(500);


            Screen.ShowSubtitle("~b~You:~w~ WHERE DID YOU FOUND HIM?", 8000);
            Script.Wait(8000);

            Screen.ShowSubtitle(col + "Homie:~w~ I WILL SEND YOU A LOCATION PLEASE HURRY UP!", 8000);
            Script.Wait(1000);
            // Spawning happens only after the last subtitle, and already is set after both spawns
            // finish.
            spawnTRG();
            spawnHomies();
            already = true;
        }

        void OnTick(object sender, EventArgs e)
        {
            // Draws the menu and handles its input; without this the menu never appears.
            pool.Process();

            if (m1 != null)
            {

                if (!Wiped)
                {
                    // Removes m1's blip and releases the ped. Each homy loses its blip, moves to
                    // the ambient group named after the first set respect flag, and is released.
                    if (m1.IsDead)
                    {
                        m1.AttachedBlip.Delete();
                        m1.MarkAsNoLongerNeeded();
                        Notification.PostTicker("~g~Target Wiped", true, true);
                        for (int i = 0; i < homies.Count; i++)
                        {
                            var result = homies[i];
                            if (result.AttachedBlip != null && result.AttachedBlip.Exists())
                            {
                                result.AttachedBlip.Delete();
                            }
                            if (Main.respect_ballas)
                            {
                                // The group handle is the hash of the game's ambient gang group
                                // name, cast to int.
                                int balers = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_BALLAS");
                                result.RelationshipGroup = balers;
                            }
                            else if (Main.respect_vagos)
                            {
                                int vagos = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");
                                result.RelationshipGroup = vagos;
                            }
                            else if (Main.respect_families)
                            {
                                int fams = (int)GTA.StringHash.AtStringHash("AMBIENT_GANG_FAMILY");
                                result.RelationshipGroup = fams;
                            }
                            result.MarkAsNoLongerNeeded();
                        }
                        Notification.PostTicker("~g~Mission Completed", true, true);
                        revenge.Title = "THE ~r~REVENGE ~w~[~g~COMPLETED~w~]";
                        // The in-memory flag and the ini value under "Missions Config"/"THE
                        // REVENGE" are both set, so the mission stays completed after a reload.
                        GangModConfigFile.completed = true;
                        GangModConfigFile.config.SetValue("Missions Config", "THE REVENGE", true);
                        GangModConfigFile.config.Save();
                        Wiped = true;
                        // Cleared so the running guard is free again; the completed flag now
                        // blocks a restart instead.
                        already = false;

                    }
                }
            }

            // Dead peds are marked no longer needed so the game can clean them up; this repeats on
            // every tick while they stay in the lists.
            if (cops.Count > 0)
            {
                for (int i = 0; i < cops.Count; i++)
                {
                    var k1 = cops[i];
                    if(k1.IsDead)
                    {
                        k1.MarkAsNoLongerNeeded();
                    }
                }
            }

            if (homies.Count > 0)
            {
                for (int i = 0; i < homies.Count; i++)
                {
                    var k1 = homies[i];
                    if (k1.IsDead)
                    {
                        if (k1.AttachedBlip != null && k1.AttachedBlip.Exists())
                        {
                            k1.AttachedBlip.Delete();
                        }
                        k1.MarkAsNoLongerNeeded();
                    }
                }
            }

            if (managers.Count > 0)
            {
                for (int i = 0; i < managers.Count; i++)
                {
                    var k1 = managers[i];
                    if (k1.IsDead)
                    {
                        k1.MarkAsNoLongerNeeded();
                    }
                }
            }

            // Only the first cop within 5 units gets a combat task, because the loop breaks; the
            // task is given again on each tick while the player stays close.
            if (cops.Count > 0)
            {
                foreach (var ped in cops)
                {
                    if (GTA.Game.Player.Character.Position.DistanceTo(ped.Position) < 5.0f)
                    {
                        ped.Task.Combat(GTA.Game.Player.Character);
                        break;
                    }
                }
            }

            if (npc != null)
            {
                if(Main.in_gang)
                {
                    // Uses the same 3-unit radius as OnKeyDown, so the help text shows exactly
                    // where E opens the menu.
                    if (GTA.Game.Player.Character.Position.DistanceTo(npc.Position) < 3.0f)
                    {
                        Screen.ShowHelpText("Press ~INPUT_CONTEXT~ To Open Missions List", -1);


                    }
                }
                
            }
        }

        /// <summary>
        /// Creates the mission-giver ped, makes it invincible and immune to ragdoll, freezes it
        /// smoking in place, and marks it with a white "Missions" blip.
        /// </summary>
        public static void SpawnNPC(Vector3 pos, float heading)
        {
            Model modelped = new Model("ig_g");
            modelped.Request(500);
            var ped = World.CreatePed(modelped, pos, heading);
            ped.IsInvincible = true;
            ped.CanRagdoll = false;
            ped.CanBeTargetted = false;
            ped.BlockPermanentEvents = true;
            Function.Call(Hash.SET_PED_CAN_RAGDOLL_FROM_PLAYER_IMPACT, ped.Handle, false);
            npc = ped;
            Function.Call(Hash.SET_ENTITY_INVINCIBLE, npc.Handle, true);
            Function.Call(Hash.SET_PED_CAN_RAGDOLL, npc.Handle, false);
            Function.Call(Hash.SET_PED_CAN_RAGDOLL_FROM_PLAYER_IMPACT, npc.Handle, false);
            Function.Call(Hash.SET_ENTITY_PROOFS, npc.Handle, true, true, true, true, true, true, true, true);
            Function.Call(Hash.FREEZE_ENTITY_POSITION, npc.Handle, false);
            // Lowered 2 units while unfrozen and given 300 ms before the freeze, so the ped is
            // held wherever it settles.
            npc.Position = npc.Position - new Vector3(0, 0, 2);
            Script.Wait(300);
            Function.Call(Hash.FREEZE_ENTITY_POSITION, npc.Handle, true);
            Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, npc.Handle, "WORLD_HUMAN_SMOKING",0,true);

            Blip b = npc.AddBlip();
            b.Sprite = (BlipSprite)428;
            b.Color = BlipColor.White;
            b.Name = "Missions";
        }

        /// <summary>
        /// Builds the target scene: two Riot trucks, a fire truck, m1 with three managers around
        /// it, and six cops. The whole scene is stored in the static lists that OnTick watches.
        /// </summary>
        public static void spawnTRG()
        {
            Vector3 wrd1 = new Vector3(492.4827f, -1011.37f, 27.3061f);
            Vector3 wrd5 = new Vector3(492.8287f, -1030.262f, 27.56394f);
            Vector3 wrd7 = new Vector3(472.0188f, -1025.593f, 27.52539f);

            var v1 = World.CreateVehicle(VehicleHash.Riot, wrd1, 178.7763f);
            var v2 = World.CreateVehicle(VehicleHash.Riot, wrd5, 359.0451f);
            var v3 = World.CreateVehicle(VehicleHash.FireTruck, wrd7, 309.4528f);

            Ped wd1 = v1.CreatePedOnSeat(VehicleSeat.Driver, PedHash.Swat01SMY);
            Ped wd2 = v2.CreatePedOnSeat(VehicleSeat.Passenger, PedHash.Swat01SMY);

            Vector3 wd3 = new Vector3(467.5888f, -1023.46f, 28.2372f);
            Vector3 wd4 = new Vector3(468.4691f, -1021.661f, 28.20571f);

            Vector3 wd5 = new Vector3(469.9972f, -1023.188f, 28.1907f);
            Vector3 wd6 = new Vector3(468.4304f, -1024.813f, 28.23665f);


            // m1 is the only ped whose death OnTick checks; the other peds only need cleanup.
            m1 = World.CreatePed(PedHash.Cop01SMY, wd3, 271.131f);
            Ped m2 = World.CreatePed(PedHash.Cop01SMY, wd4, 179.5205f);
            Ped m3 = World.CreatePed(PedHash.Sheriff01SMY, wd5, 97.3288f);
            Ped m4 = World.CreatePed(PedHash.Sheriff01SMY, wd6, 4.699347f);

            Vector3 wd7 = new Vector3(475.6266f, -1017.516f, 28.00815f);
            Vector3 wd8 = new Vector3(484.6924f, -1025.511f, 28.04039f);

            Ped p1 = World.CreatePed(PedHash.Sheriff01SMY, wd7, 181.5671f);
            Ped p2 = World.CreatePed(PedHash.Sheriff01SMY, wd8, 8.792657f);


            Vector3 pv1 = new Vector3(488.2389f, -1024.161f, 28.0911f);
            Vector3 pv2 = new Vector3(486.6291f, -1023.517f, 28.01088f);

            Ped pp1 = World.CreatePed(new Model(1762753038), pv1, 40.85476f);
            Ped pp2 = World.CreatePed(PedHash.Sheriff01SMY, pv2, 222.6442f);


            managers.Add(m2);
            managers.Add(m3);
            managers.Add(m4);

            cops.Add(pp1);
            cops.Add(pp2);
            cops.Add(p1);
            cops.Add(p2);
            cops.Add(wd1);
            cops.Add(wd2);

            vhs.Add(v1);
            vhs.Add(v2);
            vhs.Add(v3);

            foreach (var veh in vhs)
            {
                veh.IsSirenActive = true;
                Function.Call((Hash)0xD8050E0EB60CF274, veh, true);
                veh.IsEngineRunning = true;
            }

            // The managers are turned to face m1 and armed with rifles; the LookAt calls inside
            // the loop target all three each time through.
            foreach (var ped in managers)
            {
                m2.Task.LookAt(m1, -1);
                m3.Task.LookAt(m1, -1);
                m4.Task.LookAt(m1, -1);
                ped.Weapons.Give(WeaponHash.AssaultRifle, 500, false, true);
            }

            foreach (var ped in cops)
            {
                // SWAT peds also get out of their vehicle, while every ped in cops gets a rifle.
                if (ped.PedType == PedType.Swat)
                {
                    ped.Weapons.Give(WeaponHash.AssaultRifle, 500, false, true);
                    ped.Task.LeaveVehicle();
                }
                ped.Weapons.Give(WeaponHash.AssaultRifle, 500, false, true);
            }

            // The red "Target" blip on m1 is the one the completion block deletes.
            Blip b = m1.AddBlip();
            b.Sprite = BlipSprite.Standard;
            b.Color = BlipColor.Red;
            b.Scale = 0.8f;
            b.Name = "Target";

            p1.Task.PlayAnimation("random@kidnap_girl", "ig_1_girl_on_phone_loop", 8.0f, -8.0f, -1, AnimationFlags.Loop, 0f);


            m1.Task.PlayAnimation("missheistdockssetup1ig_5@base", "workers_talking_base_dockworker1", 8.0f, -8.0f, -1, AnimationFlags.Loop, 0f);

            pp1.Task.PlayAnimation("missheistdockssetup1ig_5@base", "workers_talking_base_dockworker2", 8.0f, -8.0f, -1, AnimationFlags.Loop, 0f);
            pp1.Weapons.Select(WeaponHash.AssaultRifle);

            
            // The 1500 ms wait blocks the script before the last cop starts its smoking scenario.
            Script.Wait(1500);
            Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, p2.Handle, "WORLD_HUMAN_SMOKING", 0, true);
        }

        /// <summary>
        /// E opens the menu only near the mission giver and only in a gang, like the help text.
        /// </summary>
        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.E)
            {
                if (npc != null && Main.in_gang)
                {
                    if (GTA.Game.Player.Character.Position.DistanceTo(npc.Position) < 3.0f)
                    {
                        // Only makes the menu visible; pool.Process in OnTick does the drawing and
                        // input.
                        menu.Visible = true;
                    }
                }
            }
        }
    }
}
