/*
 * Smooths accelerometer readings for steering. Start subscribes a handler that the sensor calls
 * about every 10 ms. Each reading passes a small deadband, then enters a 10-slot ring buffer whose
 * running sum gives the moving average in Value. Without an accelerometer, Value and RawValue stay
 * zero.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Devices.Sensors;

namespace No_Fuel
{
    public class AccelometerInput
    {
        public Vector3 RawValue = Vector3.Zero;

        const int samplesCount = 10;
        private Vector3[] accelMemory = new Vector3[samplesCount];
        /// <summary>
        /// accelSum always equals the total of the accelMemory slots, so each reading needs one add
        /// and one subtract instead of a loop.
        /// </summary>
        private Vector3 accelSum = Vector3.Zero;

        public Vector3 Value = Vector3.Zero;
        Accelerometer accel;

        private bool memoryInitialized = false;
        private int bufferIndex = 0;

        public void Start()
        {
            if (Accelerometer.IsSupported)
            {
                accel = new Accelerometer();
                accel.TimeBetweenUpdates = TimeSpan.FromMilliseconds(10);

                accel.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<AccelerometerReading>>(accel_CurrentValueChanged);

                accel.Start();
            }
        }



        private void accel_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            RawValue = e.SensorReading.Acceleration;

            // zajistuje provadeni lock kodu pouze jednim threadem v jednu chvili
            lock (accelMemory)
            {

                // Filling every slot with the first reading makes the average start at that
                // reading rather than ramping up from zero over ten samples.
                if (!memoryInitialized)
                {
                    // nakopirovani do celeho bufferu
                    for (int i = 0; i < accelMemory.Length; i++)
                        accelMemory[i] = RawValue;

                    // reset sumy
                    accelSum = RawValue * samplesCount;

                    memoryInitialized = true;

                }

                // prechod na dalsi pozici v bufferu
                bufferIndex++;
                if (bufferIndex >= samplesCount)
                    bufferIndex = 0;


                // The new X and Y are compared with the oldest slot, which is about to be
                // overwritten. If within 0.03, the old value is kept, so jitter leaves the sum
                // unchanged. For example, slot 0.50 and reading 0.52 keep X at 0.50. Z is not
                // filtered.
                if (Math.Abs(accelMemory[bufferIndex].X - RawValue.X) < .030f)
                    RawValue.X = accelMemory[bufferIndex].X;

                // Running average example: ten slots of 0.20 sum to 2.00. A reading of 0.50 gives
                // 2.00 + 0.50 - 0.20 = 2.30, so Value becomes 0.23.
                if (Math.Abs(accelMemory[bufferIndex].Y - RawValue.Y) < .030f)
                    RawValue.Y = accelMemory[bufferIndex].Y;

                // pridani nove hodnoty do sumy
                accelSum += RawValue;
                // odebrani nejstarsi hodnoty
                accelSum -= accelMemory[bufferIndex];

                // na danou pozici ulozime novou hodnotu
                accelMemory[bufferIndex] = RawValue;
                // vypocitame prumer
                Value = accelSum / samplesCount;
            }
        }
        }
    }
