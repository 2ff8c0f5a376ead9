/*
 * Runs a gang and character picker built on LemonUI: a first menu picks one of three gangs, and a
 * second menu cycles preview peds of that gang at a fixed spot and then starts play with the
 * chosen one. Choosing a gang spawns a preview ped and fills the second menu, Change Character
 * swaps the preview for the next model in the list, and Back clears the preview and returns to the
 * first menu. Start makes the preview ped the player, moves it to a gang location, releases the
 * menu camera and calls into Main. Menu visibility is driven by the static EnableMenu flags, which
 * OnTick enforces every frame, so handlers clear those flags before hiding a menu.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using LemonUI;
using LemonUI.Menus;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GangModV1
{
    /// <summary>
    /// Script subclass whose constructor builds both menus and wires every item handler, after
    /// which OnTick keeps them drawn and processed.
    /// </summary>
    public class CharacterChoice : Script
    {
        /// <summary>
        /// The ped currently shown as a preview; null when none is shown, and Start refuses to run
        /// until one exists.
        /// </summary>
        public static Ped currentPed = null;
        /// <summary>
        /// While true, OnTick reopens the gang menu whenever it is hidden; within this class only
        /// the Back handler sets it true.
        /// </summary>
        public static bool EnableMenu = false;
        /// <summary>
        /// Same role as EnableMenu for the character menu, but private, so only handlers here
        /// change it.
        /// </summary>
        private bool EnableMenu2;
        public static bool iscam = false;
        /// <summary>
        /// Released by Start, Exit and OnAborted, each of which null-checks it before deactivating
        /// and deleting it.
        /// </summary>
        public static Camera menuCam;
        public static NativeMenu mainMenu;
        public static NativeMenu mainMenu2;
        private readonly ObjectPool pool;
        /// <summary>
        /// Position in the model arrays, shared by all three gangs; each selection step increments
        /// it first and wraps it to 0 at the array length.
        /// </summary>
        private int index;

        public static Vector3 camPos = new Vector3(-0.8413f, -1823.233f, 29.8482f);
        public static Vector3 camRot = new Vector3(0f, 0f, 100f);
        /// <summary>
        /// Where every preview ped is created, always with heading 220.6225.
        /// </summary>
        public static Vector3 spawnPos = new Vector3(-3.531f, -1821.032f, 29.5432f);

        /// <summary>
        /// Each gang list holds three model names that the Change Character items cycle through.
        /// </summary>
        private readonly string[] ballas_models = { "G_M_Y_BallaOrig_01", "G_M_Y_BallaEast_01", "G_F_Y_Ballas_01" };
        private readonly string[] fam_models = { "G_M_Y_FamCA_01", "G_M_Y_FamDNF_01", "G_F_Y_Families_01" };
        private readonly string[] vagos_models = { "g_m_y_mexgoon_01", "g_m_y_mexgoon_03", "g_m_y_mexgoon_02" };

        public CharacterChoice()
        {
            // The pool holds both menus so one Process call per tick draws them and handles their
            // input.
            pool = new ObjectPool();

            mainMenu = new NativeMenu("LS_FactionWarfare V1", "Choice Your Gang");
            mainMenu.Banner.Color = Color.DarkCyan;
            mainMenu.BannerText.Color = Color.White;
            mainMenu2 = new NativeMenu("LS_FactionWarfare V1", "Change Character");
            mainMenu2.Banner.Color = Color.DarkCyan;
            mainMenu2.BannerText.Color = Color.White;

            pool.Add(mainMenu);
            pool.Add(mainMenu2);

            var BallasGang = new NativeItem("~p~Ballas Gang", "");
            var VagosGang = new NativeItem("~y~Vagos Gang", "");
            var FamiliesGang = new NativeItem("~g~Families Gang", "");
            var Exit = new NativeItem("~r~Exit", "");

            var ChangeBallasCharacter = new NativeItem("~p~Change Character", "");
            var StartBallas = new NativeItem("~p~Start", "");
            // Deletes the current preview before spawning the next, so only one preview ped stands
            // at spawnPos at a time.
            ChangeBallasCharacter.Activated += (sender, e) =>
            {
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                // Wrap example: with index 2, the increment gives 3, which equals Length 3, so the
                // next model is ballas_models[0].
                index++;

                if (index >= ballas_models.Length)
                {
                    index = 0;
                }
                var newPed = new Model(ballas_models[index]);
                // Request waits up to a second for the model to load, so CreatePed does not run
                // before the model is ready.
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                // Keeps the preview ped from reacting to world events so it stays posed at
                // spawnPos.
                currentPed.BlockPermanentEvents = true;
            };
            StartBallas.Activated += (sender, e) =>
            {
                // Start does nothing without a preview ped apart from a red ticker message.
                if (currentPed == null)
                {
                    GTA.UI.Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }

                var oldPlayer = Game.Player.Character;

                // Flags are cleared before the menus are hidden, because OnTick would otherwise
                // make them visible again on the next tick.
                EnableMenu = false;
                EnableMenu2 = false;
                mainMenu.Visible = false;
                mainMenu2.Visible = false;
                // Emptying the character menu here and in Back is what lets a later gang choice
                // add its three items without duplicating earlier ones.
                mainMenu2.Items.Clear();

                // Lets the ped respond normally again now that it becomes the player.
                currentPed.BlockPermanentEvents = false;

                // The preview ped becomes the player character here, so the old player ped is held
                // in oldPlayer first and deleted only after the switch; deleting it earlier would
                // leave the player without a character.
                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true);
                // Marks the new player ped persistent so the game does not clean it up as an
                // ambient ped.
                currentPed.IsPersistent = true;
                oldPlayer.Delete();

                // After CHANGE_PLAYER_PED, currentPed still refers to the ped that is now the
                // player, so this block deletes it only when it is not the newly controlled
                // character.
                if (currentPed != null && currentPed != Game.Player.Character)
                {
                    currentPed.Delete();
                }
                currentPed = null;
                // Each gang's Start moves the player to its own position and heading; these are
                // the Ballas values.
                Game.Player.Character.Position = new Vector3(94.5712f, -1953.054f, 20.7504f);
                Game.Player.Character.Heading = 348.3791f;

                // Clears invincibility and the position freeze on the new player character so it
                // can move and take damage.
                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                // FadeOut runs over 2000 ms, and Wait(2000) yields the script for the same time so
                // the screen is fully black before FadeIn begins.
                GTA.UI.Screen.FadeOut(2000);
                Wait(2000);
                GTA.UI.Screen.FadeIn(2000);
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                iscam = false;
                // Turns the minimap back on.
                Function.Call(Hash.DISPLAY_RADAR, true);
                if (menuCam != null)
                {
                    menuCam.IsActive = false;
                }
                // Stops script camera rendering so the view returns to the gameplay camera, before
                // the menu camera is deleted.
                ScriptCameraDirector.StopRendering(false);
                if (menuCam != null)
                {
                    menuCam.Delete();
                }
                // Gang-specific setup is handed to Main only after the camera and menus are
                // released.
                Main.BallasStart();
            };

            var ChangeVagosCharacter = new NativeItem("~y~Change Character", "");
            var StartVagos = new NativeItem("~y~Start", "");
            // Same cycling as the Ballas handler, over vagos_models.
            ChangeVagosCharacter.Activated += (sender, e) =>
            {
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                index++;

                if (index >= vagos_models.Length)
                {
                    index = 0;
                }
                var newPed = new Model(vagos_models[index]);
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same switch sequence as StartBallas, differing only in the destination and the Main
            // method called.
            StartVagos.Activated += (sender, e) =>
            {
                if (currentPed == null)
                {
                    GTA.UI.Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }

                var oldPlayer = Game.Player.Character;

                EnableMenu = false;
                EnableMenu2 = false;
                mainMenu.Visible = false;
                mainMenu2.Visible = false;
                mainMenu2.Items.Clear();

                currentPed.BlockPermanentEvents = false;

                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true);
                currentPed.IsPersistent = true;
                oldPlayer.Delete();

                if (currentPed != null && currentPed != Game.Player.Character)
                {
                    currentPed.Delete();
                }
                currentPed = null;
                // Vagos start position and heading.
                Game.Player.Character.Position = new Vector3(316.4034f, -2040.659f, 20.7942f);
                Game.Player.Character.Heading = 4.4949f;

                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                GTA.UI.Screen.FadeOut(2000);
                Wait(2000);
                GTA.UI.Screen.FadeIn(2000);
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);
                if (menuCam != null)
                {
                    menuCam.IsActive = false;
                }
                ScriptCameraDirector.StopRendering(false);
                if (menuCam != null)
                {
                    menuCam.Delete();
                }
                Main.VagosStart();

            };

            var ChangeFamiliesCharacter = new NativeItem("~g~Change Character", "");
            var StartFamilies = new NativeItem("~g~Start", "");
            // Same cycling as the Ballas handler, over fam_models.
            ChangeFamiliesCharacter.Activated += (sender, e) =>
            {
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                index++;

                if (index >= fam_models.Length)
                {
                    index = 0;
                }
                var newPed = new Model(fam_models[index]);
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same switch sequence as StartBallas, ending in Main.FamiliesStart.
            StartFamilies.Activated += (sender, e) =>
            {
                if (currentPed == null)
                {
                    GTA.UI.Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }

                var oldPlayer = Game.Player.Character;

                EnableMenu = false;
                EnableMenu2 = false;
                mainMenu.Visible = false;
                mainMenu2.Visible = false;
                mainMenu2.Items.Clear();

                currentPed.BlockPermanentEvents = false;

                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true);
                currentPed.IsPersistent = true;
                oldPlayer.Delete();

                if (currentPed != null && currentPed != Game.Player.Character)
                {
                    currentPed.Delete();
                }
                currentPed = null;
                // Families start position and heading.
                Game.Player.Character.Position = new Vector3(-198.7822f, -1672.5f, 33.9977f);
                Game.Player.Character.Heading = 275.09f;

                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                GTA.UI.Screen.FadeOut(2000);
                Wait(2000);
                GTA.UI.Screen.FadeIn(2000);
                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);
                if (menuCam != null)
                {
                    menuCam.IsActive = false;
                }
                ScriptCameraDirector.StopRendering(false);
                if (menuCam != null)
                {
                    menuCam.Delete();
                }
                Main.FamiliesStart();
            };


            // One Back item is shared by all three gangs and is added to the character menu by
            // whichever gang was chosen.
            var back = new NativeItem("~r~Back", "");
            // Switching flags and visibility together moves from the gang menu to the character
            // menu without OnTick reopening the first one.
            BallasGang.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableMenu2 = true;
                mainMenu.Visible = false;
                mainMenu2.Visible = true;

                // Fills the character menu with this gang's items; Back or Start empties it again.
                mainMenu2.Add(ChangeBallasCharacter);
                mainMenu2.Add(StartBallas);
                mainMenu2.Add(back);

                // Because index is shared and incremented before use, the first preview after a
                // fresh start is model 1, not model 0; after Back reset it to 0, the same holds.
                index++;

                if (index >= ballas_models.Length)
                {
                    index = 0;
                }

                var newPed = new Model(ballas_models[index]);
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;

            };
            // Vagos counterpart of the Ballas choice, filling the menu with the Vagos items.
            VagosGang.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableMenu2 = true;
                mainMenu.Visible = false;
                mainMenu2.Visible = true;

                mainMenu2.Add(ChangeVagosCharacter);
                mainMenu2.Add(StartVagos);
                mainMenu2.Add(back);

                index++;

                if (index >= vagos_models.Length)
                {
                    index = 0;
                }
                var newPed = new Model(vagos_models[index]);
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Families counterpart of the Ballas choice, filling the menu with the Families items.
            FamiliesGang.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableMenu2 = true;
                mainMenu.Visible = false;
                mainMenu2.Visible = true;

                mainMenu2.Add(ChangeFamiliesCharacter);
                mainMenu2.Add(StartFamilies);
                mainMenu2.Add(back);

                index++;

                if (index >= fam_models.Length)
                {
                    index = 0;
                }

                var newPed = new Model(fam_models[index]);
                newPed.Request(1000);
                currentPed = World.CreatePed(newPed, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Leaves without switching the player: it hides the gang menu, fades the screen,
            // removes any preview ped and releases the camera, but calls no Main start method.
            Exit.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableMenu2 = false;
                mainMenu.Visible = false;

                // The fade covers the teardown; the player state and camera changes below run only
                // after the 2000 ms wait.
                GTA.UI.Screen.FadeOut(2000);
                Wait(2000);
                GTA.UI.Screen.FadeIn(2000);

                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                if (currentPed != null)
                {
                    currentPed.Delete();
                }
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);
                if (menuCam != null)
                {
                    menuCam.IsActive = false;
                }
                ScriptCameraDirector.StopRendering(false);
                if (menuCam != null)
                {
                    menuCam.Delete();
                }
            };

            back.Activated += (sender, e) =>
            {
                // Resetting index means the next gang choice starts counting from 0 again.
                if (index != 0)
                {
                    index = 0;
                }
                if (currentPed != null)
                {
                    currentPed.Delete();
                }


                mainMenu2.Visible = false;
                EnableMenu2 = false;
                EnableMenu = true;

                // Clearing the items lets the next gang choice add its own Change Character and
                // Start entries.
                mainMenu2.Items.Clear();
            };

            // Exit is added last, so it appears below the three gang choices.
            mainMenu.Add(BallasGang);
            mainMenu.Add(VagosGang);
            mainMenu.Add(FamiliesGang);
            mainMenu.Add(Exit);


            // Tick drives the menus every frame; Aborted restores the camera if the script stops
            // while the menu camera is active.
            Tick += OnTick;
            Aborted += OnAborted;
        }

        /// <summary>
        /// Runs when the script is aborted and performs the same camera teardown as Start and Exit,
        /// so the game does not stay on the menu camera.
        /// </summary>
        private void OnAborted(object sender, EventArgs e)
        {
            iscam = false;
            if (menuCam != null)
            {
                menuCam.IsActive = false;
            }
            ScriptCameraDirector.StopRendering(false);
            if (menuCam != null)
            {
                menuCam.Delete();
            }
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Must run every tick for the menus to draw and react to input.
            pool.Process();
            // Enforces the flags: if a menu is closed by other means while its flag is true, it is
            // shown again here, so only handlers that clear the flag can close it for good.
            if (!mainMenu.Visible && EnableMenu == true)
            {
                mainMenu.Visible = true;
            }

            if (!mainMenu2.Visible && EnableMenu2 == true)
            {
                mainMenu2.Visible = true;
            }
        }
    }
}
