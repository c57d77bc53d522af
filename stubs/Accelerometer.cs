// Stand-in for the phone's tilt sensor (Microsoft.Devices.Sensors.Accelerometer): after Start() it reports
// about 50 readings a second, X taken from the keyboard: Right arrow = tilted right, Left arrow = tilted left.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Devices.Sensors
{
    public class Accelerometer
    {
        private const int READING_INTERVAL = 20;
        private const float TILT = 0.25f;

        private Timer _timer;

        public event EventHandler<AccelerometerReadingEventArgs> ReadingChanged;

        public void Start()
        {
            _timer = new Timer(Read, null, READING_INTERVAL, READING_INTERVAL);
        }

        private void Read(object state)
        {
            KeyboardState keyboard;
            try
            {
                keyboard = Keyboard.GetState();
            }
            catch (InvalidOperationException)
            {
                // The game thread was updating the keys: skip this reading.
                return;
            }

            float x = 0;
            if (keyboard.IsKeyDown(Keys.Right))
            {
                x += TILT;
            }
            if (keyboard.IsKeyDown(Keys.Left))
            {
                x -= TILT;
            }

            EventHandler<AccelerometerReadingEventArgs> handler = ReadingChanged;
            if (handler != null)
            {
                handler(this, new AccelerometerReadingEventArgs(x));
            }
        }
    }

    public class AccelerometerReadingEventArgs : EventArgs
    {
        public AccelerometerReadingEventArgs(double x)
        {
            X = x;
        }

        public double X { get; private set; }
    }
}
