/*
 * Plays the free mode's level from a fresh launch's menu through the command runner. It then
 * checks the driving controls, the reset, the delayed score panel and its payout, the score
 * counter, the scene each end button loads, editor mode, bullets and breaking joints. Commands are
 * mixed with direct reads and writes of the game's singletons and components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>From the menu, the free mode's level, run until its buttons are shown.</summary>
    static void PlayLevel(string seconds = "2") => Do("run 1", "click btnPlay", "click btnMode0", "run " + seconds);

    /// <summary>
    /// Reads the first wheel joint only; the gas test checks that the second joint matches it.
    /// </summary>
    static float MotorSpeed => Find("Car").GetComponent<WheelJoint2D>().motor.motorSpeed;

    /// <summary>
    /// Waits 1.5 seconds, past the 1-second delay before the score panel appears, so the end
    /// buttons can be clicked.
    /// </summary>
    static void End() => Do("trigger Car CHECKEND", "run 1.5");

    [Fact]
    public void GasBackAndBrakeDriveTheWheelsAndTheMenuButtonsFollow()
    {
        PlayLevel();
        Assert.True(Shown("ButtonsUI") && Shown("VehicleChoice"));
        Do("down btnGas", "run 1");
        // Holding gas drives the motor below -900 within a second, with the same speed on both
        // wheel joints.
        Assert.True(MotorSpeed < -900);
        Assert.Equal(MotorSpeed, Find("Car").GetComponents<WheelJoint2D>()[1].motor.motorSpeed);
        Assert.False(Shown("ButtonsUI") || Shown("VehicleChoice") || Shown("btnNext"));
        Do("up btnGas", "run 0.5");
        Assert.True(Shown("ButtonsUI"));
        Assert.False(Shown("VehicleChoice"));

        // In the default brake mode, BRAKE presses Fire3 and turns the motor positive, the
        // opposite sign to gas. After btnBrakeMode, BRAKE presses Jump instead and leaves the
        // motor at zero.
        Do("down BRAKE", "run 2");
        Assert.True(CnControls.CnInputManager.GetButton("Fire3"));
        Assert.True(MotorSpeed > 500);
        Do("up BRAKE", "click btnBrakeMode", "down BRAKE", "run 0.1");
        Assert.True(CnControls.CnInputManager.GetButton("Jump") && !CnControls.CnInputManager.GetButton("Fire3"));
        Do("run 1", "up BRAKE");
        Assert.Equal(0, MotorSpeed);

        Do("click btnMoveBackMode", "down BRAKE", "run 0.1", "up BRAKE");
        Assert.True(MotorSpeed > 0);
        var body = Find("Car").GetComponent<Rigidbody2D>();
        float y = body.transform.position.y;
        // Reset zeroes the motor, makes the body kinematic and lifts it 2.5 units at once; the
        // body is dynamic again within 0.3 seconds.
        Do("click btnReset");
        Assert.Equal(0, MotorSpeed);
        Assert.True(body.isKinematic);
        Assert.Equal(y + 2.5f, body.transform.position.y);
        Do("run 0.3");
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void FinishShowsTheScoreAfterTheDelayAddsCoinsAndKeepsTheBest()
    {
        PlayLevel();
        Do("collide RearWheel GROUND exit", "run 2", "collide RearWheel GROUND");
        Assert.Equal(2, ScoreManager.Instance.airTime);
        ScoreManager.Instance.damage = 250;
        ScoreManager.Instance.boneBreakinng = 3;
        ScoreManager.Instance.partsBody = 2;
        // The panel must still be hidden at 0.9 seconds and shown at 1.0. Its total of 82 equals 2
        // + 30 + 10 + 40, the four items listed before it.
        Do("trigger Car CHECKEND", "run 0.9");
        Assert.False(Shown("PanelScore"));
        Do("run 0.1");
        Assert.True(Shown("PanelScore"));
        Assert.Equal(new[] { "2", "30", "10", "40", "82", "7" }, Enumerable.Range(0, 6).Select(i => TextOf("txtEnd" + i)));
        Assert.Equal(0f, Time.timeScale);
        Do("run 1");
        Assert.Equal(7, CoinManager.Instance.coins);
        Assert.Equal(82, PlayerPrefs.GetInt("BESTSCOREMODE0"));
    }

    [Fact]
    public void ScoreCounterClimbsToTheTotalWithoutPassingIt()
    {
        PlayLevel();
        ScoreManager.Instance.totalScore = 95;
        // Each step is 1/64 of a second: climbing toward 95, the text reads 10, then 19, and after
        // another second it stops at 95 without overshooting.
        Do("run 0.015625");
        Assert.Equal("Score: 10", TextOf("txtScore"));
        Do("run 0.015625");
        Assert.Equal("Score: 19", TextOf("txtScore"));
        Do("run 1");
        Assert.Equal("Score: 95", TextOf("txtScore"));
    }

    [Fact]
    public void AfterTheLevelEachButtonLoadsItsScene()
    {
        PlayLevel();
        GameControl level = GameControl.Instance;
        End();
        // Retry must show the loading panel and log an interstitial. Within 0.1 seconds a new
        // GameControl must be in place, with timeScale back to 1.
        Do("click btnRetry");
        Assert.True(Shown("PanelLoading") && Logged("Ads: interstitial shown") && Logged("Loading: 0%"));
        Do("run 0.1");
        Assert.NotSame(level, GameControl.Instance);
        Assert.False(Shown("PanelLoading"));
        Assert.Equal(1f, Time.timeScale);

        level = GameControl.Instance;
        End();
        Do("click btnReplay", "run 0.7");
        Assert.NotSame(level, GameControl.Instance);
        Assert.Equal(2, Host.sceneIndex);

        End();
        Do("click btnReplayEndless", "run 0.1");
        Assert.Equal(3, Host.sceneIndex);

        End();
        // Both buttons load scene 1, but only btnToLevel opens PanelModes there and pauses the
        // game.
        Do("click btnLevels", "click btnToMenu", "run 1");
        Assert.Equal(1, Host.sceneIndex);
        Assert.False(Shown("PanelModes"));

        PlayLevel("2");
        End();
        Do("click btnLevels", "click btnToLevel", "run 1");
        Assert.Equal(1, Host.sceneIndex);
        Assert.True(Shown("PanelModes") && Logic.isPause);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EditorModeSwitchesPanelsAndCameraAndHoldsTheCar()
    {
        PlayLevel();
        var car = Find("Car").GetComponent<Rigidbody2D>();
        var targets = Find("TriggerCamera").GetComponent<TriggerCamera>().targets;
        Assert.True(Shown("PanelEditor") && Shown("btnEditorMode"));
        // Editor mode hides both control panels, aims the camera trigger at the car alone and
        // makes the car kinematic; exiting reverses all three.
        Do("click btnEditorMode", "run 0.3");
        Assert.False(Shown("ButtonsUI") || Shown("ButtonsControl"));
        Assert.True(Shown("PanelEditor"));
        Assert.Equal(new[] { car.transform }, targets);
        Assert.True(car.isKinematic);
        Do("click btnExitMode", "run 0.3");
        Assert.False(Shown("PanelEditor"));
        Assert.True(Shown("ButtonsUI") && Shown("ButtonsControl"));
        Assert.Equal(new[] { Find("TriggerCamera").transform }, targets);
        Assert.False(car.isKinematic);
    }

    [Fact]
    public void BulletFliesHitsWithAnEffectAndGoesOnExitOrAfterFourSeconds()
    {
        PlayLevel("0.5");
        Vector3 at = Find("Bullet").transform.position;
        Assert.True(at.x > 10 && at.y == 0);
        Do("collide Bullet BRICK", "run 0.1");
        Assert.True(Logged("Sound: tank shot"));
        Assert.True(Shown("Effect0") && !Shown("Effect1"));
        Assert.Equal(at.x, Find("Effect0").transform.position.x);
        Assert.Null(Find("Bullet"));

        // Each reload of scene 2 spawns a new bullet. It is removed when it leaves TRIGGERCAMERA,
        // or otherwise at some point between 3.9 and 4.1 seconds.
        Do("scene 2", "run 0.1", "trigger Bullet TRIGGERCAMERA exit", "run 0.1");
        Assert.Null(Find("Bullet"));
        Do("scene 2", "run 3.9");
        Assert.NotNull(Find("Bullet"));
        Do("run 0.2");
        Assert.Null(Find("Bullet"));
    }

    [Fact]
    public void BrokenJointShowsTheEffectAndTheObjectGoesWithItsHolder()
    {
        PlayLevel("0.1");
        Do("break Crate", "run 0.1");
        Assert.True(Shown("BreakEffect"));
        Assert.Null(Find("BreakEffect").transform.parent);
        Assert.NotNull(Find("Crate"));
        // Object resolves to UnityEngine.Object, since this file does not import System.
        Object.Destroy(Find("CrateHolder"));
        Do("run 0.1");
        Assert.Null(Find("Crate"));
    }
}
