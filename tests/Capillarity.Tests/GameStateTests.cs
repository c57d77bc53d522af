/*
 * Steps a GameState through a fake clock, a quarter second per Update, and counts its Heartbeat
 * events to check the timing of the wave. UpdateUntil also checks that nothing happens before the
 * given time. xUnit makes a new instance per test, so each test starts at zero time with no beats.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Capillarity.Tests
{
    public class GameStateTests
    {
        private const double STEP = 0.25;

        private int _beats;
        private double _seconds;
        private GameState _state;

        public GameStateTests()
        {
            _state = new GameState();
            _state.MaxWaveHeight = 100;
            _state.Heartbeat += () => _beats++;
        }

        private void Update()
        {
            _seconds += STEP;
            _state.Update(new GameTime(TimeSpan.FromSeconds(_seconds), TimeSpan.FromSeconds(STEP)));
        }

        private void UpdateUntil(double seconds)
        {
            while (_seconds < seconds)
            {
                Update();
                Assert.Equal(0, _beats);
                Assert.Equal(0, _state.WaveHeight);
            }
        }

        [Fact]
        public void HeartbeatRaisesTheWaveHoldsItAndLetsItFall()
        {
            UpdateUntil(GameState.MAX_DOWN_TIME);

            // The first Update past MAX_DOWN_TIME gives the beat, and each following one raises
            // the wave by WAVE_VELOCITY until it reaches MaxWaveHeight.
            Update();
            Assert.Equal(1, _beats);
            for (int height = GameState.WAVE_VELOCITY; height <= _state.MaxWaveHeight; height += GameState.WAVE_VELOCITY)
            {
                Update();
                Assert.Equal(height, _state.WaveHeight);
            }

            // The wave has to stay at its top for MAX_UP_TIME, then fall by WAVE_VELOCITY per
            // Update back to zero with no second beat.
            double topReached = _seconds + STEP;
            while (_seconds <= topReached + GameState.MAX_UP_TIME)
            {
                Update();
                Assert.Equal(_state.MaxWaveHeight, _state.WaveHeight);
            }

            for (int height = _state.MaxWaveHeight - GameState.WAVE_VELOCITY; height >= 0; height -= GameState.WAVE_VELOCITY)
            {
                Update();
                Assert.Equal(height, _state.WaveHeight);
            }
            Assert.Equal(1, _beats);
        }

        [Fact]
        public void PauseAndContinueWhileSlackDelayTheNextBeatByThePausedTime()
        {
            UpdateUntil(3);
            // Pausing at 3 s and continuing 5 s later must push the beat back to MAX_DOWN_TIME +
            // 5.
            _state.Pause(new GameTime(TimeSpan.FromSeconds(_seconds), TimeSpan.Zero));
            _seconds += 5;
            _state.Continue(new GameTime(TimeSpan.FromSeconds(_seconds), TimeSpan.Zero));

            UpdateUntil(GameState.MAX_DOWN_TIME + 5);
            Update();
            Assert.Equal(1, _beats);
        }
    }
}
