// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a new Play, which resets the engine and reloads the Main scene, so tests share
/// no state; Play's assembly attribute keeps them from running in parallel.
/// </summary>
public class RuleTests
{
    [Fact]
    public void InTheAirTheRunIsSlowerAndARunningJumpKeepsItsMomentum()
    {
        var p = new Play();
        // Z is pressed alone for one frame and right is held only afterwards, so the run happens
        // in the air. Its speed is 4.05, checked to three decimals.
        p.Run(1, KeyCode.Z);
        p.Run(20, KeyCode.RightArrow);
        Assert.Equal(4.05f, p.Velocity("Player").x, 3);

        p = new Play();
        // After one idle frame, right and Z are pressed together, so the run starts on the ground.
        // The full 4.5 is kept through 20 frames with no keys.
        p.Run(1);
        p.Run(1, KeyCode.RightArrow, KeyCode.Z);
        p.Run(20);
        Assert.Equal(4.5f, p.Velocity("Player").x);
        // After 120 more frames with no keys, the horizontal speed is back to zero.
        p.Run(120);
        Assert.Equal(0, p.Velocity("Player").x);
    }

    [Fact]
    public void UnderAntiGravityTheJumpPointsDown()
    {
        var p = new Play();
        // The item just right of x = -7 is picked up first, C is pressed, and then 60 idle frames
        // pass before the jump.
        p.PickUpFrom(-7);
        p.Run(1, KeyCode.C);
        p.Run(60);
        p.Run(1, KeyCode.Z);
        // A negative y velocity means the jump pushes downward.
        Assert.Equal(-15, p.Velocity("Player").y);
    }

    [Fact]
    public void AMissileDoorStaysShutToABulletAndOpensToAMissile()
    {
        var p = new Play();
        p.Teleport(43.5f);
        var door = p.Get<SpriteRenderer>("Missile Door");
        // A bullet fired here is gone within 10 frames and leaves the door white.
        p.Run(1, KeyCode.X);
        p.Run(10);
        Assert.Null(p["Bullet(Clone)"]);
        Assert.Equal(Color.white, door.color);
        p.Run(1, KeyCode.Alpha1);
        p.Run(1);
        p.Run(1, KeyCode.V);
        p.Run(10);
        // A clear colour and a trigger collider mean the missile opened the door.
        Assert.Equal(Color.clear, door.color);
        Assert.True(p.Get<BoxCollider>("Missile Door").isTrigger);
    }

    [Fact]
    public void WithNoMissilesLeftNoneIsFired()
    {
        var p = new Play();
        p.PickUpFrom(-9);
        // V alternates with idle frames, so each shot is a fresh key press.
        for (int i = 0; i < 6; i++)
        {
            p.Run(1, KeyCode.V);
            p.Run(1);
        }
        // Six presses give only five missiles, and the counter reads 0.
        Assert.Equal(5, Engine.Objects.Count(go => go.name == "Missile(Clone)"));
        Assert.Equal("Missles: 0", p.Text("Missles UI"));
    }

    [Fact]
    public void AMissilePickupWaitsForTheLauncher()
    {
        var p = new Play();
        p.Teleport(-3);
        // Walking into the pickup before the item at -9 is taken leaves the pickup where it is.
        p.Run(5, KeyCode.LeftArrow);
        Assert.NotNull(p["Missle Pickup"]);
        p.PickUpFrom(-9);
        p.Teleport(-3);
        p.Run(5, KeyCode.LeftArrow);
        // Once the launcher is held, the pickup is taken: it moves to x = 45.5 and the counter
        // reads 6.
        Assert.Equal(45.5f, p.At("Missle Pickup").x);
        Assert.Equal("Missles: 6", p.Text("Missles UI"));
    }

    [Fact]
    public void TheBallCannotStandUpUnderAWall()
    {
        var p = new Play();
        p.PickUpFrom(-5);
        p.Run(1, KeyCode.DownArrow);
        p.Teleport(-15.5f);
        // At x = -15.5 the Up key leaves the ball morphed. After rolling left for 30 frames, the
        // same key stands the player up.
        p.Run(1);
        p.Run(1, KeyCode.UpArrow);
        Assert.True(p["Morphed"].activeSelf);
        p.Run(30, KeyCode.LeftArrow);
        p.Run(1, KeyCode.UpArrow);
        Assert.True(p["Standing"].activeSelf);
    }

