/*
 * Game states; Player draws the field only in Game, Pause, Tutorial and GameOver.
 */
namespace Tetris
{
    public enum EGameState
    {
        Menu,
        Game,
        Pause,
        GameOver,
        Settings,
        Shop,
        Tutorial,
        SpinnerMenu,
        SpinnerGameOver
    }
}
