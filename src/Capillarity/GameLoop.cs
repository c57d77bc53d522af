/*
 * Runs a tilt-steered game in which a cell travels through a scrolling tube of generated wall
 * strips, with title, scores, settings and help screens around it. XNA calls Initialize, which
 * sets up the game state, the walls and the cell, and then LoadContent, which fills Assets. After
 * that, Update and Draw run every frame and each switches on _gameScreen to the handler for the
 * current screen. During play, UpdateGame advances _state.DistanceY, keeps a window of three
 * strips ahead of the cell, and moves the cell by the VelocityX that the accelerometer handler
 * sets. Touches pause, continue or restart the game, and CollisionDetection ends it. Scores, the
 * vibrate flag and the play count are kept in SavedSettings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Devices.Sensors;
using Microsoft.Advertising.Mobile.Xna;


namespace Capillarity
{
    public class GameLoop : Game
    {
        /// <summary>
        /// Upper bound for the cell's forward speed. VelocityY is raised by 1 only while it is
        /// below this value.
        /// </summary>
        private const int MAX_VELOCITY = 12;
        /// <summary>
        /// Back-buffer size. The height is also the distance covered by one wall strip, and the
        /// width bounds the cell's X.
        /// </summary>
        private const int SCREEN_HEIGHT = 800;
        private const int SCREEN_WIDTH = 480;
        /// <summary>
        /// TrialLimitReached reports true once PlayCount exceeds this value, which blocks Play and
        /// Restart in trial mode.
        /// </summary>
        private const int MAX_TRIAL_MODE_PLAYS = 30;
        
        /// <summary>
        /// Set by CollisionDetection. It freezes movement, shows the Game Over popup and lets the
        /// next tap restart.
        /// </summary>
        private bool _collided;
        private bool _paused;
        /// <summary>
        /// Edge latch shared by the title, settings and game touch handlers, so only the first
        /// frame of a touch acts. It clears when no finger is down.
        /// </summary>
        private bool _touching;
        /// <summary>
        /// Keeps a finished game's score from being added to the leaderboard more than once.
        /// </summary>
        private bool _updatedLeaderboard;
        /// <summary>
        /// The number of strips built at the start and the running total of strips generated.
        /// UpdateGame compares DistanceY / 800 + _preloadedStripCount against _stripCount to decide
        /// when to add the next strip.
        /// </summary>
        private int _preloadedStripCount;
        private int _stripCount;
        /// <summary>
        /// Midpoint of the seed row's walls, (150 + 300) / 2 = 225. InitializeCell uses it as the
        /// cell's starting X.
        /// </summary>
        private float _centerStartX;
        private GameScreen _gameScreen;
        private GraphicsDeviceManager _graphics;
        private SpriteBatch _spriteBatch;
        private Accelerometer _accelerometer;
        private Cell _cell;
        private Level _level;
        private GameState _state;
        private WallStrip _menuWallStrip;
        private WallStripGenerator _generator;
        private AdGameComponent _adComponent;
        private DrawableAd _ad;
        private List<WallStrip> _wallStrips;

        public GameLoop()
        {
            _graphics = new GraphicsDeviceManager(this);
            _graphics.IsFullScreen = true;

            Guide.IsScreenSaverEnabled = false;
            Content.RootDirectory = "Content";
            // 333333 ticks of 100 ns each is about 33.3 ms, so Update is targeted at roughly 30
            // calls per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            _graphics.PreferredBackBufferWidth = SCREEN_WIDTH;
            _graphics.PreferredBackBufferHeight = SCREEN_HEIGHT;

            // AdGameComponent.Current is read on the next line, so this Initialize call has to
            // come first.
            AdGameComponent.Initialize(this, "YOUR_AD_APPLICATION_ID");

            _adComponent = AdGameComponent.Current;
            Components.Add(_adComponent);
        }

        protected override void Initialize()
        {
            // XNA's base.Initialize calls LoadContent. Running InitializeVariables first means
            // Assets' dictionaries already exist when LoadContent adds fonts and textures to them.
            InitializeVariables();
            base.Initialize();
        }

        private void InitializeVariables()
        {
            // _ad is still null at this point, so SetAdVisible does nothing here and only
            // _gameScreen is set.
            SetGameScreen(GameScreen.Title);
            GenerateMenuWall();
            _collided = false;
            _level = new Level();
            _level.Number = 1;
            _level.SplitChance = .1f;
            _level.TaperChance = .01f;
            // The order matters. InitializeCell reads _state and _centerStartX, which
            // InitializeState and GenerateWalls set, so both must run before it.
            InitializeState();
            Assets.Initialize();
            LoadLeaderboard();
            GenerateWalls();
            InitializeCell();
        }

        private void InitializeState()
        {
            _state = new GameState();
            AnimatedTexture heartTexture = new AnimatedTexture(Vector2.Zero, 0.0f, 1f, .5f);
            heartTexture.Load(this.Content, "heartbeatstrip", 6, 1);
            _state.HeartTexture = heartTexture;
            // Removing the handler before adding it keeps it from being attached twice to the same
            // GameState.
            _state.Heartbeat -= new GameState.HeartbeatHandler(_state_Heartbeat);
            _state.Heartbeat += new GameState.HeartbeatHandler(_state_Heartbeat);
        }

        private bool TrialLimitReached()
        {
            bool limitReached = false;

            // For example, with a PlayCount of 30 the limit is not reached, while at 31 it is.
            // PlayCount rises once per ended game in CollisionDetection.
            if(Guide.IsTrialMode && SavedSettings.PlayCount > MAX_TRIAL_MODE_PLAYS)
            {
                limitReached = true;
            }

            return limitReached;
        }

        private void _state_Heartbeat()
        {
            if(SavedSettings.Vibrate)
            {
                // Each heartbeat event from GameState gives a 200 ms vibration, but only when the
                // player has left Vibrate on.
                Microsoft.Devices.VibrateController.Default.Start(TimeSpan.FromMilliseconds(200));
            }
        }

        private void LoadLeaderboard()
        {
            SavedSettings.Load();
        }

        private void InitializeCell()
        {
            // The cell is placed 100 px above the bottom edge (Y = 700). That same 100 becomes
            // MaxWaveHeight and, in UpdateGame, the gap that the wave must reach.
            int cellHeight = 100;
            _cell = new Cell();
            _cell.X = _centerStartX;
            _cell.Y = SCREEN_HEIGHT - cellHeight;
            _state.MaxWaveHeight = cellHeight;
            AnimatedTexture texture = new AnimatedTexture(Vector2.Zero, 0.0f, 1f, .5f);
            texture.Load(this.Content, "cellstrip", 24, 10);
            _cell.CellTexture = texture;
        }

        /// <summary>
        /// Builds a fresh three-strip window. Each strip is generated from the previous strip's
        /// EndRow, so the tube stays continuous across strip boundaries. Only the first strip gets
        /// true as its second argument.
        /// </summary>
        private void GenerateWalls()
        {
            _generator = new WallStripGenerator();
            _wallStrips = new List<WallStrip>();
            Wall leftWall = new Wall();
            Wall rightWall = new Wall();
            // The seed row sits 10 px above the top with walls at X 150 and 300. These values fix
            // the tube's starting opening and the cell's starting X.
            leftWall.GeneratedX = 150;
            leftWall.GeneratedY = -10;
            rightWall.GeneratedX = 300;
            rightWall.GeneratedY = -10;
            _centerStartX = (leftWall.GeneratedX + rightWall.GeneratedX) / 2;
            TubeSegment ts = new TubeSegment();
            ts.LeftWall = leftWall;
            ts.RightWall = rightWall;
            WallRow seedRow = new WallRow();
            seedRow.TubeSegments.Add(ts);
            WallStrip firstStrip = _generator.Generate(seedRow, true);
            WallStrip secondStrip = _generator.Generate(firstStrip.EndRow, false);
            WallStrip thirdStrip = _generator.Generate(secondStrip.EndRow, false);
            _wallStrips.Add(firstStrip);
            _wallStrips.Add(secondStrip);
            _wallStrips.Add(thirdStrip);
            // Both counts start at 3, so the first new strip is added once DistanceY reaches 800,
            // where 800 / 800 + 3 = 4 > 3.
            _stripCount = 3;
            _preloadedStripCount = 3;
            // A new accelerometer is created and started each time walls are generated, which
            // includes every Restart. Its readings drive _cell.VelocityX.
            _accelerometer = new Accelerometer();
            _accelerometer.ReadingChanged -= new EventHandler<AccelerometerReadingEventArgs>(_accelerometer_ReadingChanged);
            _accelerometer.ReadingChanged += new EventHandler<AccelerometerReadingEventArgs>(_accelerometer_ReadingChanged);
            _accelerometer.Start();
        }

        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            LoadFont("PopupHeader"); 
            LoadFont("PopupText"); 
            LoadFont("ScoreText"); 
            LoadFont("TitleHeader"); 
            LoadFont("TitleText"); 
            LoadTexture("background"); 
            LoadTexture("cell"); 
            LoadTexture("heart"); 
            LoadTexture("mainbackground"); 
            LoadTexture("popup"); 
            LoadTexture("wall");
            LoadTexture("wavebackground"); 
            // The ad occupies the bottom 80 px of the 800 px screen (y 720 to 800) across the full
            // viewport width.
            _ad = _adComponent.CreateAd("YOUR_AD_UNIT_ID", new Rectangle(0, 720, GraphicsDevice.Viewport.Bounds.Width, 80));
        }

        /// <summary>
        /// Builds one strip from a seed row at Y 0. The title, settings, scores and help screens
        /// draw it behind their popups. Its DistanceY is never updated, so it stays still.
        /// </summary>
        private void GenerateMenuWall()
        {
            WallStripGenerator wsg = new WallStripGenerator();
            _menuWallStrip = new WallStrip();
            Wall leftWall = new Wall();
            Wall rightWall = new Wall();
            leftWall.GeneratedX = 150;
            leftWall.GeneratedY = 0;
            rightWall.GeneratedX = 300;
            rightWall.GeneratedY = 0;

            TubeSegment ts = new TubeSegment();
            ts.LeftWall = leftWall;
            ts.RightWall = rightWall;
            WallRow seedRow = new WallRow();
            seedRow.TubeSegments.Add(ts);

            _menuWallStrip = wsg.Generate(seedRow, false);
        }

        private void LoadFont(string name)
        {
            Assets.AddFont(name, Content.Load<SpriteFont>(name));
        }

        private void LoadTexture(string name)
        {
            Assets.AddTexture(name, Content.Load<Texture2D>(name));
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Back saves settings first. From the Game, Help, Scores or Settings screen it returns to
        /// Title, and from Title it exits. Leaving Game this way does not reset the run, so
        /// choosing Play again resumes the same game.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                SavedSettings.Save();
                switch(_gameScreen)
                {
                    case GameScreen.Game:
                        SetGameScreen(GameScreen.Title);
                        break;
                    case GameScreen.Help:
                        SetGameScreen(GameScreen.Title);
                        break;
                    case GameScreen.Scores:
                        SetGameScreen(GameScreen.Title);
                        break;
                    case GameScreen.Settings:
                        SetGameScreen(GameScreen.Title);
                        break;
                    default:
                        Exit();
                        break;
                }
            }

            // Help and Scores have no update branch, so they respond only to Back.
            switch (_gameScreen)
            {
                case GameScreen.Game:
                    UpdateGame(gameTime);
                    break;
                case GameScreen.Settings:
                    UpdateSettings(gameTime);
                    break;
                case GameScreen.Title:
                    UpdateTitle(gameTime);
                    break;
            }

            base.Update(gameTime);
        }

        private void UpdateTitle(GameTime gameTime)
        {
            TouchCollection tc = TouchPanel.GetState();

            // A tap counts only on the frame the touch starts. The X band 100 to 380 matches the
            // 280 px popup drawn at X 100.
            if (!_touching && tc.Count > 0)
            {
                _touching = true;
                Vector2 position = tc[0].Position;

                if (position.X >= 100 && position.X <= 380)
                {
                    // The Y bands line up with DrawTitle's text rows at 298, 368, 438 and 508 and
                    // with the buy box at 608 to 708. A tap in the Play band while the trial limit
                    // is reached fails every branch and does nothing, as does a tap in the gap
                    // from 579 to 607.
                    if (position.Y >= 288 && position.Y <= 358 && !TrialLimitReached()) //play
                    {
                        SetGameScreen(GameScreen.Game);
                    }
                    else if (position.Y >= 359 && position.Y <= 428) //scores
                    {
                        SetGameScreen(GameScreen.Scores);
                    }
                    else if (position.Y >= 429 && position.Y <= 498) //settings
                    {
                        SetGameScreen(GameScreen.Settings);
                    }
                    else if (position.Y >= 499 && position.Y <= 578) //help
                    {
                        SetGameScreen(GameScreen.Help);
                    }
                    else if (position.Y >= 608 && position.Y <= 708 && Guide.IsTrialMode) //buy full game
                    {
                        Guide.ShowMarketplace(PlayerIndex.One);
                    }
                }
            }
            else if (tc.Count == 0)
            {
                _touching = false;
            }
        }

        private void UpdateSettings(GameTime gameTime)
        {
            TouchCollection tc = TouchPanel.GetState();

            if (!_touching && tc.Count > 0)
            {
                _touching = true;
                Vector2 position = tc[0].Position;

                if (position.X >= 100 && position.X <= 380)
                {
                    // Only the band around the "Vibrate" line at y 298 responds. Each tap flips
                    // the flag and saves it right away.
                    if(position.Y >= 288 && position.Y <= 358)
                    {
                        SavedSettings.Vibrate = !SavedSettings.Vibrate;
                        SavedSettings.Save();
                    }
                }
            }
            else if (tc.Count == 0)
            {
                _touching = false;
            }
        }

        private void UpdateGame(GameTime gameTime)
        {
            // Movement and scrolling stop while the game is paused or has ended. Touch handling
            // and collision detection below still run every frame.
            if (!_collided && !_paused)
            {
                float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
                _cell.CellTexture.UpdateFrame(seconds);
                _state.Update(gameTime);
                // With the cell at Y 700, difference is 100. When the wave height reaches that,
                // the cell moves 2 px further this frame. VelocityY is truncated to an int before
                // it is added.
                int difference = SCREEN_HEIGHT - (int)_cell.Y;
                int dy = (int)_cell.VelocityY;

                if(_state.WaveHeight >= difference)
                {
                    dy += 2;
                }
                _state.DistanceY += dy;

                // DistanceY is an int, so the division is whole-screen steps. For example, at
                // DistanceY 1600 the test is 2 + 3 = 5 > 4, so the fifth strip is added. At most
                // one strip is added per frame.
                if (_state.DistanceY > 0 && _state.DistanceY / SCREEN_HEIGHT + _preloadedStripCount > _stripCount)
                {
                    AddWallStrip();
                    // The speed rises by 1 each time the strip total reaches a multiple of 4 (4,
                    // 8, 12 and so on), until it hits MAX_VELOCITY.
                    if(_cell.VelocityY < MAX_VELOCITY && _stripCount % 4 == 0)
                    {
                        _cell.VelocityY += 1f;
                    }
                }

                // Every strip gets the same DistanceY and state, so they scroll together. Each
                // strip's own start-row GeneratedY offsets where it draws.
                foreach (WallStrip strip in _wallStrips)
                {
                    strip.DistanceY = _state.DistanceY;
                    strip.State = _state;
                }

                float newX = _cell.VelocityX + _cell.X;

                // A move is applied only if the new X stays strictly between 0 and 480. Otherwise
                // the cell keeps its X for this frame.
                if(newX > 0 && newX < SCREEN_WIDTH)
                {
                    _cell.X = newX;
                }
                
            }
            else if(_collided && !_updatedLeaderboard)
            {
                UpdateLeaderboard();
            }

            HandleTouches(gameTime);
            CollisionDetection();
        }

        private void UpdateLeaderboard()
        {
            // The score is the distance travelled, stored under a fixed name and saved
            // immediately. The save also persists the PlayCount incremented at the collision.
            SavedSettings.Leaderboard.AddScore(_state.DistanceY, "Player 1");
            SavedSettings.Save();
            _updatedLeaderboard = true;
        }

        private void SetGameScreen(GameScreen gameScreen )
        {
            _gameScreen = gameScreen;

            // The ad is shown on Title, Settings and Help and hidden during play and on Scores.
            // The Scores popup spans y 32 to 776, which overlaps the ad band at 720 to 800.
            switch(_gameScreen)
            {
                case GameScreen.Game:
                    SetAdVisible(false);
                    break;
                case GameScreen.Help:
                    SetAdVisible(true);
                    break;
                case GameScreen.Scores:
                    SetAdVisible(false);
                    break;
                case GameScreen.Settings:
                    SetAdVisible(true);
                    break;
                case GameScreen.Title:
                    SetAdVisible(true);
                    break;
            }
        }

        private void SetAdVisible(bool visible)
        {
            if (_ad != null)
            {
                _ad.Visible = visible;
            }
        }

        private void AddWallStrip()
        {
            // Slides the window forward. It drops the oldest strip and appends one built from the
            // newest strip's EndRow, so the list keeps its length while _stripCount counts every
            // strip ever made.
            if (_wallStrips.Count > 0)
            {
                WallStrip lastStrip = _wallStrips[_wallStrips.Count - 1];
                WallStrip newStrip = _generator.Generate(lastStrip.EndRow, false);
                _wallStrips.RemoveAt(0);
                _wallStrips.Add(newStrip);
                _stripCount++;
            }
        }

        private void CollisionDetection()
        {
            // Does nothing once _collided is set, so the play count and screen-saver change happen
            // only once per game.
            if (_wallStrips.Count > 1 && !_collided)
            {
                bool collided = true;
                WallStrip strip = _wallStrips[0];
                float difference = SCREEN_HEIGHT - _cell.Y;
                Wall wall = _wallStrips[0].EndRow.TubeSegments[0].LeftWall;
                // Picks the strip under the cell. For example, at DistanceY 750, 750 % 800 = 750
                // is greater than Y 700, so strips[1] is used. At DistanceY 1750, the remainder
                // 150 is not greater than 700, so strips[0] is used.
                if ((_state.DistanceY % SCREEN_HEIGHT) > _cell.Y)
                {
                    strip = _wallStrips[1];
                }
                else
                {
                    strip = _wallStrips[0];
                }
                // The wall height is read from strip 0's end row and used to index either strip.
                int wallHeight = (int)wall.Height;
                float generatedY = strip.StartRow.TubeSegments[0].LeftWall.GeneratedY;
                // The cast applies to the whole sum before the integer division. For example,
                // DistanceY 300, difference 100, start GeneratedY -10 and height 20 give (int)410
                // / 20 = 20.
                int rowIndex = (int)(_state.DistanceY + difference - generatedY) / wallHeight;
                
                // If rowIndex falls outside the strip, _collided is left unchanged and no decision
                // is made this frame.
                if (rowIndex > -1 && strip.Rows.Count > rowIndex)
                {
                    WallRow row = strip.Rows[rowIndex];
                    foreach (TubeSegment segment in row.TubeSegments)
                    {
                        // The cell is clear if it fits inside any segment of the row: its left
                        // edge must be past the left wall's right edge, and its right edge may
                        // overlap the right wall by less than 4 px. Failing every segment counts
                        // as a hit.
                        if ((_cell.X > segment.LeftWall.GeneratedX + segment.LeftWall.Width) && (_cell.X + _cell.Width - 4 < segment.RightWall.GeneratedX))
                        {
                            collided = false;
                            break;
                        }
                    }
                    _collided = collided;
                }

                if(_collided)
                {
                    // The finished game counts toward the trial limit. The screen saver, turned
                    // off during play, is allowed again.
                    SavedSettings.PlayCount++;
                    Guide.IsScreenSaverEnabled = true;
                }
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            switch (_gameScreen)
            {
                case GameScreen.Game:
                    DrawGame();
                    break;
                case GameScreen.Help:
                    DrawHelp();
                    break;
                case GameScreen.Scores:
                    DrawScores();
                    break;
                case GameScreen.Settings:
                    DrawSettings();
                    break;
                case GameScreen.Title:
                    DrawTitle();
                    break;
            }

            base.Draw(gameTime);
        }

        private void DrawHelp()
        {
            Color backgroundColor = new Color(111, 18, 15);
            GraphicsDevice.Clear(backgroundColor);
            _spriteBatch.Begin();
            _menuWallStrip.Draw(_spriteBatch);
            Vector2 popupPos = new Vector2(100, 200);
            // The source rectangle equals the destination position, so the same region of the
            // popup texture is copied to the same place on screen. The other menu screens draw
            // their popups the same way.
            Rectangle popupSource = new Rectangle(100, 200, 280, 400);
            _spriteBatch.Draw(Assets.Textures["popup"], popupPos, popupSource, Color.White);
            Vector2 headerPos = new Vector2(120, 208);
            _spriteBatch.DrawString(Assets.Fonts["TitleHeader"], "Help", headerPos, Color.White);
            Vector2 textPos = new Vector2(120, 298);
            _spriteBatch.DrawString(Assets.Fonts["ScoreText"], "To play, tilt the", textPos, Color.White);
            textPos = new Vector2(120, 326);
            _spriteBatch.DrawString(Assets.Fonts["ScoreText"], "phone left and", textPos, Color.White);
            textPos = new Vector2(120, 354);
            _spriteBatch.DrawString(Assets.Fonts["ScoreText"], "right to navigate.", textPos, Color.White);

            textPos = new Vector2(120, 408);
            _spriteBatch.DrawString(Assets.Fonts["ScoreText"], "The game is over", textPos, Color.White);
            textPos = new Vector2(120, 436);
            _spriteBatch.DrawString(Assets.Fonts["ScoreText"], "if you hit the wall.", textPos, Color.White);
            _spriteBatch.End();
        }

        private void DrawSettings()
        {
            Color backgroundColor = new Color(111, 18, 15);
            GraphicsDevice.Clear(backgroundColor);
            _spriteBatch.Begin();
            _menuWallStrip.Draw(_spriteBatch);
            Vector2 popupPos = new Vector2(100, 200);
            Rectangle popupSource = new Rectangle(100, 200, 280, 400);
            _spriteBatch.Draw(Assets.Textures["popup"], popupPos, popupSource, Color.White);
            Vector2 headerPos = new Vector2(120, 208);
            _spriteBatch.DrawString(Assets.Fonts["TitleHeader"], "Settings", headerPos, Color.White);
            Vector2 textPos = new Vector2(120, 298);
            _spriteBatch.DrawString(Assets.Fonts["TitleText"], (SavedSettings.Vibrate) ? "Vibrate: On" : "Vibrate: Off", textPos, Color.White);
            _spriteBatch.End();
        }

        private void DrawScores()
        {
            Color backgroundColor = new Color(111, 18, 15);
            GraphicsDevice.Clear(backgroundColor);
            _spriteBatch.Begin();
            _menuWallStrip.Draw(_spriteBatch);
            Vector2 popupPos = new Vector2(100, 32);
            Rectangle popupSource = new Rectangle(100, 32, 280, 744);
            _spriteBatch.Draw(Assets.Textures["popup"], popupPos, popupSource, Color.White);
            Vector2 headerPos = new Vector2(120, 48);
            _spriteBatch.DrawString(Assets.Fonts["TitleHeader"], "Scores", headerPos, Color.White);
            
            int yPos = 108;
            int place = 1;
            // Entries are listed 32 px apart starting at y 108. The loop below pads the list with
            // "- None -" lines up to place 20.
            foreach (Score score in SavedSettings.Leaderboard.Scores)
            {
                Vector2 textPos = new Vector2(120, yPos);
                _spriteBatch.DrawString(Assets.Fonts["ScoreText"], place + ". " + score.Points, textPos, Color.White);
                place++;
                yPos += 32;
            }

            if (place < 21)
            {
                for (int i = place; i < 21; i++)
                {
                    Vector2 textPos = new Vector2(120, yPos);
                    _spriteBatch.DrawString(Assets.Fonts["ScoreText"], i + ". - None - ", textPos, Color.White);
                    yPos += 32;
                }
            }
                _spriteBatch.End();
        }

        private void DrawTitle()
        {
            Color backgroundColor = new Color(111, 18, 15);
            GraphicsDevice.Clear(backgroundColor);
            _spriteBatch.Begin();
            _menuWallStrip.Draw(_spriteBatch);
            Vector2 popupPos = new Vector2(100, 200);
            Rectangle popupSource = new Rectangle(100, 200, 280, 400);
            _spriteBatch.Draw(Assets.Textures["popup"], popupPos, popupSource, Color.White);
            Vector2 headerPos = new Vector2(120, 208);
            _spriteBatch.DrawString(Assets.Fonts["TitleHeader"], "Capillarity", headerPos, Color.White);
            Vector2 textPos = new Vector2(120, 298);
            _spriteBatch.DrawString(Assets.Fonts["TitleText"], "Play", textPos, Color.White);
            textPos = new Vector2(120, 368);
            _spriteBatch.DrawString(Assets.Fonts["TitleText"], "Scores", textPos, Color.White);
            textPos = new Vector2(120, 438);
            _spriteBatch.DrawString(Assets.Fonts["TitleText"], "Settings", textPos, Color.White);
            textPos = new Vector2(120, 508);
            _spriteBatch.DrawString(Assets.Fonts["TitleText"], "Help", textPos, Color.White);

            // The buy box appears only in trial mode, matching the touch band that UpdateTitle
            // checks at y 608 to 708.
            if (Guide.IsTrialMode)
            {
                Vector2 boxPos = new Vector2(100, 608);
                Rectangle boxSource = new Rectangle(100, 608, 280, 100);
                _spriteBatch.Draw(Assets.Textures["popup"], boxPos, boxSource, Color.White);
                textPos = new Vector2(120, 632);
                _spriteBatch.DrawString(Assets.Fonts["TitleText"], "Buy Full Game", textPos, Color.White);
            }
            _spriteBatch.End();
        }

        private void DrawGame()
        {
            Color backgroundColor = new Color(111, 18, 15);
            GraphicsDevice.Clear(backgroundColor);
            _spriteBatch.Begin();

            // Everything draws in one Begin/End batch in this order: strips, cell, game state,
            // then any popup. Later draws sit on top.
            foreach (WallStrip strip in _wallStrips)
            {
                strip.Draw(_spriteBatch);
            }
            _cell.Draw(_spriteBatch);
            _state.Draw(_spriteBatch);

            if (_collided)
            {
                DrawScore();
            }

            if(_paused)
            {
                DrawPaused();
            }

            _spriteBatch.End();
        }

        private void Continue(GameTime gameTime)
        {
            _paused = false;
            _state.Continue(gameTime);
        }

        private void DrawScore()
        {
            Popup popup = new Popup();
            popup.X = 100;
            popup.Y = 300;
            popup.Width = 280;
            popup.Height = 200;
            int score = _state.DistanceY;
            popup.Caption = "Game Over";
            popup.Text = "Score: " + score;
            // A positive rank from the leaderboard adds a "New Highscore!" line showing that rank.
            int scoreRank = SavedSettings.Leaderboard.GetScoreRank(score);

            if (scoreRank > 0)
            {
                popup.Text += "\nNew Highscore! (" + scoreRank + ")";
            }

            popup.Text += "\n\nTap to play again.";
            popup.Draw(_spriteBatch);
        }

        private void DrawPaused()
        {
            Popup popup = new Popup();
            popup.X = 100;
            popup.Y = 300;
            popup.Width = 280;
            popup.Height = 200;
            popup.Caption = "Game Paused";
            popup.Text = "\n\nTap screen to continue.";
            popup.Draw(_spriteBatch);
        }

        private void Pause(GameTime gameTime)
        {
            _paused = true;
            _state.Pause(gameTime);
        }

        private void _accelerometer_ReadingChanged(object sender, AccelerometerReadingEventArgs e)
        {
            // Tilt thresholds are tested from the largest magnitude down, so the first match wins.
            // For example, an X of 0.18 fails ±0.2 and then matches > 0.16, giving 6. Any value
            // within ±0.06 stops sideways movement.
            if (e.X > .2)
            {
                _cell.VelocityX = 8;
            }
            else if (e.X < -.2)
            {
                _cell.VelocityX = -8;
            }
            else if (e.X > .16)
            {
                _cell.VelocityX = 6;
            }
            else if (e.X < -.16)
            {
                _cell.VelocityX = -6;
            }
            else if(e.X > .12)
            {
                _cell.VelocityX = 4;
            }
            else if (e.X < -.12)
            {
                _cell.VelocityX = -4;
            }
            else if (e.X > .09)
            {
                _cell.VelocityX = 3;
            }
            else if (e.X < -.09)
            {
                _cell.VelocityX = -3;
            }
            else if (e.X > .06)
            {
                _cell.VelocityX = 2;
            }
            else if (e.X < -.06)
            {
                _cell.VelocityX = -2;
            }
            else
            {
                _cell.VelocityX = 0;
            }
        }

        private void Restart()
        {
            // A tap restarts only after a collision and only while the trial limit is not reached.
            // Rebuilding state, then walls, then the cell follows the same dependency order as
            // InitializeVariables.
            if (_collided && !TrialLimitReached())
            {
                SavedSettings.Save();
                Guide.IsScreenSaverEnabled = false;
                InitializeState();
                GenerateWalls();
                InitializeCell();
                _collided = false;
                _paused = false;
                _updatedLeaderboard = false;
            }
        }

        private void HandleTouches(GameTime gameTime)
        {
            TouchCollection collection = TouchPanel.GetState();
            // Any fresh tap during play pauses, a tap while paused resumes, and a tap after a
            // collision restarts. Because _touching is shared with the menu handlers, the tap that
            // chose Play does not also pause the game.
            if (!_touching && collection.Count > 0)
            {
                _touching = true;
                if (_collided)
                {
                    Restart();
                }
                else if (_paused)
                {
                    Continue(gameTime);
                }
                else
                {
                    Pause(gameTime);
                }
            }
            else if(collection.Count == 0)
            {
                _touching = false;
            }
        }


    }
}
