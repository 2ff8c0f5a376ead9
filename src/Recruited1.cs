/*
 * Lets the player recruit gang peds by aiming at them, command the recruits from the Rcs menu and
 * dismiss them again. Every action reads and edits the shared Main.recruited list and is gated by
 * Main.in_gang and the three respect flags. The constructor builds Rcs and wires its item
 * handlers, then hooks OnTick. OnTick processes the menu pool, keeps Rcs and Main.mainMenu from
 * showing together, drops dead or vanished recruits, and runs one aim-to-recruit block per enabled
 * gang. Movement goes through the Follow Me checkbox: recruiting, the vehicle commands and the
 * user all change its Checked state, and its handler assigns or clears the follow task.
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
using System.Linq;
using UI = GTA.UI;

namespace GangModV1
{
    public class Recruited1 : Script
    {
        /// <summary>
        /// Public and static, so code outside this class can show or hide it; its Back item hands
        /// control to Main.mainMenu.
        /// </summary>
        public static NativeMenu Rcs = new NativeMenu("Control Homies", "Manage & Control Homies");

        /// <summary>
        /// Its Checked value is the only record of whether recruits should be following; handlers
        /// in this class set it in code to start or stop following.
        /// </summary>
        public static NativeCheckboxItem followcheck;
        private NativeItem dismiss;
        /// <summary>
        /// Its two options are compared by exact text in the Activated handler, so renaming either
        /// option leaves that command doing nothing.
        /// </summary>
        public static NativeListItem<string> List;

        /// <summary>
        /// Holds only Rcs; pool.Process must run every tick, which OnTick does, for the menu to
        /// draw and take input.
        /// </summary>
        ObjectPool pool = new ObjectPool();

        /// <summary>
        /// Items are added in menu order and the handlers are attached after them; OnTick is hooked
        /// last, so the menu is fully built before the first tick.
        /// </summary>
        public Recruited1()
        {
            pool.Add(Rcs);
            followcheck = new NativeCheckboxItem("Follow Me", "Let your gang follow you anywhere");
            List = new NativeListItem<string>("Vehicle Commands", "Vehicle commands, control you're gang", "Enter Vehicle", "Leave Vehicle");
            var back = new NativeItem("~r~Back", "Back to main menu");
            dismiss = new NativeItem("~r~Dismiss Recruits", "Dismiss All Recruits"); 
           

            Rcs.Add(followcheck);
            Rcs.Add(List);
            Rcs.Add(dismiss);
            Rcs.Add(back);

            // Releases every recruit: each leaves the player's group, loses persistence, tasks and
            // blip, wanders off, is handed back to the game and is removed from Main.recruited.
            dismiss.Activated += (sender, e) =>
            {
                if (Main.recruited.Count < 0) return;

                foreach (var ped in Main.recruited.ToList()) // Copy the list before modifying it
                {
                    ped.LeaveGroup();
                    ped.IsPersistent = false;
                    // Tasks are cleared before Wander is given, so wandering is the ped's only
                    // task; with IsPersistent false and MarkAsNoLongerNeeded called, the game may
                    // clean the ped up later.
                    ped.Task.ClearAllImmediately();

                    ped.AttachedBlip?.Delete();
                    ped.Task.Wander();
                    ped.MarkAsNoLongerNeeded();

                    // The three gang checks run in order and each overwrites the last, so the ped
                    // ends in the group of the last enabled gang. For example, with
                    // respect_families and respect_vagos both set, it ends in
                    // AMBIENT_GANG_MEXICAN. With none set, or outside a gang, the ped keeps the
                    // group it had, which for a recruit added by OnTick is the player's.
                    if (Main.respect_ballas && Main.in_gang)
                    {
                        // AtStringHash gives the joaat hash of the group name, which the
                        // RelationshipGroup takes as it is.
                        int ballasHash = (int)StringHash.AtStringHash("AMBIENT_GANG_BALLAS");

                        ped.RelationshipGroup = new RelationshipGroup(ballasHash); // Set to enemy again
                    }

                    if (Main.respect_families && Main.in_gang)
                    {
                        int familiesHash = (int)StringHash.AtStringHash("AMBIENT_GANG_FAMILY");

                        ped.RelationshipGroup = new RelationshipGroup(familiesHash);
                    }

                    if (Main.respect_vagos && Main.in_gang)
                    {
                        int vagosHash = (int)StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");

                        ped.RelationshipGroup = new RelationshipGroup(vagosHash);
                    }

                    Main.recruited.Remove(ped); // Safe removal
                    // Posted inside the loop, so one ticker appears per dismissed ped and none
                    // when the list is empty.
                    UI.Notification.PostTicker("~r~Homies Dismissed", true, true);
                }
            };
            // Swaps to the main menu; with Rcs hidden, OnTick stops forcing Main.mainMenu closed.
            back.Activated += (sender, e) =>
            {
                Rcs.Visible = false;
                Main.mainMenu.Visible = true;
            };
            // Runs whenever Follow Me changes, whether the user toggles it or code sets Checked.
            // Both guards put the box back to unticked, so it never shows following when there is
            // no gang or nobody to follow.
            followcheck.CheckboxChanged += (sender, e) =>
            {
                // Read before the guards, so it holds the value the box was just changed to.
                var isFollowing = followcheck.Checked;
                if (!Main.in_gang)
                {
                    Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    followcheck.Checked = false;
                    return;
                }
                if (Main.in_gang && Main.recruited.Count == 0)
                {
                    UI.Notification.PostTicker("~r~You don't have any gang members recruited", true, true);
                    followcheck.Checked = false;
                    return;
                }
                // Ticking clears each recruit's tasks and gives it a persistent follow task. The
                // task targets an offset of -2 on the player's Y axis, which is behind the player,
                // and runs at speed 2 with no timeout and a follow distance of 2.
                if (isFollowing)
                {
                    foreach (var r in Main.recruited)
                    {
                        r.Task.ClearAll();
                        r.Task.FollowToOffsetFromEntity(Game.Player.Character, new Vector3(0.0f, -2.0f, 0.0f), 2.0f, -1, 2.0f, true);
                    }

                }
                else
                {
                    // Unticking only clears tasks; recruits stay where they stand with no task
                    // from this code.
                    foreach (var r in Main.recruited)
                    {
                        r.Task.ClearAll();
                    }
                }
            };
            // Both commands need a last vehicle and at least one recruit. LastVehicle is the
            // vehicle the player most recently used, so the player need not be in it now.
            List.Activated += (sender, e) =>
            {
                var selectedOption = List.SelectedItem;
                var playerVehicle = Game.Player.Character.LastVehicle;


                if (playerVehicle == null)
                {
                    UI.Notification.PostTicker("~r~You don't have vehicle", true, true);
                    return;
                }
                if (Main.recruited.Count == 0)
                {
                    UI.Notification.PostTicker("~r~You don't have any gang members recruited", true, true);
                    return;
                }
                if (selectedOption == "Enter Vehicle")
                {
                    // The driver seat is not checked. Only the front passenger and the two rear
                    // seats decide "full".
                    var passengerSeat1 = playerVehicle.IsSeatFree(VehicleSeat.Passenger);
                    var passengerSeat2 = playerVehicle.IsSeatFree(VehicleSeat.LeftRear);
                    var passengerSeat3 = playerVehicle.IsSeatFree(VehicleSeat.RightRear);

                    bool vehicleFull = !passengerSeat1 && !passengerSeat2 && !passengerSeat3;

                    if (vehicleFull == true)
                    {
                        UI.Notification.PostTicker("~r~Vehicle is full", true, true);
                        return;
                    }
                    // Unticking Follow Me runs its handler, which clears every recruit's tasks, so
                    // no follow task stays active alongside the enter task.
                    followcheck.Checked = false;
                    // If the vehicle no longer exists or can't be driven, nothing more happens and
                    // no ticker is shown, although Follow Me has already been unticked.
                    if (playerVehicle != null && playerVehicle.Exists() && playerVehicle.IsDriveable)
                    {
                        // Indices 0 to PassengerCapacity-1 are passenger seats in the native
                        // numbering, where the driver is -1, so the driver seat is never handed
                        // out. For example, capacity 3 with seats 0 and 2 free gives
                        // availableSeats [0, 2].
                        List<int> availableSeats = new List<int>();

                        int maxSeat = playerVehicle.PassengerCapacity;
                        for (int i = 0; i < maxSeat; i++)
                        {
                            if (Function.Call<bool>(Hash.IS_VEHICLE_SEAT_FREE, playerVehicle.Handle, i))
                            {
                                availableSeats.Add(i);
                            }
                        }
                        // Recruits are walked from last to first, and each eligible one takes the
                        // lowest free index. Continuing the example with recruits [A, B, C]: C
                        // gets seat 0, B gets seat 2, then A finds the list empty, so the ticker
                        // shows and the loop stops. Recruits already in a vehicle, gone or dead
                        // take no seat.
                        for (int i = Main.recruited.Count - 1; i >= 0; i--)
                        {
                            var ped = Main.recruited[i];
                            if (!ped.IsInVehicle() && ped.Exists() && ped.IsAlive)
                            {
                                // Stop when no seats are left
                                if (availableSeats.Count == 0)
                                {
                                    UI.Notification.PostTicker("~r~No Seats Left", true, true);
                                    break;
                                }

                                int seatIndex = availableSeats[0]; // Take the first available seat
                                availableSeats.RemoveAt(0); // Remove it from the available list

                                // Make the ped enter the vehicle
                                ped.Task.ClearAllImmediately();
                                // Clearing tasks immediately first lets this native enter task
                                // start at once, aimed at the seat index just taken, with a -1
                                // timeout and speed 4.0.
                                Function.Call(Hash.TASK_ENTER_VEHICLE, ped.Handle, playerVehicle.Handle, -1, seatIndex, 4.0f, 1, 0);
                            }
                        }
                    }
                }
                // Each recruit is sent out of whatever vehicle it is in. Follow Me is set to true
                // inside the loop; only the first set can change its state, and a change runs the
                // follow handler.
                if (selectedOption == "Leave Vehicle")
                {
                    for (int i = Main.recruited.Count - 1; i >= 0; i--)
                    {
                        var ped = Main.recruited[i];
                        ped.Task.ClearAll();
                        ped.Task.LeaveVehicle();
                        followcheck.Checked = true;
                    }
                }
            };



            Tick += OnTick;
        }

        /// <summary>
        /// Order matters: the menu pool and dead-recruit cleanup come first, because each gang
        /// block below can return early and skip the rest of the tick.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            pool.Process();

            // Keeps at most one of the two menus open, with Rcs taking priority: whenever it is
            // visible, the main menu is hidden.
            if (Rcs.Visible == true)
            {
                Main.mainMenu.Visible = false;
            }
            else if (Main.mainMenu.Visible == true)
            {
                Rcs.Visible = false;
            }
            if (Main.recruited.Count > 0)
            {
                // Loop through recruited peds and remove them if they are dead
                for (int i = Main.recruited.Count - 1; i >= 0; i--)
                {
                    // Walking from the end means RemoveAt(i) shifts only entries already checked.
                    // A recruit that has despawned or died loses its blip, is handed back to the
                    // game and is removed, with one ticker per removal.
                    Ped recruit = Main.recruited[i];

                    if (recruit == null || !recruit.Exists() || recruit.IsDead)
                    {
                        if (recruit != null && recruit.AttachedBlip != null)
                        {
                            recruit.AttachedBlip.Delete();
                        }
                        recruit.MarkAsNoLongerNeeded();

                        Main.recruited.RemoveAt(i);
                        UI.Notification.PostTicker("~r~A homie has died", true, true);
                    }
                }
            }

            // Acts on whatever the player is aiming at; the cast to Ped gives null for vehicles,
            // props or no target, and the checks below skip those.
            if (Main.respect_ballas && Main.in_gang)
            {
                Ped targetped = Game.Player.TargetedEntity as Ped;
                int ballasHash = (int)StringHash.AtStringHash("AMBIENT_GANG_BALLAS");

                if (targetped != null && targetped.Exists() && targetped.IsAlive && targetped != Game.Player.Character)
                {
                    // This return leaves OnTick entirely, so while either ped is in a vehicle the
                    // Families and Vagos blocks are skipped for that tick too.
                    if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                    {
                        return;
                    }

                    // Dismiss recruited NPC
                    if (Main.recruited.Contains(targetped))
                    {

                        // Any recruit, whatever gang it came from, is offered for dismissal here,
                        // since only membership in Main.recruited is checked. The help text lasts
                        // one frame, so it shows only while the aim holds.
                        UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To ~r~Dismiss~w~ This ~p~Homie");
                        // True only on the frame the key goes down, so one press acts once rather
                        // than on every held frame.
                        if (Game.IsControlJustPressed(GTA.Control.Context))
                        {
                            targetped.LeaveGroup();
                            targetped.IsPersistent = false;
                            targetped.Task.ClearAllImmediately();

                            targetped.AttachedBlip?.Delete();
                            targetped.Task.Wander();
                            targetped.MarkAsNoLongerNeeded();
                            // Whatever gang the ped came from, dismissal through this block puts
                            // it in the Ballas group.
                            targetped.RelationshipGroup = new RelationshipGroup(ballasHash); // Set to enemy again

                            Main.recruited.Remove(targetped);
                            UI.Notification.PostTicker("~r~Homie Dismissed", true, true);
                        }
                    }
                    // Recruit enemy NPC
                    else if (targetped.RelationshipGroup.Hash == ballasHash || Main.ballasPedModels.Contains(targetped.Model))
                    {
                        if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                        {
                            return;
                        }

                        // The prompt appears only below five recruits. For example, with four
                        // recruits a press adds the fifth, and from the next tick this block
                        // prompts for no further targets.
                        if (Main.recruited.Count < 5)
                        {
                            UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To Recruit This ~p~Homie");
                            if (Game.IsControlJustPressed(GTA.Control.Context))
                            {
                                // Checked again at press time, along with the life and player
                                // checks, before anything is changed.
                                if (Main.recruited.Count >= 5)
                                {
                                    return;
                                }
                                
                                if (targetped == Game.Player.Character || !targetped.IsAlive)
                                {
                                    return;
                                }

                                // The outer test also accepts peds matched only by model in
                                // Main.ballasPedModels. Those get the prompt, but the press does
                                // nothing unless the ped's relationship group is also Ballas.
                                if (targetped.RelationshipGroup.Hash != ballasHash)
                                { 
                                    return; 
                                }

                                UI.Notification.PostTicker("~p~Homie has been recruited", true, true);

                                // Added to the list first, so from the next tick this ped takes
                                // the dismiss branch instead of the recruit branch.
                                Main.recruited.Add(targetped);
                                
                                // This is the blip that OnTick's cleanup and both dismiss paths
                                // delete through AttachedBlip.
                                Blip blip = targetped.AddBlip();
                                blip.Sprite = BlipSprite.Friend;
                                blip.Color = (BlipColor)50;
                                blip.Name = "Gang Member";

                                // Combat ability, movement, range and attributes are set through
                                // raw natives, with their numeric arguments passed as they stand.
                                Function.Call(Hash.SET_PED_COMBAT_ABILITY, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_MOVEMENT, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 5, true);
                                Function.Call(Hash.SET_PED_COMBAT_RANGE, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 13, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 21, true);

                                targetped.Task.ClearAllImmediately();
                                // Persistence keeps the recruit from being despawned; every
                                // dismiss path turns it off again.
                                targetped.IsPersistent = true;
                                targetped.NeverLeavesGroup = true;
                                // Joining the player's relationship group is what the dismiss
                                // paths undo when they assign a gang group.
                                targetped.RelationshipGroup = Game.Player.Character.RelationshipGroup;
                                targetped.KeepTaskWhenMarkedAsNoLongerNeeded = true;
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 32, false);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 184, true);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 116, false);
                                targetped.BlockPermanentEvents = false;
                                targetped.Weapons.Select(WeaponHash.Pistol);
                                // Ticking Follow Me makes the new recruit, and all others, start
                                // following right away; it is unticked first, so that a box that is
                                // already ticked still raises CheckboxChanged.
                                followcheck.Checked = false;
                                followcheck.Checked = true;
                            }
                        }
                    }
                }
            }
            // Follows the same flow as the Ballas block, keyed to AMBIENT_GANG_FAMILY and
            // Main.famPedModels, with green prompt and blip colours; it is reached only if the
            // Ballas block did not return this tick.
            if (Main.respect_families && Main.in_gang)
            {
                Ped targetped = Game.Player.TargetedEntity as Ped;
                int familiesHash = (int)StringHash.AtStringHash("AMBIENT_GANG_FAMILY");

                if (targetped != null && targetped.Exists() && targetped.IsAlive && targetped != Game.Player.Character)
                {
                    if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                    {
                        return;
                    }

                    // Dismiss recruited NPC
                    if (Main.recruited.Contains(targetped))
                    {

                        UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To ~r~Dismiss~w~ This ~g~Homie");
                        if (Game.IsControlJustPressed(GTA.Control.Context))
                        {
                            targetped.LeaveGroup();
                            targetped.IsPersistent = false;
                            targetped.Task.ClearAllImmediately();

                            targetped.AttachedBlip?.Delete();
                            targetped.Task.Wander();
                            targetped.MarkAsNoLongerNeeded();
                            // Dismissal through this block puts any recruit in the Families group,
                            // whatever its origin.
                            targetped.RelationshipGroup = new RelationshipGroup(familiesHash); // Set to enemy again

                            Main.recruited.Remove(targetped);
                            UI.Notification.PostTicker("~r~Homie Dismissed", true, true);
                        }
                    }
                    // Recruit enemy NPC
                    else if (targetped.RelationshipGroup.Hash == familiesHash || Main.famPedModels.Contains(targetped.Model))
                    {
                        if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                        {
                            return;
                        }

                        if (Main.recruited.Count < 5)
                        {
                            UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To Recruit This ~g~Homie");
                            if (Game.IsControlJustPressed(GTA.Control.Context))
                            {
                                if (Main.recruited.Count >= 5)
                                {
                                    return;
                                }

                                if (targetped == Game.Player.Character || !targetped.IsAlive)
                                {
                                    return;
                                }

                                // A ped matched only by model in Main.famPedModels sees the
                                // prompt, but the press is ignored unless its group is Families.
                                if (targetped.RelationshipGroup.Hash != familiesHash)
                                {
                                    return;
                                }

                                UI.Notification.PostTicker("~g~Homie has been recruited", true, true);

                                Main.recruited.Add(targetped);
                                
                                Blip blip = targetped.AddBlip();
                                blip.Sprite = BlipSprite.Friend;
                                blip.Color = BlipColor.Green;
                                blip.Name = "Gang Member";

                                Function.Call(Hash.SET_PED_COMBAT_ABILITY, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_MOVEMENT, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 5, true);
                                Function.Call(Hash.SET_PED_COMBAT_RANGE, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 13, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 21, true);

                                targetped.Task.ClearAllImmediately();
                                targetped.IsPersistent = true;
                                targetped.RelationshipGroup = Game.Player.Character.RelationshipGroup;
                                targetped.KeepTaskWhenMarkedAsNoLongerNeeded = true;
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 32, false);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 184, true);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 116, false);
                                targetped.BlockPermanentEvents = false;
                                targetped.Weapons.Select(WeaponHash.Pistol);
                                // This is the same off-then-on toggle as in the Ballas block, so
                                // the new recruit starts following with the others.
                                followcheck.Checked = false;
                                followcheck.Checked = true;
                            }
                        }
                    }
                }
            }
            // Keyed to AMBIENT_GANG_MEXICAN, with the model fallback reading Main.famPedModels; it
            // runs only if neither earlier block returned this tick.
            if (Main.respect_vagos && Main.in_gang)
            {
                Ped targetped = Game.Player.TargetedEntity as Ped;
                int vagosHash = (int)StringHash.AtStringHash("AMBIENT_GANG_MEXICAN");

                if (targetped != null && targetped.Exists() && targetped.IsAlive && targetped != Game.Player.Character)
                {
                    if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                    {
                        return;
                    }

                    // Dismiss recruited NPC
                    if (Main.recruited.Contains(targetped))
                    {

                        UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To ~r~Dismiss~w~ This ~y~Homie");
                        if (Game.IsControlJustPressed(GTA.Control.Context))
                        {
                            targetped.LeaveGroup();
                            targetped.IsPersistent = false;
                            targetped.Task.ClearAllImmediately();

                            targetped.AttachedBlip?.Delete();
                            targetped.Task.Wander();
                            targetped.MarkAsNoLongerNeeded();
                            // Dismissal through this block puts any recruit in the Vagos group,
                            // whatever its origin.
                            targetped.RelationshipGroup = new RelationshipGroup(vagosHash); // Set to enemy again

                            Main.recruited.Remove(targetped);
                            UI.Notification.PostTicker("~r~Homie Dismissed", true, true);
                        }
                    }
                    // Recruit enemy NPC
                    else if (targetped.RelationshipGroup.Hash == vagosHash || Main.famPedModels.Contains(targetped.Model))
                    {
                        if (Game.Player.Character.IsInVehicle() || targetped.IsInVehicle()) // Prevent recruiting NPCs in a vehicle
                        {
                            return;
                        }

                        // Here the group check comes before the prompt, so a ped matched only by
                        // model never sees it.
                        if (targetped.RelationshipGroup.Hash != vagosHash)
                        {
                            return;
                        }
                        if (Main.recruited.Count < 5)
                        {
                            UI.Screen.ShowHelpTextThisFrame($"Press ~INPUT_CONTEXT~ To Recruit This ~y~Homie");
                            if (Game.IsControlJustPressed(GTA.Control.Context))
                            {
                                if (Main.recruited.Count >= 5)
                                {
                                    return;
                                }

                                if (targetped == Game.Player.Character || !targetped.IsAlive)
                                {
                                    return;
                                }
                                if (targetped.RelationshipGroup.Hash != vagosHash)
                                { 
                                    return; 
                                }

                                UI.Notification.PostTicker("~y~Homie has been recruited", true, true);

                                // As in the other blocks, listing the ped first makes it take the
                                // dismiss branch from the next tick on.
                                Main.recruited.Add(targetped);

                                
                                Blip blip = targetped.AddBlip();
                                blip.Sprite = BlipSprite.Friend;
                                blip.Color = (BlipColor)66;
                                blip.Name = "Gang Member";

                                Function.Call(Hash.SET_PED_COMBAT_ABILITY, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_MOVEMENT, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 5, true);
                                Function.Call(Hash.SET_PED_COMBAT_RANGE, targetped, 2);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped, 46, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 0, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 13, true);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, targetped.Handle, 21, true);

                                targetped.Task.ClearAllImmediately();
                                targetped.IsPersistent = true;
                                targetped.NeverLeavesGroup = true;
                                targetped.RelationshipGroup = Game.Player.Character.RelationshipGroup;
                                targetped.KeepTaskWhenMarkedAsNoLongerNeeded = true;
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 32, false);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 184, true);
                                Function.Call(Hash.SET_PED_CONFIG_FLAG, targetped.Handle, 116, false);
                                targetped.BlockPermanentEvents = false;
                                targetped.Weapons.Select(WeaponHash.Pistol);
                                // The off-then-on toggle makes every recruit, this one included,
                                // take the follow task.
                                followcheck.Checked = false;
                                followcheck.Checked = true;
                            }
                        }
                    }
                }
            }

        }
    }
}
