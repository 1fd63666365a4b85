using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void WalkingForwardPlaysGrassStepsEverySecond()
    {
        Start();
        // Plays the scene through EngineHost frames and held keys, and checks the player's
        // footsteps, running stamina, interaction, shooting and the scare. It does this by
        // counting sounds by name, reading positions and active flags, and reading the stamina bar
        // image.
        EngineHost.Run(55.1f);
        // Holding W for 2.05 s must give two grass steps and move the player about 6 units along
        // z, roughly 3 units a second.
        EngineHost.Press(2.05f, KeyCode.W);
        Assert.Equal(2, Played("Grass Step"));
        Assert.True(Player.position.z > 5.9f && Player.position.z < 6.3f);
    }

    [Fact]
    public void StepClipFollowsTheFloorAndTheIntervalFollowsTheGait()
    {
        Start();
        var controller = Find<PlayerController>("Player");
        controller.EnableMoving = true;
        Player.position = new Vector3(0, 1, 19.5f);
        // Running on stone for 0.99 s expects six steps, while each 1.01 s walk below expects one,
        // so the running interval is about a sixth of the walking one.
        EngineHost.Press(0.99f, KeyCode.S, KeyCode.LeftShift);
        Assert.Equal(6, Played("Stone Step"));

        Player.position = new Vector3(0, 1, 25);
        EngineHost.Press(1.01f, KeyCode.D);
        Assert.Equal(1, Played("Wood Step"));

        Player.position = new Vector3(0, 1, -20);
        EngineHost.Press(1.01f, KeyCode.A);
        Assert.Equal(1, Played("Grass Step"));

        // Played counts are cumulative, so with moving disabled, two seconds of W must leave the
        // grass count at the 1 from the walk before.
        controller.EnableMoving = false;
        EngineHost.Press(2f, KeyCode.W);
        Assert.Equal(1, Played("Grass Step"));
    }

    [Fact]
    public void RunningDrainsStaminaAndShowsTheBar()
    {
        Start();
        Find<PlayerController>("Player").EnableMoving = true;
        Image bar = Find<Image>("Stamina Bar");
        Assert.Equal(0f, bar.color.a);
        // Two seconds of running from a full bar leave it near 0.70, about 0.15 a second, and
        // raise the bar's alpha from 0 to 0.5.
        EngineHost.Press(2f, KeyCode.W, KeyCode.LeftShift);
        Assert.InRange(bar.fillAmount, 0.69f, 0.71f);
        Assert.Equal(0.5f, bar.color.a);
    }

    [Fact]
    public void StaminaRunsOutThenComesBackAtFullAndAdrenalineSlowsTheDrain()
    {
        Start();
        var controller = Find<PlayerController>("Player");
        var stamina = Find<StaminaSystem>("Player");
        controller.EnableMoving = true;
        EngineHost.Hold(KeyCode.W, KeyCode.LeftShift);
        EngineHost.Run(6.7f);
        Assert.False(InputManager._instance.AllowRun);
        Assert.Equal(1, Played("Breathing"));
        EngineHost.Frame();
        Assert.Equal(1, controller.MovingState);

        EngineHost.Hold();
        // Recovery from exhaustion takes between 6.6 and 6.7 seconds of rest, checked just before
        // and just after.
        EngineHost.Run(6.6f);
        Assert.False(InputManager._instance.AllowRun);
        EngineHost.Run(0.1f);
        Assert.True(InputManager._instance.AllowRun);

        stamina.AddStamina(-0.5f);
        stamina.StartAdrenaline();
        EngineHost.Press(5f, KeyCode.W, KeyCode.LeftShift);
        Assert.InRange(Find<Image>("Stamina Bar").fillAmount, 0.84f, 0.86f);
        stamina.ResetAdrenaline();
        // From 0.85, one second of running after ResetAdrenaline takes the bar to 0.70, the same
        // 0.15 a second as the run from full in the test above.
        EngineHost.Press(1f, KeyCode.W, KeyCode.LeftShift);
        Assert.InRange(Find<Image>("Stamina Bar").fillAmount, 0.69f, 0.71f);

        // Stamina given back in full, or by adrenaline, lets the exhausted player run again.
        EngineHost.Press(4.8f, KeyCode.W, KeyCode.LeftShift);
        Assert.False(InputManager._instance.AllowRun);
        stamina.AddStamina(5f);
        Assert.Equal(1f, Find<Image>("Stamina Bar").fillAmount);
        EngineHost.Frame();
        Assert.True(InputManager._instance.AllowRun);
        EngineHost.Press(6.8f, KeyCode.W, KeyCode.LeftShift);
        Assert.False(InputManager._instance.AllowRun);
        stamina.StartAdrenaline();
        EngineHost.Frame();
        Assert.True(InputManager._instance.AllowRun);
    }

    [Fact]
    public void InteractingNeedsTheTargetInReachAndEnabledAndStunsOnce()
    {
        Start();
        EngineHost.Run(55.1f);
        Assert.False(Active("Indicator"));
        Mouse(90f, 0f);
        Assert.True(Active("Indicator"));
        var door = Find<QuestInteractable>("Door");
        // The indicator is showing here, yet with EnableInteracting still false this press must
        // not start the interaction.
        EngineHost.Press(0, KeyCode.E);
        Assert.False(door.IsInteracting);

        door.EnableInteracting = true;
        EngineHost.Press(0, KeyCode.E);
        Assert.True(door.IsInteracting);
        Assert.False(Find<PlayerController>("Player").EnableMoving);
        EngineHost.Press(0, KeyCode.E);
        Assert.Equal(2, log.FindAll(line => line.StartsWith("Log: Игрок попробовал интерактировать")).Count);

        Mouse(90f, 0f);
        Assert.False(Active("Indicator"));
    }

    [Fact]
    public void ShootingBirdsClearsTheMinigameAndStopsTheGun()
    {
        CompleteFirstQuest();
        var range = Find<ShootingQuest>("Shooting Range");
        RunUntil(() => range.EnableInteracting, 1f);
        EngineHost.Press(0, KeyCode.E);
        Assert.True(Active("Crosshair"));
        Mouse(-90f, 0f);
        EngineHost.Press(0, KeyCode.Mouse0);
        Assert.Equal(1, range.CurrentScore);
        Assert.Contains("Shoot", Find<Animator>("Gun").setTriggers);
        EngineHost.Frame();
        Assert.False(Active("Bird 1"));

        Mouse(180f, 0f);
        EngineHost.Press(0, KeyCode.Mouse0);
        Assert.Equal(1, range.CurrentScore);
        EngineHost.Run(1f);
        EngineHost.Press(0, KeyCode.Mouse0);
        Assert.Equal(2, range.CurrentScore);
        Assert.False(Active("Crosshair"));
        Assert.False(Active("Minigame Texts"));
        Assert.False(range.IsInteracting);

        EngineHost.Run(1f);
        EngineHost.Press(0, KeyCode.Mouse0);
        Assert.Equal(2, Played("Shot"));
    }

    [Fact]
    public void AWallInFrontOfABirdTakesTheShot()
    {
        Start();
        var wall = new GameObject("Wall");
        // A 1-deep wall around z 8 at height 1.6 stands before the bird placed at z 9 on the same
        // height. The shot must stop at the wall, leaving both active.
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        wall.transform.position = new Vector3(0, 1.6f, 8);
        GameObject.Find("Bird 1").transform.position = new Vector3(0, 1.6f, 9);
        Find<PlayerGunController>("Player").EnableShootingFlag();
        EngineHost.Press(0, KeyCode.Mouse0);
        Assert.True(Active("Bird 1"));
        Assert.True(Active("Wall"));
    }

    [Fact]
    public void WalkingIntoTheScareShowsItPlaysItAtHalfVolumeAndHidesIt()
    {
        Start();
        Find<PlayerController>("Player").EnableMoving = true;
        // At about 3 units a second, 4.6 s of walking covers roughly 14 units along z, which must
        // be enough to bring on the scare.
        EngineHost.Press(4.6f, KeyCode.W);
        Assert.Equal(1, Played("Scream"));
        Assert.Contains("sound Scream volume 0.5 pitch 1", EngineHost.Played);
        var image = Find<Image>("Screamer Image");
        Assert.Equal("Scary Face", image.sprite.name);
        Assert.True(Active("Screamer Background"));
        Assert.Contains("Dying", image.GetComponent<Animator>().setTriggers);
        Assert.False(Active("Scare"));

        EngineHost.Run(2f);
        Assert.False(Active("Screamer Image"));
        Assert.False(Active("Screamer Background"));
    }
}
