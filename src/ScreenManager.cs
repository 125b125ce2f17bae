namespace No_Fuel
{
    /// <summary>
    /// Holds the screen that is shown now. The screens compare it with the members below and
    /// update and draw only while it is theirs.
    /// </summary>
    public class ScreenManager
    {
        public readonly int mainMenu = 0, play = 1, pause = 2, score = 3, about = 4;
        int screen;

        public ScreenManager()
        {
            screen = mainMenu;
        }

        public int getScreen()
        {
            return screen;
        }

        public void setScreen(int screen)
        {
            this.screen = screen;
        }
    }
}
