using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    /// <summary>
    /// Enumeration for the direction the wave is "traveling".
    /// </summary>
    public enum WaveDirection
    {
        Slack = 0,
        Advancing = 1,
        Receding = 2
    }

    /// <summary>
    /// Runs the wave cycle: rest at zero height for over MAX_DOWN_TIME seconds, advance to
    /// MaxWaveHeight, hold for over MAX_UP_TIME seconds, then recede to zero.
    /// </summary>
    public class GameState : GameSprite
    {
        #region Constants

        /// <summary>
        /// Pixels per Update call, not per second, so wave speed follows the frame rate. A
        /// MaxWaveHeight of 100 takes 50 updates to reach.
        /// </summary>
        public const int WAVE_VELOCITY = 2;
        public const float MAX_UP_TIME = 2f;
        public const float MAX_DOWN_TIME = 6f;

        #endregion

        #region Booleans

        private bool _beating = false;

        #endregion

        #region Floats

        /// <summary>
        /// All of these are absolute seconds of total game time.
        /// </summary>
        private float _beatStart = 0f;
        private float _upTimeStart = 0f;
        private float _downTimeStart = 0f;
        private float _lastElapsed = 0f;
        private float _pauseTime = 0f;

        #endregion

        #region Objects

        private WaveDirection _waveDirection;
        private Vector2 _distancePosition;

        #endregion

        #region Public Properties

        /// <summary>
        /// The Life Count.  A simple update method where the count goes up
        /// as the Health goes down (higher damage = more lives).
        /// </summary>
        public int LifeCount { get; set; }
        /// <summary>
        /// The current Health.  This number declines as the player is touching
        /// the walls.  When it reaches 0, the game is over.
        /// </summary>
        public int Health { get; set; }
        /// <summary>
        /// The maximum health the player can attain.
        /// </summary>
        public int MaxHealth { get; set; }
        /// <summary>
        /// How far (in px) the game has moved since the start of the game.
        /// </summary>
        public int DistanceX { get; set; }
        /// <summary>
        /// How far (in px) the game has moved since the start of the game.
        /// </summary>
        public int DistanceY { get; set; }

        /// <summary>
        /// How far the wave has risen during the heartbeat.
        /// </summary>
        public int WaveHeight { get; set; }
        /// <summary>
        /// The max wave height for the current level.
        /// </summary>
        public int MaxWaveHeight { get; set; }
        /// <summary>
        /// The current level.
        /// </summary>
        public Level Level { get; set; }

        /// <summary>
        /// The set of assets for the heart texture.
        /// </summary>
        public AnimatedTexture HeartTexture;

        #endregion

        #region Events

        /// <summary>
        /// Triggered when the wall is beating.  Gives the game the opportunity to react to the event.
        /// </summary>
        public event HeartbeatHandler Heartbeat;
        /// <summary>
        /// The definition of the heartbeat method.  Required for all event subscribers.
        /// </summary>
        public delegate void HeartbeatHandler();

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor for a game state.
        /// </summary>
        public GameState() : base()
        {
            _lastElapsed = 0;
            _waveDirection = WaveDirection.Slack;
            // Screen position of the distance readout inside the bottom status bar.
            _distancePosition = new Vector2(12f, 774f);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draws the sprite's current state to the screen.
        /// </summary>
        /// <param name="batch"></param>
        public override void Draw(SpriteBatch batch)
        {
            // The status bar is a 480x32 strip drawn at y 768. Its source rectangle follows X and
            // Y, not the draw position.
            Vector2 position = new Vector2(0, 768);
            Rectangle popupRectangle = new Rectangle((int)X, (int)Y, 480, 32);

            batch.Draw(Assets.Textures["popup"], position, popupRectangle, Color.White);

            // Shown with one decimal, e.g. DistanceY 1234 reads "123.4".
            float distance = DistanceY / 10.0f;
            batch.DrawString(Assets.Fonts["PopupText"], distance.ToString("0.0"), _distancePosition, Color.White);

            Vector2 heartPosition = new Vector2(448, 770);
            // The heart animates only while beating. If HeartTexture is null during a beat, no
            // heart is drawn at all.
            if (_beating == true)
            {
                if (HeartTexture != null)
                {
                    HeartTexture.DrawFrame(batch, heartPosition);
                }
            }
            else
            {
                batch.Draw(Assets.Textures["heart"], heartPosition, null, Color.White);
            }
        }

        /// <summary>
        /// Updates the current state of the game.  Updates the heartbeat wave
        /// based on the length of time since the last run.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Get the Total Game Time up to this point.
            float elapsed = (float)gameTime.TotalGameTime.TotalSeconds;

            #region Update Heart Texture

            if (HeartTexture != null)
            {
                HeartTexture.UpdateFrame((float)gameTime.ElapsedGameTime.TotalSeconds);
            }

            #endregion

            #region Update Heartbeat Status

            // Beating for one second after each beat starts. _beatStart begins at 0, so the first
            // second of the game also counts.
            if (_beatStart + 1f >= elapsed)
            {
                _beating = true;
            }
            else
            {
                _beating = false;
            }

            #endregion


            #region Update Wave State

            // Skips the wave step when total time has not moved since the last call.
            if (elapsed > _lastElapsed)
            {
                switch (_waveDirection)
                {
                    case WaveDirection.Advancing:
                        // Continue to raise the wall to a max height.
                        if (WaveHeight < MaxWaveHeight)
                        {
                            WaveHeight += WAVE_VELOCITY;
                        }
                        else
                        {
                            // Once it gets there, stop advancing.
                            _waveDirection = WaveDirection.Slack;
                            // Start of the hold at the top; MAX_UP_TIME is measured from here.
                            _upTimeStart = elapsed;
                        }
                        break;
                    case WaveDirection.Receding:
                        // Continue to recede to a zero height.
                        if (WaveHeight > 0)
                        {
                            WaveHeight -= WAVE_VELOCITY;
                        }
                        else
                        {
                            // Once it gets there, stop receding.
                            _waveDirection = WaveDirection.Slack;
                            // Start of the rest at the bottom; MAX_DOWN_TIME is measured from
                            // here.
                            _downTimeStart = elapsed;
                        }
                        break;
                    case WaveDirection.Slack:
                        // Figure out what to do next.
                        if (WaveHeight > 0)
                        {
                            if (elapsed - _upTimeStart > MAX_UP_TIME)
                            {
                                // Time to start receding!
                                _waveDirection = WaveDirection.Receding;
                            }
                        }
                        else
                        {
                            // _downTimeStart starts at 0, so the first beat comes once total game
                            // time passes 6 seconds.
                            if (elapsed - _downTimeStart > MAX_DOWN_TIME)
                            {
                                // Time to SURF!
                                _waveDirection = WaveDirection.Advancing;
                                // Update the last beat time.
                                _beatStart = elapsed;
                                // Send out the message that we've started a beat.
                                RaiseHeartbeat();
                            }
                        }
                        break;
                }
            }

            #endregion

            // Stored after the wave step so the next call can tell whether time advanced.
            _lastElapsed = elapsed;
        }

        /// <summary>
        /// Sends the current total game time to a blocked property.  Used 
        /// in calculations for accurately adjusting the wave state after the game
        /// resumes play.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Pause(GameTime gameTime)
        {
            // Continue must follow with a later GameTime; the difference is treated as paused
            // time.
            _pauseTime = (float)gameTime.TotalGameTime.TotalSeconds;
        }

        /// <summary>
        /// Manipulates the UpTimeStart and the DownTimeStart properties to
        /// account for the extra amount of time the game was paused for.  This
        /// method is necessary to properly adjust for wave state on game pauses.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Continue(GameTime gameTime)
        {
            float elapsed = (float)gameTime.TotalGameTime.TotalSeconds;

            float pauseDif = elapsed - _pauseTime;

            // Only the Slack timers are shifted. Advancing and Receding move per update, not per
            // second. Paused at 10s and resumed at 25s, both starts move 15s later, so the
            // remaining hold is kept.
            if (_waveDirection == WaveDirection.Slack)
            {
                _downTimeStart += pauseDif;
                _upTimeStart += pauseDif;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Triggers the "Heartbeat" event.  This is necessary to trigger the game's
        /// drawing and tube thickness changes associated with the positive pulse of the 
        /// simulated microtube.
        /// </summary>
        private void RaiseHeartbeat()
        {
            // With no subscribers, nothing is raised.
            if (Heartbeat != null)
            {
                Heartbeat();
            }
        }

        #endregion
    }
}
