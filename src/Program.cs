/*
 * Runs Game1 with a DesktopPhone component added, which turns desktop mouse and keys into phone
 * input.
 */
using Microsoft.Devices;

namespace No_Fuel
{
    public static class Program
    {
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new DesktopPhone(game));
                game.Run();
            }
        }
    }
}
