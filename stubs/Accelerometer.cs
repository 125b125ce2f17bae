// Stand-in for the phone's accelerometer (a device): after Start() it raises CurrentValueChanged
// every TimeBetweenUpdates on a thread of its own, as the sensor does, with the stand-in phone's
// current tilt, DesktopPhone.Tilt.
using System;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Microsoft.Devices.Sensors
{
    public struct AccelerometerReading
    {
        public Vector3 Acceleration { get; set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; set; }
    }

    public class Accelerometer
    {
        public static bool IsSupported
        {
            get { return true; }
        }

        public TimeSpan TimeBetweenUpdates { get; set; }

        public event EventHandler<SensorReadingEventArgs<AccelerometerReading>> CurrentValueChanged;

        public void Start()
        {
            Thread thread = new Thread(delegate ()
            {
                while (true)
                {
                    AccelerometerReading reading = new AccelerometerReading { Acceleration = DesktopPhone.Tilt };
                    CurrentValueChanged?.Invoke(this, new SensorReadingEventArgs<AccelerometerReading> { SensorReading = reading });
                    Thread.Sleep(TimeBetweenUpdates);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
