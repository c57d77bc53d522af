// Stand-in for the phone's vibration motor (Microsoft.Devices.VibrateController): it writes the vibration to the console.
using System;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static readonly VibrateController Default = new VibrateController();

        public void Start(TimeSpan duration)
        {
            Console.WriteLine("Vibrate for " + duration.TotalMilliseconds + " ms.");
        }
    }
}