    [Fact]
    public void GodModeShieldsOnlyThePlayerAndTogglesOff()
    {
        var p = new Play();
        // God mode is on before the shot, yet the bullet still cuts Zoomer 2 to 10 health.
        p.Run(1, KeyCode.Alpha1);
        p.Teleport(9.6f);
        p.Run(1, KeyCode.X);
        p.Run(15);
        Assert.Equal(10, p.Get<HasHealth>("Zoomer 2").GetHealth());
        p.Run(1, KeyCode.Alpha1);
        Assert.Equal("GOD MODE: False", p.log.Last(l => l.StartsWith("GOD")));
    }

    [Fact]
    public void ZoomersWrapRoundTheirBlockInBothDirections()
    {
        string Path(Play p, string name)
        {
            string path = "";
            // The loop adds one letter per change of direction, testing the sign of x before y. A
            // still frame adds nothing, so R, R, D, D becomes RD.
            for (int i = 0; i < 110; i++, p.Run(1))
            {
                var v = p.Velocity(name);
                string way = v.x > 0 ? "R" : v.x < 0 ? "L" : v.y > 0 ? "U" : v.y < 0 ? "D" : "";
                if (!path.EndsWith(way)) path += way;
            }
            return path;
        }
        // The two zoomers circle in opposite directions, and each lap ends back on R.
        Assert.Equal("RDLUR", Path(new Play(), "Zoomer"));
        Assert.Equal("RULDR", Path(new Play(), "Zoomer 2"));
    }

    [Fact]
    public void AKilledEnemyCanLeaveAHealthPickupInItsRoom()
    {
        var p = new Play();
        // A drop percentage of 100 makes the drop certain.
        p.Get<HealthPickupSpawnOnDestroy>("Zoomer 2").drop_percentage = 100;
        p.Teleport(9.6f);
        // The player fires every tenth frame and stops once Zoomer 2 is gone or 120 frames have
        // passed.
        for (int i = 0; i < 120 && p["Zoomer 2"] != null; i++) p.Run(1, i % 10 == 0 ? KeyCode.X : KeyCode.None);
        var drop = p["Health Pickup(Clone)"];
        Assert.Equal("Health", drop.tag);
        Assert.Equal(p["Room 1"].transform, drop.transform.parent);
    }

    [Fact]
    public void BulletsPassPickupsButStopAtOtherTriggers()
    {
        var p = new Play();
        p.Run(1, KeyCode.LeftArrow, KeyCode.X);
        p.Run(15);
        // The left shot flies past x = -2.5, while the health pickup stays and the time scale is
        // still 1.
        Assert.True(p.At("Bullet(Clone)").x < -2.5f);
        Assert.NotNull(p["Health Pickup"]);
        Assert.Equal(1, Time.timeScale);
        p.Run(30);
        p.Teleport(4.5f);
        // Fired right from x = 4.5, the bullet is gone within 5 frames.
        p.Run(1, KeyCode.RightArrow, KeyCode.X);
        p.Run(5);
        Assert.Null(p["Bullet(Clone)"]);
    }

    [Fact]
    public void FromTheRightTheDoorwayLeadsBackToTheFirstRoom()
    {
        var p = new Play();
        p.Teleport(23);
        p.Run(1, KeyCode.LeftArrow, KeyCode.X);
        p.Run(40, KeyCode.LeftArrow);
        // Music1 is logged twice, and the camera takes the first room's bounds.
        Assert.Equal(2, p.Count("[audio] Music1"));
        var cam = p.Get<CameraController>("Main Camera");
        Assert.Equal(new Vector3(-14, 4, -10), cam.camMin);
        Assert.Equal(new Vector3(14.25f, 4, -10), cam.camMax);
        p.Run(130);
        // After 130 frames the player rests at x = 17.25, with Room 2 inactive and Room 1 active.
        Assert.Equal(17.25f, p.At("Player").x, 3);
        Assert.False(p["Room 2"].activeSelf);
        Assert.True(p["Room 1"].activeSelf);
    }
}
