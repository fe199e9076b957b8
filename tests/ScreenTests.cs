/*
 * Menu screen tests covering how settings open and close, night mode colours and labels, and the
 * clips that the present screens play. The colours are compared by index into ColorManager's
 * _guiColors, with index 0 as the day background and 2 as the night background. Night mode is
 * checked again after a restart, so the tests also cover that the setting is saved.
 */
using Tetris;
using UnityEngine;
using Xunit;
using static Game;

public class ScreenTests
{
    [Fact]
    public void Settings_OpenAndClose_ByButtonAndByEscape()
    {
        using var game = new Game();
        game.Do("tap OnOpenSettings");
        Assert.Equal(EGameState.Settings, game.State);
        game.Do("tap OnCloseSettings");
        Assert.Equal(EGameState.Menu, game.State);
        // Escape straight after settings open leaves them open; after a 2 second wait the same key
        // closes them.
        game.Do("tap OnOpenSettings\nkey Escape");
        Assert.Equal(EGameState.Settings, game.State);
        game.Do("wait 2\nkey Escape");
        Assert.Equal(EGameState.Menu, game.State);
    }

    [Fact]
    public void NightMode_SwitchesTheColoursAndLabel_AndIsKept()
    {
        using var game = new Game();
        var colors = ColorManager.Instance._guiColors;
        var camera = Obj("Main Camera").GetComponent<Camera>();
        Assert.Equal(colors[0], camera.backgroundColor);
        Assert.Equal("Night mode", Obj("NightModeLabel").GetComponent<UILabel>().text);

        game.Do("tap OnSwitchNightMode");
        // In night mode the camera background takes colour 2, the board colour 1 and the settings
        // button's default colour 0.
        Assert.Equal(colors[2], camera.backgroundColor);
        Assert.Equal(colors[1], Obj("Board").GetComponent<UISprite>().color);
        Assert.Equal(colors[0], Obj("SettingsButton").GetComponent<UIButton>().defaultColor);
        Assert.Equal("Day mode", Obj("NightModeLabel").GetComponent<UILabel>().text);

        using var again = game.Restart();
        // The restarted run starts with the night background, so the mode was stored.
        Assert.Equal(colors[2], Obj("Main Camera").GetComponent<Camera>().backgroundColor);
    }

    [Fact]
    public void PresentScreens_PlayTheirClips()
    {
        using var game = new Game();
        Assert.Contains("animation: 08_Present\n", game.Do("tap OnGetPresent"));
        Assert.Contains("animation: 08_PresentForVideo\n", game.Do("tap OnPresentForVideo"));
        Assert.Contains("animation: 08_CloseAfterPresent\n", game.Do("tap OnClosePresent"));
    }
}
