// The start: the host's part over the stand-in in stubs/. One frame per input line, with its keys held.
using System;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    // A fresh scene of ground, cube ("dado"), camera and enemy, joined as the editor would join them.
    public static (GameObject cube, GameObject camera, GameObject enemy) Scene()
    {
        // Empties the scene, pending delayed calls and contacts, and resets the frame count, step
        // count and held keys, so every call starts a new scene at time 0; the tests rely on this
        // between cases.
        Engine.Clear();
        // Layer 8 becomes the ground mask 1 << 8 = 256 below; Physics picks objects by this bit of
        // a mask.
        var ground = new GameObject("ground") { layer = 8 };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // A centre at y -0.5 and a height of 1 put the top at y 0; a width of 24 spans -12 to 12
        // in x and z.
        ground.AddComponent<BoxCollider>().size = new Vector3(24, 1, 24);

        var cube = new GameObject("dado") { layer = 9 };
        cube.transform.position = new Vector3(0, 1, 0);
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<cube_health>();
        var recoil = cube.AddComponent<cubecontroller>();
        var weapons = cube.AddComponent<facesweponcontroller>();
        // Prefab takes both templates out of the scene, so Engine.Frame never starts or updates
        // them; only copies made with Instantiate run.
        GameObject effect = Prefab("effect"), item = Prefab("item");
        // Index i-1 gives face i its axis: face1 down, face2 forward, face3 right, face4 left,
        // face5 back, face6 up.
        Vector3[] faces = { Vector3.down, Vector3.forward, Vector3.right, Vector3.left, Vector3.back, Vector3.up };
        for (int i = 1; i <= 6; i++)
        {
            var face = new GameObject("face" + i + "p");
            face.transform.parent = cube.transform;
            // Half a unit along the axis puts each point on the surface of the unit cube.
            face.transform.localPosition = faces[i - 1] * 0.5f;
            // Field names are built from i, e.g. face3p, effectf3, itemf3 and speedf3; a name with
            // no public field makes GetField return null and SetValue throw.
            Set(weapons, "face" + i + "p", face.transform);
            Set(weapons, "effectf" + i, effect);
            Set(weapons, "itemf" + i, item);
            Set(recoil, "speedf" + i, 500f);
        }

        var camera = new GameObject("camera");
        var follower = camera.AddComponent<cameraFollower>();
        follower.target = cube.transform;
        follower.offset = new Vector3(0, 0, -8);
        // Starts the camera at (0, 1, -8), already at its offset.
        camera.transform.position = cube.transform.position + follower.offset;

        var bullet = Prefab("bullet");
        bullet.tag = "bullet";
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);

        var enemy = new GameObject("enemy");
        // 11 units from the cube's centre along z and 10.5 from the face of its box, so just
        // outside sightRange 10.
        enemy.transform.position = new Vector3(0, 1, 11);
        enemy.AddComponent<NavMeshAgent>();
        var member = enemy.AddComponent<membroftheENEMYTEAM>();
        // Masks by layer bit: 1 << 8 = 256 for the ground, 1 << 9 = 512 for the cube.
        member.whatIsGround = 1 << ground.layer;
        member.whatIsPlayer = 1 << cube.layer;
        member.sightRange = 10;
        member.attackRange = 5;
        member.walkPointRange = 6;
        member.timeBetweenAttacks = 0.5f;
        member.health = 50;
        // The bullet prefab stays outside the scene, with tag bullet and a box of size 1.5.
        member.projectile = bullet;
        return (cube, camera, enemy);
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Engine.scene.Remove(prefab);
        return prefab;
    }

    static void Set(object script, string field, object value) => script.GetType().GetField(field).SetValue(script, value);

    static void Main()
    {
        var (cube, camera, enemy) = Scene();
        var member = enemy.GetComponent<membroftheENEMYTEAM>();
        // Sent once before the loop, so the range gizmos print ahead of the first frame.
        enemy.SendMessage("OnDrawGizmosSelected");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Empty entries are dropped, so a blank line is a frame with no keys held.
            Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // The cube may have left the scene, and then only gone is printed for it.
            string dado = Engine.scene.Contains(cube)
                ? $"at {cube.transform.position} turned {cube.transform.eulerAngles} moving {cube.GetComponent<Rigidbody>().velocity} health {cube.GetComponent<cube_health>().playerHealth}"
                : "gone";
            Console.WriteLine($"t {Engine.time:0.00} | dado {dado} | enemy at {enemy.transform.position} sight {member.playerInSightRange} attack {member.playerInAttackRange} | camera at {camera.transform.position} | objects {Engine.scene.Count}");
        }
    }
}
