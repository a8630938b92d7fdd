/*
 * Runs the game's front-end menu: a main menu, a player-join screen, basic and advanced settings
 * pages and a six-page help viewer, all drawn over one large background that scrolls to a
 * different spot for each page. Update reads controller events, moves the highlight with
 * ChangeSelectedButton, acts on it with ActivateSelectedButton, and changes page with
 * ChangeSubMenu, which also starts a curved camera move that BezInterpUpdate advances each frame.
 * Option values live in Globals.options, so the sliders, toggles and join flags edited here are
 * read from there by the rest of the game. The first controller to send any event becomes the
 * menu's active player; until then Draw shows only a "Press Any Button" overlay.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FrogSplat.Screens
{
    /// <summary>
    /// One screen instance holds all menu state in fields: the current page, the highlighted
    /// button, the slider-edit flag, the button-hold latches, the join counters and the camera
    /// curve. Update mutates that state and Draw reads it, so the two must see the same page and
    /// button values within a frame.
    /// </summary>
    class MenuScreen : Screen
    {
        /// <summary>
        /// Camera offset into the menu background. Draw paints the background at -position, so (30,
        /// 460) is the main-menu view and other pages are other points on the same image.
        /// </summary>
        private Vector2 position = new Vector2(30, 460);
        /// <summary>
        /// Only P1 gets an initializer here; P0 starts at Vector2.Zero. Neither matters until
        /// ChangeSubMenu runs, because t starts at 1 and the curve then sits exactly on P2.
        /// </summary>
        private Vector2 P0, P1 = new Vector2(800, 800);
        /// <summary>
        /// End point of the current camera move, set by ChangeSubMenu to the view for the page
        /// being entered.
        /// </summary>
        private Vector2 P2;
        /// <summary>
        /// titlePosition is the title's vertical offset and titleInert its vertical speed; it
        /// starts 600 px up and falls until Update bounces it at -100.
        /// </summary>
        private float titlePosition = -600, titleAlpha = 1f, titleInert = 0;
        /// <summary>
        /// Curve parameter from 0 to 1; 1 means the camera has arrived at P2 and stays there.
        /// </summary>
        private float t = 1;
        /// <summary>
        /// The values encode the parent page: integer division by 10 gives the page Back returns
        /// to, so 10, 11 and 12 lead to 1 (Main) and 100 leads to 10 (PlayGame).
        /// </summary>
        enum SubMenu { Main = 1, PlayGame = 10, Settings = 12, Help = 11, AdvSettings = 100 };
        private SubMenu menu = SubMenu.Main;
        /// <summary>
        /// Remembers which main-menu button was highlighted when a sub page opened, so
        /// ChangeSubMenu can re-highlight it on the way back.
        /// </summary>
        private Button mainButtonUsed = Button.PlayMenu;
        enum Button { PlayMenu = 1, SettingsMenu = 2, HelpMenu = 3, Quit = 4, SeasonTime = 11, SouthernHemishphere = 12, KillLimit = 13, KillWin = 14, TimeLimit = 15, MusicVolume = 21, GameVolume = 22, ShowDate = 23, Buy = 24 }
        /// <summary>
        /// The highlighted button on the current page; ChangeSelectedButton,
        /// ActivateSelectedButton, ChangeSliderValue and DrawAButton all switch on it.
        /// </summary>
        private Button selectedButton = Button.PlayMenu;
        /// <summary>
        /// Help page number, kept in 1..6 by wrap-around in Update; it picks the title and text in
        /// DrawHelpScreen and the raised tab in the helpTab animation.
        /// </summary>
        private int helpScreen = 1;

        // Play menu variables
        Vector2 B_position2 = new Vector2(120, 180);
        Vector2 B_position3 = new Vector2(120, 220);

        Rectangle B_rectangle2 = new Rectangle(0, 35, 36, 36);
        Rectangle B_rectangle3 = new Rectangle(0, 71, 36, 36);

        /// <summary>
        /// Destination rectangles for the slider bars: 1 and 2 are drawn on the Settings page, 1, 3
        /// and 4 on the advanced settings page.
        /// </summary>
        Rectangle S_rectangle1 = new Rectangle(400, 224, 542, 38);
        Rectangle S_rectangle2 = new Rectangle(400, 324, 542, 38);
        Rectangle S_rectangle3 = new Rectangle(400, 524, 542, 38);
        Rectangle S_rectangle4 = new Rectangle(400, 624, 542, 38);

        /// <summary>
        /// Main-menu frames. Only the Play frame starts Actived, which matches selectedButton's
        /// starting value so the first highlight agrees with the first selection.
        /// </summary>
        Frame play_button = new Frame(new Vector2(120, 80), 16, 4, FrameStatus.Actived);
        Frame settings_button = new Frame(new Vector2(60, 180), 14, 3, FrameStatus.Waiting);
        Frame help_button = new Frame(new Vector2(110, 280), 14, 3, FrameStatus.Waiting);
        Frame quit_button = new Frame(new Vector2(65, 380), 14, 3, FrameStatus.Waiting);
        Frame buy_button = new Frame(new Vector2(100, 485), 14, 3, FrameStatus.Waiting);

        /// <summary>
        /// One frame per joinable player slot; RegisterPlayer and RemovePlayer switch them between
        /// Actived and Waiting.
        /// </summary>
        Frame player_one_button = new Frame(new Vector2(350, 25), 15, 15, FrameStatus.Waiting);
        Frame player_two_button = new Frame(new Vector2(600, 25), 15, 15, FrameStatus.Waiting);
        Frame player_three_button = new Frame(new Vector2(350, 275), 15, 15, FrameStatus.Waiting);
        Frame player_four_button = new Frame(new Vector2(600, 275), 15, 15, FrameStatus.Waiting);

        /// <summary>
        /// Advanced settings frames in navigation order from top to bottom; ChangeSubMenu resets
        /// them so only the season-time frame is active on entry.
        /// </summary>
        Frame season_time_button = new Frame(new Vector2(45, 180), 14, 3, FrameStatus.Actived);
        Frame southern_hemishphere_button = new Frame(new Vector2(45, 280), 14, 3, FrameStatus.Waiting);
        Frame kill_win_button = new Frame(new Vector2(45, 380), 14, 3, FrameStatus.Waiting);
        Frame kill_limit_button = new Frame(new Vector2(45, 480), 14, 3, FrameStatus.Waiting);
        Frame time_limit_button = new Frame(new Vector2(45, 580), 14, 3, FrameStatus.Waiting);

        /// <summary>
        /// Settings-page frames. All three start Actived, but ChangeSubMenu resets the second and
        /// third to Waiting whenever the Settings page is entered.
        /// </summary>
        Frame music_volume_button = new Frame(new Vector2(45, 180), 14, 3, FrameStatus.Actived);
        Frame game_volume_button = new Frame(new Vector2(45, 280), 14, 3, FrameStatus.Actived);
        Frame show_date_button = new Frame(new Vector2(45, 380), 14, 3, FrameStatus.Actived);

        /// <summary>
        /// Builds the text for the help pages and zeroes the tab animation; the camera is left
        /// resting at the main-menu spot.
        /// </summary>
        public MenuScreen()
        {
            _type = ScreenType.Menu;

            // With t already 1, setting the end point to the start position makes the first
            // BezInterpUpdate leave position where it is.
            P2 = position;

            // One animation value per help tab, 0 for idle and rising toward 1 for the shown page;
            // six entries match the six help pages.
            helpTab = new float[6];

            for (int i = 0; i < 6; i++)
            {
                helpTab[i] = 0f;
            }

            story_lines = new string[]{
                "On an island in the middle of the Bermuda",
                "triangle...There are tree frogs fighting",
                "over who gets to eat the yummy flies!",
                "Time passes quickly on this island...",
                "And these flies are no ordinary flies!"
            };
            seasons_lines = new string[]{
                "Summer: Hot and bright!",
                "Autumn: Windy, watch your hop!",
                "Winter: Cold and slippery!",
                "Spring: Flowers bloom!"
            };
            frogs_lines = new string[]{
                "Red - Robert",
                "Green - Gabby",
                "Blue - Bert",
                "Gold - Georgia"
            };
            // The blank strings keep the 50 px line spacing for rows where DrawHelpScreen draws
            // controller icons instead of text.
            controls_lines = new string[]{
                "Move with the",
                "",
                "Jump with ",
                "",
                "Shoot   with "
            };
            powerups_lines = new string[]{
                "Eat these flies to get a special effect:",
                "Fire: makes you invulnerable!",
                "Poison: You can shoot poison when you want.",
                "Invisi: You get a camouflage.",
                "Frost: Slows you down!"
            };
            credits_lines = new string[]{
                "Design/Code/Art - Alex Sample",
                "Coders- Sam Placeholder & Lee Example",
                "Coder- Pat Demo / Menu - Kim",
                "Special Thanks - Sam, Robin,",
                "Dana & the Example Club!"
            };
        }

        /// <summary>
        /// Advances the camera one frame along the quadratic Bezier curve P0 to P2, bent toward P1,
        /// and eases t toward 1.
        /// </summary>
        private void BezInterpUpdate()
        {
            // Standard quadratic Bezier: at t = 0 this gives P0, at t = 1 it gives P2, and values
            // in between are pulled toward P1.
            position = (1f - t) * (1f - t) * P0 + (2f * (1f - t) * t * P1) + t * t * P2;
            float decay = 12f * Globals.time.tf;
            // Each frame moves t a fixed fraction toward 1.015, so it slows as it nears the end
            // and Math.Min clamps it to 1. With Globals.time.tf = 1, decay is 12: from t = 0 the
            // next value is 1.015 / 13 ≈ 0.078, then (0.078 × 12 + 1.015) / 13 ≈ 0.150. The target
            // above 1 makes t actually reach 1 instead of only approaching it.
            t = Math.Min(1f, (t * decay + 1.015f) / (decay + 1f));
        }

        /// <summary>
        /// Switches to a page: records the current camera spot as the curve start, picks the page's
        /// view as the end, resets that page's frames and highlight, then builds a bending control
        /// point. Callers also assign menu before calling, and the method sets it again at the end.
        /// </summary>
        private void ChangeSubMenu(SubMenu menu)
        {
            // Starting from the current position, not the old P2, lets a page change during a
            // camera move continue smoothly from wherever the view is.
            P0 = position;
            t = 0;
            switch (menu)
            {
                case SubMenu.Help:
                    {
                        // Help, Settings and PlayGame are all entered from the main menu, so the
                        // button highlighted now is the one to restore later.
                        mainButtonUsed = selectedButton;
                        P2 = new Vector2(265, 10);
                        break;
                    }
                case SubMenu.Main:
                {
                    P2 = new Vector2(30, 460);
                    play_button.setStatus(FrameStatus.Waiting);
                    settings_button.setStatus(FrameStatus.Waiting);
                    help_button.setStatus(FrameStatus.Waiting);
                    quit_button.setStatus(FrameStatus.Waiting);
                    buy_button.setStatus(FrameStatus.Waiting);
                    // Restores the main-menu highlight saved when the sub page opened, and the
                    // switch below makes its frame the only Actived one.
                    selectedButton = mainButtonUsed;
                    switch (mainButtonUsed)
                    {
                        case Button.PlayMenu: play_button.setStatus(FrameStatus.Actived); break;
                        case Button.SettingsMenu: settings_button.setStatus(FrameStatus.Actived); break;
                        case Button.HelpMenu: help_button.setStatus(FrameStatus.Actived); break;
                        case Button.Quit: quit_button.setStatus(FrameStatus.Actived); break;
                        case Button.Buy: buy_button.setStatus(FrameStatus.Actived); break;
                        // Catches a saved value that is not a main-menu button. Going from
                        // PlayGame to advanced settings and back makes the PlayGame case store an
                        // advanced button such as SeasonTime; returning to Main then lands here
                        // and falls back to Play.
                        default: play_button.setStatus(FrameStatus.Actived); mainButtonUsed = selectedButton = Button.PlayMenu; break;
                    }
                    break;
                }
                case SubMenu.Settings:
                {
                    mainButtonUsed = selectedButton;
                    // Settings and AdvSettings share this view point, so moving between them would
                    // not move the camera.
                    P2 = new Vector2(260, 880);
                    music_volume_button.setStatus(FrameStatus.Actived);
                    game_volume_button.setStatus(FrameStatus.Waiting);
                    show_date_button.setStatus(FrameStatus.Waiting);
                    selectedButton = Button.MusicVolume;
                    break;
                }
                case SubMenu.PlayGame:
                {
                    // The join frames are reset to Waiting here, while the playerXEntered counters
                    // and Globals.options.playerActive keep their values.
                    mainButtonUsed = selectedButton;
                    P2 = new Vector2(270, 460);
                    player_one_button.setStatus(FrameStatus.Waiting);
                    player_two_button.setStatus(FrameStatus.Waiting);
                    player_three_button.setStatus(FrameStatus.Waiting);
                    player_four_button.setStatus(FrameStatus.Waiting);
                    break;
                }
                // This case does not save mainButtonUsed, because the page is entered from
                // PlayGame and the main-menu choice saved earlier is still wanted.
                case SubMenu.AdvSettings:
                {
                    P2 = new Vector2(260, 880);
                    season_time_button.setStatus(FrameStatus.Actived);
                    southern_hemishphere_button.setStatus(FrameStatus.Waiting);
                    kill_win_button.setStatus(FrameStatus.Waiting);
                    kill_limit_button.setStatus(FrameStatus.Waiting);
                    time_limit_button.setStatus(FrameStatus.Waiting);
                    selectedButton = Button.SeasonTime;
                    break;
                }
            }
            // The control point sits at the chord midpoint, pushed sideways by 30% of the chord
            // length, with the sign of the turn chosen by whether the move goes right or left. For
            // P0 (30, 460) to P2 (270, 460), the midpoint is (150, 460) and the rotated offset is
            // (0, -72), giving (150, 388) before the next line.
            if (P0.X < P2.X)
                P1 = (P0 + P2) / 2 + Vector2.Transform((P2 - P0) * (0.3f), Matrix.CreateRotationZ(-MathHelper.Pi / 2));
            else
                P1 = (P0 + P2) / 2 + Vector2.Transform((P2 - P0) * (0.3f), Matrix.CreateRotationZ(MathHelper.Pi / 2));
            // Pinning the control point's X at 25 pulls every camera move out toward the left
            // edge, whatever the rotation gave; the example above becomes (25, 388).
            P1.X = 25;
            this.menu = menu;

        }

        /// <summary>
        /// Moves the highlight on the current page: direction 1 moves up to the previous button and
        /// any other value moves down to the next, wrapping at both ends. It also swaps the Waiting
        /// and Actived frame states. PlayGame and Help have no case, so a call there does nothing.
        /// </summary>
        private void ChangeSelectedButton(int direction)
        {
            switch (menu)
            {
                case SubMenu.Main:
                {
                    switch (selectedButton)
                    {
                        case Button.PlayMenu:
                        {
                            // Up from the top entry wraps to the bottom one: Buy in trial mode,
                            // because the Buy button is shown only then, and Quit otherwise.
                            if (direction == 1)
                            {
                                selectedButton = Button.Quit;
                                play_button.setStatus(FrameStatus.Waiting);

                                if (Guide.IsTrialMode == true)
                                {
                                    selectedButton = Button.Buy;
                                    buy_button.setStatus(FrameStatus.Actived);
                                }
                                else
                                {
                                    quit_button.setStatus(FrameStatus.Actived);
                                }
                            }
                            else
                            {
                                selectedButton = Button.SettingsMenu;
                                play_button.setStatus(FrameStatus.Waiting);
                                settings_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.SettingsMenu:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.PlayMenu;
                                settings_button.setStatus(FrameStatus.Waiting);
                                play_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.HelpMenu;
                                settings_button.setStatus(FrameStatus.Waiting);
                                help_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.HelpMenu:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.SettingsMenu;
                                help_button.setStatus(FrameStatus.Waiting);
                                settings_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.Quit;
                                help_button.setStatus(FrameStatus.Waiting);
                                quit_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.Quit:
                        {
                              
                            if (direction == 1)
                            {
                                selectedButton = Button.HelpMenu;
                                quit_button.setStatus(FrameStatus.Waiting);
                                help_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.PlayMenu;
                                quit_button.setStatus(FrameStatus.Waiting);
                                // Down from Quit goes to Buy in trial mode and wraps to Play
                                // otherwise, matching the up-wrap from Play.
                                if (Guide.IsTrialMode == true)
                                {
                                    selectedButton = Button.Buy;
                                    buy_button.setStatus(FrameStatus.Actived);
                                }
                                else
                                {
                                    play_button.setStatus(FrameStatus.Actived);
                                }
                            }
                            break;
                        }
                        // Buy is the last entry, and it exists only in trial mode; up returns to
                        // Quit and down wraps to Play.
                        case Button.Buy:
                        {
                            if (direction == 1)
                            {
                                selectedButton = Button.Quit;
                                buy_button.setStatus(FrameStatus.Waiting);
                                quit_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.PlayMenu;
                                buy_button.setStatus(FrameStatus.Waiting);
                                play_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                    }
                    break;
                }
                case SubMenu.AdvSettings:
                {
                    switch (selectedButton)
                    {
                        // Only one of KillLimit and TimeLimit is reachable, chosen by
                        // Globals.options.killWin, so the list is SeasonTime, Hemisphere, KillWin
                        // and then one limit row.
                        case Button.SeasonTime:
                        {
                            if (direction == 1)
                            {
                                if (Globals.options.killWin)
                                {
                                    selectedButton = Button.KillLimit;
                                    season_time_button.setStatus(FrameStatus.Waiting);
                                    kill_limit_button.setStatus(FrameStatus.Actived);
                                }
                                else
                                {
                                    selectedButton = Button.TimeLimit;
                                    season_time_button.setStatus(FrameStatus.Waiting);
                                    time_limit_button.setStatus(FrameStatus.Actived);
                                }
                            }
                            else
                            {
                                selectedButton = Button.SouthernHemishphere;
                                season_time_button.setStatus(FrameStatus.Waiting);
                                southern_hemishphere_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.SouthernHemishphere:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.SeasonTime;
                                southern_hemishphere_button.setStatus(FrameStatus.Waiting);
                                season_time_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.KillWin;
                                southern_hemishphere_button.setStatus(FrameStatus.Waiting);
                                kill_win_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.KillWin:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.SouthernHemishphere;
                                kill_win_button.setStatus(FrameStatus.Waiting);
                                southern_hemishphere_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                // Same choice as the wrap from SeasonTime: the row under KillWin
                                // depends on the current game type.
                                if (Globals.options.killWin)
                                {
                                    selectedButton = Button.KillLimit;
                                    kill_win_button.setStatus(FrameStatus.Waiting);
                                    kill_limit_button.setStatus(FrameStatus.Actived);
                                }
                                else
                                {
                                    selectedButton = Button.TimeLimit;
                                    kill_win_button.setStatus(FrameStatus.Waiting);
                                    time_limit_button.setStatus(FrameStatus.Actived);
                                }
                            }
                            break;
                        }
                        case Button.KillLimit:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.KillWin;
                                kill_limit_button.setStatus(FrameStatus.Waiting);
                                kill_win_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.SeasonTime;
                                kill_limit_button.setStatus(FrameStatus.Waiting);
                                season_time_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.TimeLimit:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.KillWin;
                                time_limit_button.setStatus(FrameStatus.Waiting);
                                kill_win_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.SeasonTime;
                                time_limit_button.setStatus(FrameStatus.Waiting);
                                season_time_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        default: break;
                    }
                    break;
                }
                // Three-entry cycle: MusicVolume, GameVolume and ShowDate, wrapping both ways.
                case SubMenu.Settings:
                {
                    switch (selectedButton)
                    {
                        case Button.MusicVolume:
                        {
                            if (direction == 1)
                            {
                                selectedButton = Button.ShowDate;
                                music_volume_button.setStatus(FrameStatus.Waiting);
                                show_date_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.GameVolume;
                                music_volume_button.setStatus(FrameStatus.Waiting);
                                game_volume_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.GameVolume:
                        {
                               
                            if (direction == 1)
                            {
                                selectedButton = Button.MusicVolume;
                                game_volume_button.setStatus(FrameStatus.Waiting);
                                music_volume_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.ShowDate;
                                game_volume_button.setStatus(FrameStatus.Waiting);
                                show_date_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        case Button.ShowDate:
                        {
                            if (direction == 1)
                            {
                                selectedButton = Button.GameVolume;
                                show_date_button.setStatus(FrameStatus.Waiting);
                                game_volume_button.setStatus(FrameStatus.Actived);
                            }
                            else
                            {
                                selectedButton = Button.MusicVolume;
                                show_date_button.setStatus(FrameStatus.Waiting);
                                music_volume_button.setStatus(FrameStatus.Actived);
                            }
                            break;
                        }
                        default: break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Acts on the highlighted button. Menu buttons change page, the Quit and Buy buttons hand
        /// off to the screen manager or the game, toggles flip a Globals.options flag at once, and
        /// slider buttons enter slider-edit mode. playerIndex is only used for the Buy request.
        /// </summary>
        private void ActivateSelectedButton(PlayerIndex playerIndex)
        {
            switch (selectedButton)
            {
                case Button.PlayMenu:     menu = SubMenu.PlayGame; ChangeSubMenu(menu); break;
                case Button.SettingsMenu: menu = SubMenu.Settings; ChangeSubMenu(menu); break;

                // The guard keeps a repeated A on an already open Help page from restarting the
                // camera move.
                case Button.HelpMenu: if (menu != SubMenu.Help) { menu = SubMenu.Help; ChangeSubMenu(menu); } break;

                case Button.Quit: Globals.screens.ChangeScreen("Quit"); break;

                case Button.Buy: Globals.game.BuyGame(playerIndex);  break;

                // Slider buttons do not change a value here; they mark their frame Pressed and set
                // editSlider so Update routes left, right and the thumbstick to ChangeSliderValue.
                case Button.SeasonTime: season_time_button.setStatus(FrameStatus.Pressed); editSlider = true; break;
                // Toggle rows change their option immediately on each activation, with no edit
                // mode.
                case Button.SouthernHemishphere: Globals.options.SouthernHemisphere = !Globals.options.SouthernHemisphere; break;
                case Button.KillLimit: kill_limit_button.setStatus(FrameStatus.Pressed); editSlider = true; break;
                case Button.KillWin: Globals.options.killWin = !Globals.options.killWin; break;
                case Button.TimeLimit: time_limit_button.setStatus(FrameStatus.Pressed); editSlider = true; break;

                case Button.MusicVolume: music_volume_button.setStatus(FrameStatus.Pressed); editSlider = true; break;
                case Button.GameVolume: game_volume_button.setStatus(FrameStatus.Pressed); editSlider = true; break;
                case Button.ShowDate: Globals.options.showDateInGame = !Globals.options.showDateInGame; break;
            }

        }
        /// <summary>
        /// While true, Update sends horizontal input to ChangeSliderValue, blocks up and down
        /// navigation, and treats B as "finish editing" instead of Back.
        /// </summary>
        bool editSlider = false;
        /// <summary>
        /// Adds a signed step to the option behind the highlighted slider, then clamps all five
        /// slider options to their min and max. direction is ±1 from the D-pad and the stick X
        /// value × 0.6 each frame from the thumbstick.
        /// </summary>
        private void ChangeSliderValue(float direction)
        {
            switch (selectedButton)
            {
                // Season time steps by 1 per unit of direction; Draw shows it as mm:ss, so one
                // D-pad press adds one second.
                case Button.SeasonTime: Globals.options.seasonTime += 1f * direction; break;
                // Kill limit changes only in whole steps, and only when |direction| is above 0.2.
                // Through the thumbstick path (X × 0.6), the stick must be pushed past about 0.33
                // to change it, and it then changes by one every frame.
                case Button.KillLimit: if(direction > 0.2f)Globals.options.killLimit++; if (direction < -0.2f)Globals.options.killLimit--; break;
                // Time limit moves 30 per D-pad press; with the thumbstick at full tilt (0.6) it
                // moves 18 per frame.
                case Button.TimeLimit: Globals.options.timeLimit += 30*direction; break;
                // Volume moves 0.2 per D-pad press, and the clamp below keeps it inside
                // musicVolumeMin..musicVolumeMax.
                case Button.MusicVolume: Globals.options.musicVolume += 0.2f *direction; break;
                case Button.GameVolume: Globals.options.soundVolume += 0.2f *direction; break;
            }

            // Clamping every option each call, not just the one that changed, keeps all five
            // inside their bounds; Min is applied first, so a value above the max becomes the max
            // and one below the min becomes the min.
            Globals.options.musicVolume = Math.Max(Math.Min(Globals.options.musicVolume, Globals.options.musicVolumeMax), Globals.options.musicVolumeMin);
            Globals.options.soundVolume = Math.Max(Math.Min(Globals.options.soundVolume, Globals.options.soundVolumeMax), Globals.options.soundVolumeMin);

            Globals.options.timeLimit = Math.Max(Math.Min(Globals.options.timeLimit, Globals.options.timeLimitMax), Globals.options.timeLimitMin);
            Globals.options.killLimit = Math.Max(Math.Min(Globals.options.killLimit, Globals.options.killLimitMax), Globals.options.killLimitMin);
            Globals.options.seasonTime = Math.Max(Math.Min(Globals.options.seasonTime, Globals.options.seasonTimeMax), Globals.options.seasonTimeMin);
            
        }



        /// <summary>
        /// Each counter is 0 or 1 for whether that player slot has joined, so their sum is the
        /// joined-player count; RegisterPlayer assigns 1 instead of adding, so a second join press
        /// does not count twice.
        /// </summary>
        int playerOneEntered = 0;
        int playerTwoEntered = 0;
        int playerThreeEntered = 0;
        int playerFourEntered = 0;

        /// <summary>
        /// Hold latches: a press acts once and the latch stays set until Update reads the matching
        /// gamepad button as released, so holding a button does not repeat its action.
        /// </summary>
        bool upPressed = false, downPressed = false, aPressed = false, bPressed = false;

        /// <summary>
        /// Joins slot player (1..4): lights its frame, sets the matching
        /// Globals.options.playerActive entry at index player - 1, and marks the counter. Values
        /// outside 1..4 match no case and change nothing.
        /// </summary>
        private void RegisterPlayer(int player)
        {
            switch (player)
            {
                case 1: player_one_button.setStatus(FrameStatus.Actived); Globals.options.playerActive[0] = true; playerOneEntered = 1; break;
                case 2: player_two_button.setStatus(FrameStatus.Actived); Globals.options.playerActive[1] = true; playerTwoEntered = 1; break;
                case 3: player_three_button.setStatus(FrameStatus.Actived); Globals.options.playerActive[2] = true; playerThreeEntered = 1; break;
                case 4: player_four_button.setStatus(FrameStatus.Actived); Globals.options.playerActive[3] = true; playerFourEntered = 1; break;
            }
            
        }
        /// <summary>
        /// Mirror of RegisterPlayer: clears the same three pieces of state for slot player;
        /// removing a slot that never joined just rewrites the same values.
        /// </summary>
        private void RemovePlayer(int player)
        {
            switch (player)
            {
                case 1: player_one_button.setStatus(FrameStatus.Waiting); Globals.options.playerActive[0] = false; playerOneEntered = 0; break;
                case 2: player_two_button.setStatus(FrameStatus.Waiting); Globals.options.playerActive[1] = false; playerTwoEntered = 0; break;
                case 3: player_three_button.setStatus(FrameStatus.Waiting); Globals.options.playerActive[2] = false; playerThreeEntered = 0; break;
                case 4: player_four_button.setStatus(FrameStatus.Waiting); Globals.options.playerActive[3] = false; playerFourEntered = 0; break;
            }
        }
        /// <summary>
        /// Joined humans, 0..4, summed from the four counters.
        /// </summary>
        private int RegisteredPlayers()
        {
            return playerOneEntered + playerTwoEntered + playerThreeEntered + playerFourEntered;
        }

        /// <summary>
        /// Per-frame logic: camera and title motion, bot-count limits, help-tab easing,
        /// first-controller detection, then input handling for the active player and join/leave
        /// input from the other pads on the join screen.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Runs before the input handling, so a page change made this frame starts moving the
            // camera on the next Update.
            BezInterpUpdate();

            // Caps bots so humans plus bots fit the allowed total of 3 in trial mode and 4
            // otherwise. With 2 humans in full mode, numAI is held to 0..2.
            Globals.options.numAI = (int)MathHelper.Clamp(Globals.options.numAI, 0, (Guide.IsTrialMode ? 3 : 4)-RegisteredPlayers());
            // With fewer than two humans the match needs at least one bot, so 0 bots is lifted to
            // 1; for example one human alone always gets at least one opponent.
            if (RegisteredPlayers() < 2 && Globals.options.numAI == 0)
                Globals.options.numAI = 1;

            // Eases each help tab toward 1 when it is the shown page and toward 0 otherwise;
            // DrawHelpScreen uses the value to drop and brighten the tab.
            for (int i = 0; i < 6; i++)
            {
                if (helpScreen == i + 1)
                {
                    // For nonzero tf this reduces to (4h + 1) / 5, moving h one fifth of the way
                    // to 1: 0 becomes 0.2, then 0.36, then 0.488.
                    helpTab[i] = (helpTab[i] * 4 * Globals.time.tf + Globals.time.tf) / (4 * Globals.time.tf + Globals.time.tf);
                }
                else
                {
                    // Tabs that are not shown shrink by a factor of 0.8 × tf each frame; with tf =
                    // 1, a tab at 1 falls to 0.8, then 0.64.
                    helpTab[i] *= 0.8f*Globals.time.tf;
                }
            }

            // If the game stops being a trial while Buy is highlighted, the highlight moves to
            // Play, because Buy is no longer drawn or reachable.
            if (selectedButton == Button.Buy && !Guide.IsTrialMode)
            {
                selectedButton = Button.PlayMenu;
                play_button.setStatus(FrameStatus.Actived);
            }

            // The first controller to send any event becomes Globals.activePlayer for all menu
            // input, and the lock keeps later events from taking over. The loop body runs at most
            // once.
            if (!Globals.activePlayerLocked)
            {
                foreach (ControlEvent e in Globals.controls.GetAllEvents())
                {
                    Globals.activePlayer = e.origin;
                    Globals.activePlayerLocked = true;
                    break;
                }
            }

            //títle
            titlePosition += titleInert * Globals.time.tf;
            // titleInert acts as a falling speed: it grows by 2 × tf each frame, so the title
            // accelerates downward.
            titleInert += 2 * Globals.time.tf;
            // Bounce at -100: the position is clamped, the speed is reversed and cut to 40%, and
            // once the reversed speed is under 4 it is zeroed so the title comes to rest. A hit at
            // speed 30 rebounds at -12.
            if (titlePosition > -100)
            {
                titlePosition = -100;
                titleInert *= -0.4f;
                if (Math.Abs(titleInert) < 4)
                {
                    titleInert = 0;
                }
            }

            if (menu == SubMenu.Main)
                titleAlpha = 1;
            else
                titleAlpha = 0.2f;

            // No menu input is handled while the system Guide overlay is open, so presses meant
            // for it do not also drive the menu.
            if (!Guide.IsVisible)
            {
                // Only the active player's controller drives navigation here; other pads are read
                // further down, and only on the join screen.
                foreach (ControlEvent e in Globals.controls.GetEvents(Globals.activePlayer))
                {
                    if (e.type == ControlEventType.ButtonPressed)
                    {
                        switch (e.button)
                        {
                            case Buttons.A:
                            case Buttons.Start:
                                {
                                    // Whether this press came on the player-select screen, before
                                    // it could open that screen.
                                    bool onPlayerSelect = menu == SubMenu.PlayGame;
                                    // The latch lets one A or Start press act once. It is cleared
                                    // only when the active pad's A button reads released.
                                    if (!aPressed)
                                    {
                                        // Outside the join screen, A and Start both act on the
                                        // highlighted button, so Start works like A in the menus.
                                        if (menu != SubMenu.PlayGame)
                                        {
                                            ActivateSelectedButton(Globals.activePlayer);
                                        }
                                        else
                                        {
                                            // On the join screen, Start from the active pad joins
                                            // that pad's slot; PlayerIndex One..Four is 0..3, so
                                            // adding 1 gives the 1..4 slot number RegisterPlayer
                                            // expects.
                                            if (e.button == Buttons.Start)
                                            {
                                                // In trial mode a slot is joined only while fewer
                                                // than two playerActive flags are set, which
                                                // enforces the two-player trial limit shown on this
                                                // page.
                                                if(Guide.IsTrialMode)
                                                {
                                                    int activePlayers = 0;
                                                    foreach(bool active in Globals.options.playerActive)
                                                    {
                                                        if(active)
                                                            activePlayers++;
                                                    }
                                                    if(activePlayers < 2)
                                                        RegisterPlayer((int)Globals.activePlayer + 1);
                                                }
                                                else
                                                    RegisterPlayer((int)Globals.activePlayer + 1);
                                            }
                                        }
                                        aPressed = true;
                                    }

                                    // Outside the aPressed latch, so a match starts on A whenever
                                    // at least one human has joined, though not on the press that
                                    // opened the screen. playerAmount is read before the flags are
                                    // cleared, so it holds the real count. Clearing them means the
                                    // screen starts empty next time.
                                    if (e.button == Buttons.A && onPlayerSelect && RegisteredPlayers() >= 1)
                                    {
                                        Globals.options.playerAmount = RegisteredPlayers();
                                        playerOneEntered = playerTwoEntered = playerThreeEntered = playerFourEntered = 0;
                                        Globals.screens.ChangeScreen("Loading");
                                    }
                                    break;
                                }
                            case Buttons.X:
                                {
                                    // X cycles the bot count on the join screen. The modulus is
                                    // one more than the most bots allowed; with one human in full
                                    // mode it is 4, so the count runs 1, 2, 3 and then 4 % 4 = 0,
                                    // which the next check lifts back to 1.
                                    if (menu == SubMenu.PlayGame)
                                    {
                                        Globals.options.numAI++;
                                        Globals.options.numAI %= (Guide.IsTrialMode ? 4 : 5) - RegisteredPlayers();
                                        if (RegisteredPlayers() < 2 && Globals.options.numAI == 0)
                                            Globals.options.numAI = 1;
                                    }
                                    break;
                                }
                            case Buttons.B:
                                {
                                    // B is handled in priority order: first it leaves slider
                                    // editing, then it unjoins the active player on the join
                                    // screen, then it goes from advanced settings back to the join
                                    // screen, and otherwise it goes to the parent page. Only one
                                    // branch runs per press.
                                    if (!bPressed)
                                    {
                                        if (editSlider == true)
                                        {
                                            editSlider = false;
                                            // Leaving edit mode turns the Pressed frame back to
                                            // Actived so the row shows as highlighted but not
                                            // edited.
                                            if (selectedButton == Button.SeasonTime) season_time_button.setStatus(FrameStatus.Actived);
                                            if (selectedButton == Button.KillLimit) kill_limit_button.setStatus(FrameStatus.Actived);
                                            if (selectedButton == Button.TimeLimit) time_limit_button.setStatus(FrameStatus.Actived);
                                            if (selectedButton == Button.MusicVolume) music_volume_button.setStatus(FrameStatus.Actived);
                                            if (selectedButton == Button.GameVolume) game_volume_button.setStatus(FrameStatus.Actived);
                                        }
                                        else if (new[] { playerOneEntered, playerTwoEntered, playerThreeEntered, playerFourEntered }[(int)Globals.activePlayer] == 1 && menu == SubMenu.PlayGame)
                                        {
                                            RemovePlayer((int)Globals.activePlayer + 1);
                                        }
                                        else if (menu == SubMenu.AdvSettings)
                                        {
                                            // Advanced settings goes back to the join screen, the
                                            // same page that 100 / 10 would give.
                                            menu = SubMenu.PlayGame;
                                            ChangeSubMenu(menu);
                                        }
                                        else if (menu != SubMenu.Main)
                                        {
                                            // Parent page by the SubMenu numbering: PlayGame 10,
                                            // Help 11 and Settings 12 all give 1, which is Main.
                                            // Main is excluded because it has no parent.
                                            menu = (SubMenu)((int)menu / 10);
                                            ChangeSubMenu(menu);
                                        }

                                        bPressed = true;
                                    }
                                    break;
                                }
                            case Buttons.DPadUp:
                            case Buttons.LeftThumbstickUp:
                                {
                                    // Up navigation needs both a released latch and no active
                                    // slider edit, so it cannot move the highlight away from a
                                    // slider being adjusted.
                                    if (!upPressed && !editSlider)
                                    {
                                        ChangeSelectedButton(1);
                                        upPressed = true;
                                    }
                                    break;
                                }
                            case Buttons.DPadDown:
                            case Buttons.LeftThumbstickDown:
                                {
                                    // On the join screen, D-pad down opens advanced settings in
                                    // the full game only. The thumbstick or a trial game falls
                                    // through to ChangeSelectedButton, which has no case for
                                    // PlayGame. This shortcut is not latched.
                                    if (menu == SubMenu.PlayGame && e.button == Buttons.DPadDown && !Guide.IsTrialMode)
                                    {
                                        menu = SubMenu.AdvSettings;
                                        ChangeSubMenu(menu);
                                    }
                                    else if (!downPressed && !editSlider)
                                    {
                                        ChangeSelectedButton(0);
                                        downPressed = true;
                                    }
                                    break;
                                }
                            // Left either lowers the slider being edited by one step or turns the
                            // help page back, wrapping from page 1 to page 6.
                            case Buttons.DPadLeft:
                                {
                                    if (editSlider == true)
                                    {
                                        ChangeSliderValue(-1);
                                    }
                                    else if (menu == SubMenu.Help)
                                    {
                                        helpScreen--;
                                        if (helpScreen < 1) helpScreen = 6;
                                    }
                                    break;
                                }
                            // The triggers flip help pages only on the Help page; the wrap checks
                            // run on any page but only change helpScreen when it is out of range.
                            case Buttons.LeftTrigger:
                                {
                                    if (menu == SubMenu.Help)
                                        helpScreen--;
                                    if (helpScreen < 1) helpScreen = 6;
                                    break;
                                }
                            case Buttons.RightTrigger:
                                {
                                    if (menu == SubMenu.Help)
                                        helpScreen++;
                                    if (helpScreen > 6) helpScreen = 1;
                                    break;
                                }
                            case Buttons.DPadRight:
                                {
                                    if (editSlider == true)
                                    {
                                        ChangeSliderValue(1);
                                    }
                                    else if (menu == SubMenu.Help)
                                    {
                                        helpScreen++;
                                        if (helpScreen > 6) helpScreen = 1;
                                    }
                                    break;
                                }
                        }
                    }
                }
                // Latches are released by polling the live pad state once the events are
                // processed, so a press and its release in the same frame still re-arm the button.
                if (GamePad.GetState(Globals.activePlayer).Buttons.A == ButtonState.Released)
                    aPressed = false;
                if (GamePad.GetState(Globals.activePlayer).Buttons.B == ButtonState.Released)
                    bPressed = false;
                if (GamePad.GetState(Globals.activePlayer).DPad.Up == ButtonState.Released)
                    upPressed = false;
                if (GamePad.GetState(Globals.activePlayer).DPad.Down == ButtonState.Released)
                    downPressed = false;
                // While editing, the thumbstick adjusts the slider every frame, scaled by 0.6, on
                // top of any D-pad steps taken above.
                if (editSlider == true)
                {
                    ChangeSliderValue(GamePad.GetState(Globals.activePlayer).ThumbSticks.Left.X * 0.6f);
                }
            }

            // On the join screen every other pad can join with Start or leave with B, so several
            // players can join at once while the active pad runs the menu.
            if (menu == SubMenu.PlayGame)
            {
                // Walks PlayerIndex One through Four inclusive, skipping the active pad, whose
                // Start and B were already handled above.
                for (PlayerIndex index = PlayerIndex.One; index < PlayerIndex.Four + 1; index++)
                {
                    if (index != Globals.activePlayer)
                    {
                        foreach (ControlEvent e in Globals.controls.GetEvents(index))
                        {
                            if (e.type == ControlEventType.ButtonPressed)
                            {
                                switch (e.button)
                                {
                                    // Same trial-mode two-player cap as the active pad's Start
                                    // path, counted from the shared playerActive flags.
                                    case Buttons.Start:
                                        if(Guide.IsTrialMode)
                                        {
                                            int activePlayers = 0;
                                            foreach(bool active in Globals.options.playerActive)
                                            {
                                                if(active)
                                                    activePlayers++;
                                            }
                                            if(activePlayers < 2)
                                                RegisterPlayer((int)index + 1);
                                        }
                                        else
                                            RegisterPlayer((int)index + 1);
                                        break;
                                    // RemovePlayer is safe to call for a slot that never joined,
                                    // so B on an idle pad leaves the state unchanged.
                                    case Buttons.B: RemovePlayer((int)index + 1); break;
                                }
                            }
                        }
                    }
                }

            }


            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the scrolled background and the bobbing title, then either the press-start overlay
        /// or the current page, then the selection marker, all in one SpriteBatch begin/end pair.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Drawing the background at -position makes the camera offset look like the view
            // moving over the image.
            Globals.spriteBatch.Draw(Globals.data.I_Menu, -position, Color.White);
            // The title fades with distance from the main-menu spot: fully opaque there, and a
            // camera 50 px away gives 1 - 0.5 = 0.5, reaching 0 at 100 px.
            titleAlpha = 1f - Vector2.Distance(new Vector2(30, 460), position) * 0.01f;

            // The title hangs at (750, titlePosition), bobs on two sine/cosine waves (22 px
            // sideways, 11 px up and down at twice the rate), and shifts with the camera so it
            // scrolls off with the background.
            Globals.spriteBatch.Draw(Globals.data.Title, new Vector2(750, titlePosition) + new Vector2(22 * (float)Math.Sin(Globals.time.time * 1.5f), 11 * (float)Math.Cos(Globals.time.time * 3)) + new Vector2(30, 460) - position, new Color(1, 1, 1, titleAlpha));
            // Until a controller is locked, only the overlay is drawn; DrawPressStart ends the
            // sprite batch itself because this early return skips the End, and base.Draw, below.
            if (Globals.activePlayerLocked == false)
            {
                this.DrawPressStart();
                return;
            }

            switch (menu)
            {
                case SubMenu.Main:
                    {
                        play_button.DrawFrame();
                        settings_button.DrawFrame();
                        help_button.DrawFrame();
                        quit_button.DrawFrame();
                        if(Guide.IsTrialMode)
                        {
                            buy_button.DrawFrame();
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Trial Mode", new Vector2(850, 500), Color.Red);
                        }

                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Play Game", new Vector2(300, 195), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Settings", new Vector2(250, 295), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Help", new Vector2(330, 390), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Quit", new Vector2(270, 495), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        
                        if(Guide.IsTrialMode)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Buy", new Vector2(330, 595), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        }

                        break;
                    }
                case SubMenu.Settings:
                    {
                        // Called every frame the Settings page is drawn, so audio is driven with
                        // argument 0 while this page is shown.
                        Globals.audio.UpdateSeasonMusic(0);
                        music_volume_button.DrawFrame();
                        game_volume_button.DrawFrame();
                        show_date_button.DrawFrame();
                        Globals.spriteBatch.Draw(Globals.data.M_Slidebar, S_rectangle1, Color.White);
                        Globals.spriteBatch.Draw(Globals.data.M_Slidebar, S_rectangle2, Color.White);

                        // The marker's X is the volume divided by the max-min span, times the 548
                        // px bar width, offset from 365. A value equal to half the span puts it at
                        // 365 + 274 = 639.
                        Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, new Vector2(365 + (Globals.options.musicVolume / (Globals.options.musicVolumeMax - Globals.options.musicVolumeMin)) * 548, 210), Color.White);
                        Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, new Vector2(365 + (Globals.options.soundVolume / (Globals.options.soundVolumeMax - Globals.options.soundVolumeMin)) * 548, 310), Color.White);

                        if (Globals.options.showDateInGame == true)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Checked, new Vector2(400, 405), Color.White);
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Yes", new Vector2(490, 410), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Unchecked, new Vector2(400, 405), Color.White);
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "No", new Vector2(490, 410), Color.White);
                        }

                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Music Volume", new Vector2(195, 275), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Game Volume", new Vector2(195, 375), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Show Date", new Vector2(195, 475), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);

                        // Source rectangle at X 1038 on the controller sheet, drawn next to the
                        // "Back" label; the same crop marks joined slots and sliders being edited
                        // elsewhere.
                        Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 0, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Back", new Vector2(277, 160), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        break;
                    }
                case SubMenu.PlayGame:
                    {
                        // Only player one's frame draws a box on this page; the other three slots
                        // are shown through the controller icons below.
                        player_one_button.DrawFrameBox();

                        if (Guide.IsTrialMode)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Only 2 players can play in trial mode", new Vector2(350, 10), Color.Red);

                        }
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Player One", new Vector2(460, 150), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Player Two", new Vector2(705, 150), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Player Three", new Vector2(460, 410), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Player Four", new Vector2(705, 410), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        // Each slot shows the crop at X 878 while empty and the crop at X 1038
                        // once joined, read from the playerXEntered counters.
                        if (playerOneEntered == 0)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(440, 100, 77, 185), new Rectangle(878, 1, 77, 185), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(440, 100, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        }
                        if (playerTwoEntered == 0)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(685, 100, 77, 185), new Rectangle(878, 1, 77, 185), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(685, 100, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        }
                        if (playerThreeEntered == 0)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(440, 360, 77, 185), new Rectangle(878, 1, 77, 185), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(440, 360, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        }
                        if (playerFourEntered == 0)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(685, 360, 77, 185), new Rectangle(878, 1, 77, 185), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(685, 360, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        }
                        // The start prompt is drawn grayed until at least one human has joined,
                        // matching the RegisteredPlayers() >= 1 condition that lets A start a
                        // match in Update.
                        if (RegisteredPlayers() >= 1)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(570, 210, 85, 185), new Rectangle(712, 1, 85, 185), Color.White);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(570, 210, 85, 185), new Rectangle(712, 1, 85, 185), Color.Gray);
                        }

                        Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 0, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Back", new Vector2(277, 160), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(880, 520, 77, 185), new Rectangle(797, 1, 77, 185), Color.White);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Bots: " + Globals.options.numAI.ToString(), new Vector2(1000, 600), Color.White, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 1f);
                        // In trial mode the advanced-settings entry is grayed with a lock image,
                        // matching Update, which only allows D-pad down into that page in the full
                        // game.
                        if (Guide.IsTrialMode)
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 500, 183, 185), new Rectangle(154, 1, 183, 185), Color.Gray);
                            Globals.spriteBatch.Draw(Globals.data.I_Locked, new Rectangle(95, 490, 190, 190), Color.White);
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Game Settings", new Vector2(377, 655), Color.Gray, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 500, 183, 185), new Rectangle(154, 1, 183, 185), Color.White);
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Game Settings", new Vector2(377, 655), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        }
                        break;
                    }
                case SubMenu.AdvSettings :
                    {
                        season_time_button.DrawFrame();
                        southern_hemishphere_button.DrawFrame();
                        kill_limit_button.DrawFrame();
                        kill_win_button.DrawFrame();
                        time_limit_button.DrawFrame();
                        Globals.spriteBatch.Draw(Globals.data.M_Slidebar, S_rectangle1, Color.White);
                        Globals.spriteBatch.Draw(Globals.data.M_Slidebar, S_rectangle3, Color.White);
                        Globals.spriteBatch.Draw(Globals.data.M_Slidebar, S_rectangle4, Color.White);

                        // This local hides the camera field inside this case. It holds the slider
                        // fraction (value - min) / (max - min), which Lerp maps onto 370..910 px;
                        // a season time midway between its bounds draws at 640.
                        float position = (Globals.options.seasonTime - Globals.options.seasonTimeMin) / (Globals.options.seasonTimeMax - Globals.options.seasonTimeMin);
                        Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, new Vector2(MathHelper.Lerp(370, 910, position), 210), Color.White);

                        // Both sides are cast to float so the kill-limit fraction is not cut to 0
                        // or 1 by integer division.
                        position = (float)(Globals.options.killLimit - Globals.options.killLimitMin) / (float)(Globals.options.killLimitMax - Globals.options.killLimitMin);
                        Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, new Vector2(MathHelper.Lerp(370, 910, position), 510), Color.White);

                        position = (Globals.options.timeLimit - Globals.options.timeLimitMin) / (Globals.options.timeLimitMax - Globals.options.timeLimitMin);
                        Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, new Vector2(MathHelper.Lerp(370, 910, position), 610), Color.White);

                        if(Globals.options.SouthernHemisphere == true)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Southern Hemisphere", new Vector2(440, 310), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Northern Hemisphere", new Vector2(440, 310), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }


                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Season Length", new Vector2(195, 275), Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Hemisphere", new Vector2(220, 390), Color.White, 0, new Vector2(100, 100), 0.8f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Game Type", new Vector2(140, 410), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, Globals.options.killWin ? "Score Limit" : "Time Limit", new Vector2(440, 410), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Score Limit", new Vector2(195, 575), Globals.options.killWin ? Color.White : new Color(0.25f, 0.25f, 0.25f, 0.25f), 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Time Limit", new Vector2(195, 675), Globals.options.killWin ? new Color(0.25f, 0.25f, 0.25f, 0.25f) : Color.White, 0, new Vector2(100, 100), 0.6f, SpriteEffects.None, 1f);


                        // Formats seconds as mm:ss; a season time of 125 gives "02:05".
                        string t = String.Format("{0:00}", (int)(Globals.options.seasonTime / 60)) + ":" + String.Format("{0:00}", (int)(Globals.options.seasonTime % 60));
                        // Half the measured text size, truncated to whole pixels, is used as the
                        // origin so the string is centered on the given point without landing on a
                        // half pixel.
                        Vector2 pos = Globals.data.F_chubby40.MeasureString(t) / 2;
                        pos.X = (int)(pos.X);
                        pos.Y = (int)(pos.Y);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, t, new Vector2(680, 240), Color.White, 0, pos, 1, SpriteEffects.None, 1f);

                        // Singular only for exactly 1: 1 gives "1 point" and 3 gives "3 points".
                        t = Globals.options.killLimit + (Globals.options.killLimit == 1 ? " point" : " points");
                        pos = Globals.data.F_chubby40.MeasureString(t) / 2;
                        pos.X = (int)(pos.X);
                        pos.Y = (int)(pos.Y);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, t, new Vector2(675, 548), Color.White, 0, pos, 1, SpriteEffects.None, 1f);

                        t = String.Format("{0:00}", (int)(Globals.options.timeLimit / 60)) + ":" + String.Format("{0:00}", (int)(Globals.options.timeLimit % 60));
                        pos = Globals.data.F_chubby40.MeasureString(t) / 2;
                        pos.X = (int)(pos.X);
                        pos.Y = (int)(pos.Y);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, t, new Vector2(675, 648), Color.White, 0, pos, 1, SpriteEffects.None, 1f);


                        Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 0, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Back", new Vector2(277, 160), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        break;
                    }
                case SubMenu.Help:
                    {
                        Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(100, 0, 77, 185), new Rectangle(1038, 1, 77, 185), Color.White);
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Back", new Vector2(277, 160), Color.White, 0, new Vector2(100, 100), 0.9f, SpriteEffects.None, 1f);
                        DrawHelpScreen();
                        break;
                    }
            }

            // Drawn after every page's contents so the selection marker sits on top of them.
            this.DrawAButton();

            Globals.spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Dims the whole screen and prompts for input, then ends the SpriteBatch opened by Draw,
        /// since Draw returns right after calling this.
        /// </summary>
        private void DrawPressStart()
        {
            // Stretches the white texture over the full screen, tinted to 75% opaque black.
            Globals.spriteBatch.Draw(Globals.data.white, new Rectangle(0, 0, Globals.SCREEN_WIDTH, Globals.SCREEN_HEIGHT), new Color(0f, 0f, 0f, 0.75f));
            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Press Any Button", new Vector2(400, 400), Color.White);
            Globals.spriteBatch.End();
        }

        // Help Menu

        string[] story_lines;
        string[] seasons_lines;
        string[] frogs_lines;
        string[] controls_lines;
        string[] powerups_lines;
        string[] credits_lines;

        /// <summary>
        /// Per-tab easing values, 0..1, written by Update and read by DrawHelpScreen.
        /// </summary>
        float[] helpTab;

        /// <summary>
        /// Draws the help frame, the six page tabs, the page title and the current page's text
        /// lines, with the Controls page also showing controller icons.
        /// </summary>
        private void DrawHelpScreen()
        {
            Globals.spriteBatch.Draw(Globals.data.M_LeafFrame, new Vector2(50, 125), Color.White);

            // Page 1, or any value not matched below, keeps the "Story" title.
            string title = "Story";
            if (helpScreen == 2) title = "Seasons";
            if (helpScreen == 3) title = "Frogs";
            if (helpScreen == 4) title = "Controls";
            if (helpScreen == 5) title = "Powerups";
            if (helpScreen == 6) title = "Credits";

            for (int i = 0; i < 6; i++)
            {
                // Tabs sit 100 px apart starting at X 500; the shown tab drops by up to 40 px as
                // its helpTab value rises toward 1.
                Vector2 position = new Vector2(500 + (i * 100), 25 + helpTab[i] * 40);
                // Brightness runs from 0.5 for an idle tab up to 1.5 for the fully raised one, and
                // the same value sets the alpha.
                float col = helpTab[i] + 0.5f;
                Color c = new Color(col, col, col, col);
                Globals.spriteBatch.Draw(Globals.data.M_SlideIndicator, position, c);
                // Each tab's icon is the i-th 64 × 64 cell of the tab sheet, so sheet order must
                // match page order.
                Globals.spriteBatch.Draw(Globals.data.M_HelpTabs, position, new Rectangle(i * 64, 0, 64, 64), c);
            }
            
            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, title, new Vector2(250, 300), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);

            // Vertical offset for the next text line; each line adds 50 px below the first at Y
            // 400.
            int yy = 0;

            switch (helpScreen)
            {
                case 1:
                    {
                        foreach (string line in story_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            yy += 50;
                        }
                        break;
                    }
                case 2:
                    {
                        foreach (string line in seasons_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            yy += 50;
                        }
                        break;
                    }
                case 3:
                    {
                        foreach (string line in frogs_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            yy += 50;
                        }
                        break;
                    }
                case 4:
                    {
                        foreach (string line in controls_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            // The icons are drawn at fixed positions on every pass of the line
                            // loop, so they land in the same place each time regardless of yy,
                            // beside the blank spacer lines.
                            Globals.spriteBatch.Draw(Globals.data.M_LeftThumbstick, new Vector2(530, 270), Color.White);
                            Globals.spriteBatch.Draw(Globals.data.I_G_PoisonCloud, new Vector2(310, 505), Color.White);
                            Globals.spriteBatch.Draw(Globals.data.M_A, new Vector2(480, 390), Color.White);
                            Globals.spriteBatch.Draw(Globals.data.M_X, new Vector2(520, 490), Color.White);
                            yy += 50;
                        }
                        break;
                    }
                case 5:
                    {
                        foreach (string line in powerups_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            yy += 50;
                        }
                        break;
                    }
                case 6:
                    {
                        foreach (string line in credits_lines)
                        {
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, line, new Vector2(280, 400 + yy), Color.White, 0, new Vector2(100, 100), 1, SpriteEffects.None, 1f);
                            yy += 50;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws a marker beside the highlighted row of the current page. Rows with sliders use the
        /// X 1038 crop while editSlider is set and the X 878 crop otherwise. Help and PlayGame have
        /// no case, so no marker is drawn there.
        /// </summary>
        private void DrawAButton()
        {
            switch (menu)
            {
                case SubMenu.Main:
                    {
                        switch (selectedButton)
                        {
                            case Button.PlayMenu:     
                                // The 77 × 185 source crop is drawn at 38 × 92, about half size.
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(420,115,38,92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.SettingsMenu: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(360,215,38,92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.HelpMenu: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(410,315,38,92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.Quit: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(365,415,38,92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.Buy: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(400,520,38,92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                        }
                        break;
                    }
                case SubMenu.Settings:
                    {
                        switch (selectedButton)
                        {
                            case Button.MusicVolume:
                                // Switching crops while editSlider is set shows whether left and
                                // right now adjust the value or the row is only highlighted.
                                if (editSlider)
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 215, 38, 92), new Rectangle(1038, 1, 77, 185), Color.White);
                                else
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 215, 38, 92), new Rectangle(878, 1, 77, 185), Color.White);
                                break;
                            case Button.GameVolume:
                                if(editSlider)
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 315, 38, 92), new Rectangle(1038, 1, 77, 185), Color.White);
                                else
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 315, 38, 92), new Rectangle(878, 1, 77, 185), Color.White);
                                break;
                            case Button.ShowDate: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 415, 38, 92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                        }
                        break;
                    }
                case SubMenu.AdvSettings:
                    {
                        switch (selectedButton)
                        {
                            case Button.SeasonTime:
                                if(editSlider)
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 215, 38, 92), new Rectangle(1038, 1, 77, 185), Color.White);
                                else
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 215, 38, 92), new Rectangle(878, 1, 77, 185), Color.White);
                                break;
                            case Button.SouthernHemishphere: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 315, 38, 92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.KillWin: 
                                Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 415, 38, 92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.KillLimit:
                                if (editSlider)
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 515, 38, 92), new Rectangle(1038, 1, 77, 185), Color.White);
                                else
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 515, 38, 92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                            case Button.TimeLimit:
                                if (editSlider)
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 615, 38, 92), new Rectangle(1038, 1, 77, 185), Color.White);
                                else
                                    Globals.spriteBatch.Draw(Globals.data.M_Controller, new Rectangle(345, 615, 38, 92), new Rectangle(878, 1, 77, 185), Color.White); 
                                break;
                        }
                        break;
                    }
            }
        }

    }
}
