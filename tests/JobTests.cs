// One test for each job in the design's list, played on the example's scenes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    [Fact]
    public void RunMovesThePlayerAtRunSpeedAndStopsOnRelease()
    {
        var p = new Play();
        // Sixty frames make a second, so at 4.5 units a second the Player should travel about 4.5
        // units. The floor of 4.3 allows for slower first frames: 59 frames at 4.5/60 give 4.425.
        p.Run(60, KeyCode.RightArrow);
        Assert.InRange(p.At("Player").x, 4.3f, 4.5f);
        Assert.Equal(4.5f, p.Velocity("Player").x);
        // A single frame with no key held must bring the x velocity straight to zero rather than
        // let it coast.
        p.Run(1);
        Assert.Equal(0, p.Velocity("Player").x);
    }

    [Fact]
    public void JumpLiftsThePlayerAndAnEarlyReleaseRisesLess()
    {
        float Peak(int held)
        {
            var p = new Play();
            float top = 0;
            p.Run(held, KeyCode.Z);
            // The highest y over 150 frames is kept, and by the end the Player must be back down
            // at y 1.
            for (int i = 0; i < 150; i++, p.Run(1)) top = MathF.Max(top, p.At("Player").y);
            Assert.Equal(1, p.At("Player").y, 2);
            return top;
        }
        float shortJump = Peak(10), longJump = Peak(45);
        // A 10-frame hold must peak at least 2 units below a 45-frame hold, and the full jump must
        // top out between 7.5 and 8.1.
        Assert.InRange(shortJump, 3, longJump - 2);
        Assert.InRange(longJump, 7.5f, 8.1f);
    }

    [Fact]
    public void ShotsGoTheWayThePlayerFacesAndMissilesNeedTheLauncher()
    {
        var p = new Play();
        p.Run(1, KeyCode.X);
        var bullet = p["Bullet(Clone)"];
        // A shot facing right starts half a unit right of the Player at (0, 1) and moves at 10
        // units a second.
        Assert.Equal(new Vector3(0.5f, 1), bullet.transform.position);
        Assert.Equal(new Vector3(10, 0), p.Velocity("Bullet(Clone)"));
        // The bullet is still there after 21 frames and gone after 23, which is 3.5 to 3.8 units
        // of travel at 10 a second.
        p.Run(20);
        Assert.True(bullet);
        p.Run(2);
        Assert.False(bullet);

        // When left is held on the same frame as fire, the Player turns first: its x scale becomes
        // -1 and the new bullet flies at -10.
        p.Run(1, KeyCode.LeftArrow, KeyCode.X);
        Assert.Equal(-1, p.Player.transform.localScale.x);
        Assert.Equal(-10, p.Velocity("Bullet(Clone)").x);
        p.Run(30);
        p.Run(1, KeyCode.UpArrow, KeyCode.X);
        Assert.Equal(new Vector3(0, 10), p.Velocity("Bullet(Clone)"));

        // V fires nothing before PickUpFrom(-9). Afterwards, one missile flies left, the way the
        // Player still faces, and the count drops from the 5 a pick-up gives to 4.
        p.Run(1, KeyCode.V);
        Assert.Null(p["Missile(Clone)"]);
        p.PickUpFrom(-9);
        p.Run(1, KeyCode.V);
        Assert.Equal(-10, p.Velocity("Missile(Clone)").x);
        Assert.Equal("Missles: 4", p.Text("Missles UI"));
    }

    [Fact]
    public void PlayerCollisionDetectionStopsTheAirborneRunIntoAWall()
    {
        var p = new Play();
        p.Teleport(-18.5f);
        p.Run(10, KeyCode.Z);
        p.Run(1, KeyCode.Z, KeyCode.LeftArrow);
        // The whole velocity is compared, so pressing left mid-jump from x -18.5 must zero x and
        // leave z at 0, keeping only the vertical speed.
        Assert.Equal(new Vector3(0, p.Velocity("Player").y), p.Velocity("Player"));
    }

    [Fact]
    public void MorphBallRollsUpOnceOwnedAndStandsBackUp()
    {
        var p = new Play();
        // Down changes nothing until PickUpFrom(-5). After it, down swaps "Standing" for
        // "Morphed", and up swaps them back.
        p.Run(1, KeyCode.DownArrow);
        Assert.True(p["Standing"].activeSelf);
        p.PickUpFrom(-5);
        p.Run(1, KeyCode.DownArrow);
        Assert.False(p["Standing"].activeSelf);
        Assert.True(p["Morphed"].activeSelf);
        p.Run(1, KeyCode.UpArrow);
        Assert.True(p["Standing"].activeSelf);
        Assert.False(p["Morphed"].activeSelf);
    }

    [Fact]
    public void AntiGravityFlipsGravityAndThePlayerOnceOwned()
    {
        var p = new Play();
        // Before PickUpFrom(-7), C leaves gravity at -16 and the "Gravity Hint" canvas stays off.
        p.Run(1, KeyCode.C);
        Assert.Equal(-16, Physics.gravity.y);
        Assert.False(p.Get<Canvas>("Gravity Hint").enabled);
        p.PickUpFrom(-7);
        Assert.True(p.Get<Canvas>("Gravity Hint").enabled);
        // Once the ability is owned, C flips gravity to +16 and mirrors "Standing" vertically. One
        // second later the Player rests at y 8, and pressing C again undoes both.
        p.Run(1, KeyCode.C);
        Assert.Equal(16, Physics.gravity.y);
        Assert.Equal(-1, p["Standing"].transform.localScale.y);
        p.Run(60);
        Assert.Equal(8, p.At("Player").y, 2);
        p.Run(1, KeyCode.C);
        Assert.Equal(-16, Physics.gravity.y);
        Assert.Equal(1, p["Standing"].transform.localScale.y);
    }

    [Fact]
    public void PickUpsFreezeTheGameFiveSecondsAndGiveTheirItem()
    {
        var p = new Play();
        // Twenty frames of running left raise health from 30 to 35, play the gain sound and remove
        // "Health Pickup".
        p.Run(20, KeyCode.LeftArrow);
        Assert.Equal("EN: 35", p.Text("Health UI"));
        Assert.Contains("[audio] HealthGain", p.log);
        Assert.Null(p["Health Pickup"]);

        p.Teleport(-9);
        // The pick-up near x -9 sets timeScale to 0. The last two audio lines must be the acquire
        // sound, then the music pausing, with facing control off and the counter showing 5.
        p.Run(5, KeyCode.LeftArrow);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "[audio] ItemAcquire", "[audio] Music1 paused" }, p.log.Where(l => l.StartsWith("[audio] ")).TakeLast(2));
        Assert.False(p.Get<PlayerDirection>("Player").enabled);
        Assert.True(p["Missles UI"].activeSelf);
        Assert.Equal("Missles: 5", p.Text("Missles UI"));
        // Five seconds is 300 frames, counted even though timeScale is 0. The pick-up lands within
        // the first 5 frames, so time is still frozen at 300 frames in total and running by 305.
        // At that point the launcher object is gone, and control and music are back.
        p.Run(295);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(p["Missle Launcher"]);
        p.Run(5);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(p["Missle Launcher"]);
        Assert.True(p.Get<PlayerDirection>("Player").enabled);
        Assert.Equal("[audio] Music1 resumed", p.log.Last(l => l.StartsWith("[audio] ")));

        // After PickUpFrom(-11), a bullet fired right still exists 60 frames later, whereas the
        // first bullet was gone within 23.
        p.PickUpFrom(-11);
        p.Run(1, KeyCode.RightArrow, KeyCode.X);
        p.Run(60);
        Assert.NotNull(p["Bullet(Clone)"]);
    }

    [Fact]
    public void BulletsDestroyEnemiesAndEnemiesHurtPushAndFlashThePlayer()
    {
        var p = new Play();
        p.Teleport(9.6f);
        bool flashed = false;
        // Fire on every sixth frame (ten shots a second) for up to six seconds, stopping once
        // either Zoomer is destroyed. Meanwhile, note whether any Zoomer was tinted
        // half-transparent red.
        for (int i = 0; i < 360 && p["Zoomer"] != null && p["Zoomer 2"] != null; i++)
        {
            p.Run(1, i % 6 == 0 ? KeyCode.X : KeyCode.None);
            flashed |= Engine.Objects.Any(go => go.name.StartsWith("Zoomer") && go.GetComponent<SpriteRenderer>().color == new Color(1, 0, 0, 0.5f));
        }
        Assert.True(flashed);
        Assert.True(p["Zoomer"] == null || p["Zoomer 2"] == null);

        p.Teleport(12);
        // Wait up to four seconds for the first hit. It must cost 10 health, push the Player left
        // and leave "Standing" white at half alpha.
        for (int i = 0; i < 240 && p.Text("Health UI") == "EN: 30"; i++) p.Run(1);
        Assert.Equal("EN: 20", p.Text("Health UI"));
        Assert.True(p.Velocity("Player").x < 0);
        Assert.Equal(new Color(1, 1, 1, 0.5f), p.Get<SpriteRenderer>("Standing").color);
    }

    [Fact]
    public void LavaHurtsEachFrameHalvesTheRunAndIsLavaSaysSo()
    {
        var p = new Play();
        p.Teleport(5.5f);
        p.Run(25, KeyCode.RightArrow);
        // On lava the run speed is halved from 4.5 to 2.25, and the last log line is "True".
        Assert.Equal(2.25f, p.Velocity("Player").x);
        Assert.Equal("True", p.log.Last());
        float health = p.Get<HasHealth>("Player").GetHealth();
        p.Run(10, KeyCode.RightArrow);
        // Ten more frames on lava cost 0.5 health, which is 0.05 a frame, checked to 3 decimals.
        Assert.Equal(health - 0.5f, p.Get<HasHealth>("Player").GetHealth(), 3);
        p.Run(60, KeyCode.LeftArrow);
        // After a second running left, the full speed of -4.5 returns and the log reads "False".
        Assert.Equal(-4.5f, p.Velocity("Player").x);
        Assert.Equal("False", p.log.Last());
    }

    [Fact]
    public void DeathFreezesTwoSecondsThenReloadsOrSpawnsAtTheCheckpoint()
    {
        // The same death is played twice on a fresh Play each time, first with checkpoints off and
        // then on.
        foreach (var checkpoints in new[] { false, true })
        {
            var p = new Play();
            p.Get<GameControl>("GameControl").checkpoints = checkpoints;
            var player = p.Player;
            p.Teleport(8);
            for (int i = 0; i < 700 && !p.log.Contains("[audio] Death"); i++) p.Run(1);
            Assert.False(player.activeSelf);
            Assert.Equal(0, Time.timeScale);
            // The freeze lasts two seconds, or 120 frames: time is still stopped after 119 frames
            // and running on the 120th. By then the old Player object is destroyed.
            p.Run(119);
            Assert.Equal(0, Time.timeScale);
            p.Run(1);
            Assert.Equal(1, Time.timeScale);
            Assert.False(player);
            if (checkpoints)
            {
                // No checkpoint has been passed yet, so the new Player appears at (25, 13).
                Assert.Equal(new Vector3(25, 13), p.At("Player"));
                // Through the checkpoint at x 6, then a second death: the new Player is handed on.
                p.Teleport(5);
                p.Run(10, KeyCode.RightArrow);
                p.Teleport(8);
                for (int i = 0; i < 700 && p.Count("[audio] Death") < 2; i++) p.Run(1);
                p.Run(120);
                Assert.Equal(new Vector3(6, 1), p.At("Player"));
                Assert.Same(p.Player.transform, p.Get<CameraController>("Main Camera").player);
            }
            else
            {
                // Without checkpoints the scene reloads, with health back at 30 and the Player at
                // (0, 1).
                Assert.Equal("EN: 30", p.Text("Health UI"));
                Assert.Equal(new Vector3(0, 1), p.At("Player"));
                // Killed by an enemy, which makes the Player invulnerable: after the reload enemies hurt again.
                p.Get<HasHealth>("Player").ChangeHealth(-25);
                p.Teleport(12);
                for (int i = 0; i < 240 && p.Count("[audio] Death") < 2; i++) p.Run(1);
                p.Run(120);
                p.Teleport(12);
                for (int i = 0; i < 240 && p.Text("Health UI") == "EN: 30"; i++) p.Run(1);
                Assert.Equal("EN: 20", p.Text("Health UI"));
            }
        }
    }

    [Fact]
    public void ABulletOpensBothDoorHalvesForOneAndAHalfSeconds()
    {
        var p = new Play();
        p.Teleport(17);
        p.Run(1, KeyCode.X);
        p.Run(15);
        var doors = Engine.Objects.Where(go => go.name == "Door").ToList();
        Assert.Equal(2, doors.Count);
        Assert.All(doors, door => Assert.Equal(Color.clear, door.GetComponent<SpriteRenderer>().color));
        Assert.All(doors, door => Assert.True(door.GetComponent<BoxCollider>().isTrigger));
        // The doors must still be open 95 frames after the shot and shut by 105. With 1.5 seconds
        // being 90 frames, this holds when the bullet reaches them 6 to 15 frames after firing.
        p.Run(80);
        Assert.True(doors[1].GetComponent<BoxCollider>().isTrigger);
        p.Run(10);
        Assert.All(doors, door => Assert.Equal(Color.white, door.GetComponent<SpriteRenderer>().color));
        Assert.All(doors, door => Assert.False(door.GetComponent<BoxCollider>().isTrigger));
    }

    [Fact]
    public void TheDoorwayTakesThePlayerToTheNextRoomAndTheCameraFollows()
    {
        var p = new Play();
        p.Teleport(17);
        p.Run(1, KeyCode.X);
        // Forty frames of running right through the opened door take the Player out of play, start
        // "Music2" and set the camera's x limits to 25.75 and 40.
        p.Run(40, KeyCode.RightArrow);
        Assert.False(p.Player.activeSelf);
        Assert.Contains("[audio] Music2", p.log);
        Assert.Contains("[audio] TP", p.log);
        var cam = p.Get<CameraController>("Main Camera");
        Assert.Equal(new Vector3(25.75f, 4, -10), cam.camMin);
        Assert.Equal(new Vector3(40, 4, -10), cam.camMax);
        p.Run(90);
        Assert.True(p.Player.activeSelf);
        // Ninety frames later the Player is active again at x 22.75 while "Room 1" is still shown.
        // Forty frames after that, only "Room 2" is active and the camera is within 0.25 of its
        // left limit.
        Assert.Equal(22.75f, p.At("Player").x, 3);
        Assert.True(p["Room 1"].activeSelf);
        p.Run(40);
        Assert.False(p["Room 1"].activeSelf);
        Assert.True(p["Room 2"].activeSelf);
        Assert.InRange(p.At("Main Camera").x, 25.5f, 25.75f);
    }

    [Fact]
    public void ZoomerGoesRoundItsBlockAndStopsOutOfView()
    {
        var p = new Play();
        var start = p.At("Zoomer");
        float lowest = start.y, nearest = 1;
        // Over 130 frames the Zoomer must dip to y 1.5 and, after frame 60, come back within 0.05
        // of where it started.
        for (int i = 0; i < 130; i++)
        {
            p.Run(1);
            lowest = MathF.Min(lowest, p.At("Zoomer").y);
            if (i > 60) nearest = MathF.Min(nearest, (p.At("Zoomer") - start).magnitude);
        }
        Assert.Equal(1.5f, lowest, 1);
        Assert.InRange(nearest, 0, 0.05f);

        // From x 9.6 the Zoomers log "IN DA CAMERA". Two seconds after moving to x -3, the last
        // camera line is "OUT OF CAMERA" and both movers are disabled.
        p.Teleport(9.6f);
        p.Run(60);
        Assert.Contains("IN DA CAMERA", p.log);
        p.Teleport(-3);
        p.Run(120);
        Assert.Equal("OUT OF CAMERA", p.log.Last(l => l.EndsWith("CAMERA")));
        Assert.False(p.Get<ZoomerMovement>("Zoomer").enabled);
        Assert.False(p.Get<ZoomerMovement>("Zoomer 2").enabled);
    }

    [Fact]
    public void RipperTurnsAtWallsAndABulletHaltsIt()
    {
        var p = new Play();
        p.Run(1);
        Assert.Equal(2, p.Velocity("Ripper").x);
        p.Run(70);
        Assert.Equal(-2, p.Velocity("Ripper").x);
        // With the Player 0.2 left of the Ripper shooting up, the Ripper stops on the frame its
        // sound logs. It is still stopped 10 frames later and moving at -2 again 3 frames after
        // that.
        p.Teleport(p.At("Ripper").x - 0.2f);
        p.Run(1, KeyCode.UpArrow, KeyCode.X);
        for (int i = 0; i < 30 && !p.log.Contains("[audio] Ripper"); i++) p.Run(1);
        Assert.Equal(Vector3.zero, p.Velocity("Ripper"));
        p.Run(10);
        Assert.Equal(Vector3.zero, p.Velocity("Ripper"));
        p.Run(3);
        Assert.Equal(-2, p.Velocity("Ripper").x);
    }

    [Fact]
    public void ReoRestsThenDivesTowardThePlayerAndClimbsBack()
    {
        var p = new Play();
        p.Teleport(22);
        var start = p.At("Reo");
        // The Reo holds still for 59 frames, then within 20 more moves left and over a unit down.
        // Within two seconds its y velocity turns upward.
        p.Run(59);
        Assert.Equal(start, p.At("Reo"));
        p.Run(20);
        Assert.True(p.At("Reo").x < start.x && p.At("Reo").y < start.y - 1);
        for (int i = 0; i < 120 && p.Velocity("Reo").y <= 0; i++) p.Run(1);
        Assert.True(p.Velocity("Reo").y > 0);
    }

    [Fact]
    public void SkreeDivesAtThePlayerBelowAndBurstsIntoFourBullets()
    {
        var p = new Play();
        p.Teleport(30);
        p.Run(2);
        Assert.Equal(new Vector3(-1, -5), p.Velocity("Skree"));
        int frames = 0;
        // The burst comes 140 to 160 frames after the dive and leaves exactly four enemy bullets.
        for (; frames < 200 && p["Skree"] != null; frames++) p.Run(1);
        Assert.InRange(frames, 140, 160);
        Assert.Equal(4, Engine.Objects.Count(go => go.name == "Enemy Bullet(Clone)"));

        // A freeze (as a pick-up makes) from the frame it lands still gives one burst.
        p = new Play();
        p.Teleport(30);
        p.Run(2);
        // Once the Skree's fall has stopped, 30 frozen frames followed by 70 more must still give
        // four bullets, not eight.
        for (int i = 0; i < 200 && p.Velocity("Skree").y != 0; i++) p.Run(1);
        Time.timeScale = 0;
        p.Run(30);
        Time.timeScale = 1;
        p.Run(70);
        Assert.Equal(4, Engine.Objects.Count(go => go.name == "Enemy Bullet(Clone)"));
    }

    [Fact]
    public void ZebSpawnerMakesAZebEveryThreeSecondsThatRisesThenFliesAtThePlayer()
    {
        var p = new Play();
        p.Run(180);
        Assert.Null(p["Zeb(Clone)"]);
        p.Run(2);
        Assert.Equal(new Vector3(0, 10), p.Velocity("Zeb(Clone)"));
        var zeb = p["Zeb(Clone)"];
        for (int i = 0; i < 300 && zeb.GetComponent<Rigidbody>().velocity.x == 0; i++) p.Run(1);
        Assert.Equal(new Vector3(-10, 0), zeb.GetComponent<Rigidbody>().velocity);
        Assert.InRange(zeb.transform.position.y, 0.5f, 5);
        // Time.time times 60 is the frame count so far, rounded against float error. This runs to
        // frame 362, which is 180 frames (three seconds) after the first Zeb at 182, when a second
        // Zeb must exist.
        p.Run(362 - (int)MathF.Round(Time.time * 60));
        Assert.Equal(2, Engine.Objects.Count(go => go.name == "Zeb(Clone)"));
    }

    [Fact]
    public void GodModeKeepsThePlayerFromHarmAndFillsTheMissiles()
    {
        var p = new Play();
        // God mode logs on key 1. A frame later missiles read 255, and visits to x 8 and x 12,
        // which cost health in other tests, leave it at 30.
        p.Run(1, KeyCode.Alpha1);
        Assert.Contains("GOD MODE: True", p.log);
        p.Run(1);
        Assert.Equal("Missles: 255", p.Text("Missles UI"));
        Assert.True(p["Missles UI"].activeSelf);
        p.Teleport(8);
        p.Run(60);
        p.Teleport(12);
        p.Run(120);
        Assert.Equal(30, p.Get<HasHealth>("Player").GetHealth());
    }

    [Fact]
    public void KeyFourTogglesBetweenTheLevels()
    {
        var p = new Play();
        p.Run(1, KeyCode.Alpha4);
        Assert.Equal("Custom_Level", SceneManager.GetActiveScene().name);
        // An empty frame between presses lets GetKeyDown see Alpha4 as a fresh press.
        p.Run(1);
        p.Run(1, KeyCode.Alpha4);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SpaceSlidesThePanelAwayAndBackAndTheSignAppearsOnEnter()
    {
        var p = new Play();
        p.Run(1, KeyCode.Space);
        p.Run(100);
        // Space slides the panel to x -272 within 100 frames, and a second press brings it back to
        // 0, both checked to whole units.
        Assert.Equal(-272, p.Get<RectTransform>("Panel").anchoredPosition.x, 0);
        p.Run(1, KeyCode.Space);
        p.Run(100);
        Assert.Equal(0, p.Get<RectTransform>("Panel").anchoredPosition.x, 0);

        Assert.False(p.Get<Canvas>("Door Sign").enabled);
        p.Teleport(16.5f);
        p.Run(10, KeyCode.LeftArrow);
        Assert.True(p.Get<Canvas>("Door Sign").enabled);
    }

    [Fact]
    public void ScreenShakeMovesItsObjectForTheDurationThenBackToZero()
    {
        var p = new Play();
        p.Run(1);
        var shake = p["Screen Shake"].transform;
        // Shake(0.5, 0.3) holds the object 0.3 from zero at a changing offset, then returns it to
        // zero once half a second (30 frames) has passed.
        ScreenShakeEffect.Shake(0.5f, 0.3f);
        var first = shake.localPosition;
        p.Run(10);
        Assert.Equal(0.3f, shake.localPosition.magnitude, 3);
        Assert.NotEqual(first, shake.localPosition);
        p.Run(20);
        Assert.Equal(Vector3.zero, shake.localPosition);
    }

    [Fact]
    public void FunBallSpeedsUpWithTheArrowsAndRunsEveryCallbackOnAHit()
    {
        var p = new Play("FunBall");
        int hits = 0;
        p.Get<EECS494FunBallController>("Fun Ball").collision_callbacks.Add(hit => hits++);
        p.Run(60, KeyCode.RightArrow);
        // In the "FunBall" scene, a second of right arrow brings the ball's x speed to between
        // 0.95 and 1. Its hit on the right logs once and runs the added callback once.
        Assert.InRange(p.Velocity("Fun Ball").x, 0.95f, 1);
        p.Run(200, KeyCode.RightArrow);
        Assert.Equal(1, p.Count("Fun Ball hit Right"));
        Assert.Equal(1, hits);
    }
}
