/*
 * Tests that build the scene with Program.Scene, drive it with Engine.Frame or direct messages,
 * and check the cube, camera and enemy by position, velocity, health and scene membership. Each
 * test begins with Scene, which resets the engine's static state, so no test sees objects left by
 * another. Near compares vectors to within 0.01, and Output redirects console writes so printed
 * lines can be checked. Timing checks count frames of 0.02 s each: 25 frames make half a second
 * and 50 make a second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the stand-in's one scene.
public class GameTests
{
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 0.01f, $"{want} != {got}");

    static StringWriter Output()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void CameraClosesAnEighthOfTheGapAndFacesTheCube()
    {
        var (cube, camera, _) = Program.Scene();
        // Puts the camera 8 above its offset position (0, 1, -8); after one frame it must be 7
        // above, closing 1 of the 8-unit gap.
        camera.transform.position = cube.transform.position + new Vector3(0, 8, -8);
        Engine.Frame();
        Near(cube.transform.position + new Vector3(0, 7, -8), camera.transform.position);
        Vector3 look = cube.transform.position - camera.transform.position;
        // Normalising the camera-to-cube vector gives the forward that a camera looking at the
        // cube has.
        Near(look * (1 / look.magnitude), camera.transform.forward);
    }

    [Fact]
    public void BulletsCostTenAndTheTenthKillsTheCube()
    {
        var (cube, _, enemy) = Program.Scene();
        var bullet = new Collision { gameObject = enemy.GetComponent<membroftheENEMYTEAM>().projectile };
        // Nine bullet hits and one contact with the enemy, which has no bullet tag, must leave
        // exactly 10 health.
        for (int i = 0; i < 9; i++) cube.SendMessage("OnCollisionEnter", bullet);
        cube.SendMessage("OnCollisionEnter", new Collision { gameObject = enemy });
        Engine.Frame();
        Assert.Equal(10, cube.GetComponent<cube_health>().playerHealth);
        var output = Output();
        cube.SendMessage("OnCollisionEnter", bullet);
        // Find searches Engine.scene, so the null check passes only once the cube has left the
        // scene by the end of this frame.
        Engine.Frame();
        Assert.Contains("UR DED", output.ToString());
        Assert.Null(GameObject.Find("dado"));
    }

    [Fact]
    public void KeysTurnTheCubeAndTheirPairsTurnItBack()
    {
        var (cube, _, _) = Program.Scene();
        // Each key turns 90 degrees about one axis and the next key must restore exactly zero,
        // since the check is exact equality: q then a about x, w then s about y, e then d about z.
        foreach (var (key, turned) in new[] { ("q", new Vector3(-90, 0, 0)), ("a", default), ("w", new Vector3(0, 90, 0)), ("s", default), ("e", new Vector3(0, 0, 90)), ("d", default) })
        {
            Engine.Frame(key);
            Assert.Equal(turned, cube.transform.eulerAngles);
        }
    }

    [Fact]
    public void RecoilPushesAwayFromTheFiringFace()
    {
        var (cube, _, _) = Program.Scene();
        var body = cube.GetComponent<Rigidbody>();
        // The key is pressed in the first frame and only held in the second, since GetKeyDown
        // compares with the keys of the frame before.
        Engine.Frame("2");
        Engine.Frame("2");
        Near(new Vector3(0, 0, -5), body.velocity);
        Engine.Frame("1");
        Engine.Frame("1");
        // Face 1 is the bottom face, so its recoil is upward, added to the earlier -5 in z.
        Near(new Vector3(0, 10, -5), body.velocity);
        body.velocity = default;
        // w turns the cube 90 degrees about y, which points the forward face along +x.
        Engine.Frame("w");
        // A frame with no fixed step followed by one with two must give the same push, now 5 along
        // -x, as two ordinary frames.
        Engine.steps = 0;
        Engine.Frame("2");
        Engine.steps = 2;
        Engine.Frame("2");
        Near(new Vector3(-5, 0, 0), body.velocity);
    }

    [Fact]
    public void FaceWeaponsSpawnAnEffectAndAnItemForOneSecond()
    {
        var (cube, _, _) = Program.Scene();
        int before = Engine.scene.Count;
        Engine.Frame("3");
        // New objects are appended to the scene list, so Skip(before) yields exactly those spawned
        // in this frame.
        var spawned = Engine.scene.Skip(before).ToArray();
        Assert.Equal(new[] { "effect", "item" }, spawned.Select(g => g.name));
        // Counting the spawn frame, 49 frames pass; at 0.02 s each that is 0.98 s, so both objects
        // must still be present.
        for (int i = 0; i < 48; i++) Engine.Frame();
        foreach (var g in spawned)
        {
            Assert.Equal(cube.transform, g.transform.parent);
            Near(cube.GetComponent<facesweponcontroller>().face3p.position, g.transform.position);
            Near(Vector3.right, g.transform.forward);
        }
        // The 50th frame reaches 1 s, and both objects must be gone.
        Engine.Frame();
        Assert.Equal(before, Engine.scene.Count);
        Engine.Frame("1");
        Engine.Frame("1");
        // Pressing 1 and holding it for a second frame must leave four new objects.
        Assert.Equal(before + 4, Engine.scene.Count);
    }

    [Fact]
    public void EnemyPatrolsChasesAndShoots()
    {
        var (_, _, enemy) = Program.Scene();
        enemy.transform.position = new Vector3(100, 1, 100);
        // Far outside the 24-unit ground, the enemy must not move at all.
        for (int i = 0; i < 5; i++) Engine.Frame();
        Assert.Equal(new Vector3(100, 1, 100), enemy.transform.position);

        (var cube, _, enemy) = Program.Scene();
        var member = enemy.GetComponent<membroftheENEMYTEAM>();
        var start = enemy.transform.position;
        // Runs frames until the enemy first moves, at most 100 of them.
        for (int i = 0; i < 100 && enemy.transform.position == start; i++) Engine.Frame();
        Assert.False(member.playerInSightRange);
        Assert.InRange(member.walkPoint.x, -6, 6);
        // The upper z bound 12 is the ground's far edge, though the start z 11 plus walkPointRange
        // 6 would reach 17.
        Assert.InRange(member.walkPoint.z, 5, 12);

        enemy.transform.position = new Vector3(0, 1, 8);
        // At z 8 the cube's box is 7.5 away: inside sightRange 10, outside attackRange 5.
        Engine.Frame();
        Assert.True(member.playerInSightRange && !member.playerInAttackRange);
        var at = enemy.transform.position;
        Vector3 gap = cube.transform.position - at;
        Engine.Frame();
        // One fixed step moves the agent speed 3.5 times step 0.02, that is 0.07 units, toward the
        // cube.
        Near(at + gap * (0.07f / gap.magnitude), enemy.transform.position);

        enemy.transform.position = new Vector3(0, 1, 4);
        Engine.Frame();
        at = enemy.transform.position;
        // At z 4 the box is 3.5 away, inside attackRange; over 24 more frames the enemy must stay
        // put and exactly one bullet must exist.
        for (int i = 0; i < 24; i++) Engine.Frame();
        Assert.True(member.playerInAttackRange);
        Assert.Equal(at, enemy.transform.position);
        Assert.Single(Engine.scene, g => g.tag == "bullet");
        // One bullet hit of 10 has reached the cube.
        Assert.Equal(90, cube.GetComponent<cube_health>().playerHealth);
        Engine.Frame();
        // The next frame must bring a second bullet; timeBetweenAttacks of 0.5 s is 25 frames.
        Assert.Equal(2, Engine.scene.Count(g => g.tag == "bullet"));
    }

    [Fact]
    public void EnemyIsRemovedHalfASecondAfterItsHealthRunsOut()
    {
        var (_, _, enemy) = Program.Scene();
        var member = enemy.GetComponent<membroftheENEMYTEAM>();
        // 50 health minus 49 leaves 1; the second call takes the last point.
        member.TakeDamage(49);
        Engine.Frame();
        member.TakeDamage(1);
        // 0.5 s is 25 frames: after 24 the enemy must still be in the scene, and after the 25th it
        // must be gone.
        for (int i = 0; i < 24; i++) Engine.Frame();
        Assert.Contains(enemy, Engine.scene);
        Engine.Frame();
        Assert.DoesNotContain(enemy, Engine.scene);
    }

    [Fact]
    public void SelectedEnemyDrawsItsTwoRanges()
    {
        var (_, _, enemy) = Program.Scene();
        var output = Output();
        enemy.SendMessage("OnDrawGizmosSelected");
        var at = enemy.transform.position;
        // Red radius 5 is attackRange and yellow radius 10 is sightRange, drawn in that order.
        Assert.Equal($"gizmo: wire sphere at {at}, radius 5, {Color.red}\ngizmo: wire sphere at {at}, radius 10, {Color.yellow}\n", output.ToString());
    }
}
