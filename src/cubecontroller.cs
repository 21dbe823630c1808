/*
 * Turns the body in 90-degree steps on Q, W, E, A, S and D, and pushes its Rigidbody with
 * explosion forces from points beside it on number keys 1 to 6. Update reads the key presses and
 * latches keys 2, 3, 4 and 6 so that a press seen between physics steps is not lost. FixedUpdate
 * applies the forces and clears the latches.
 */
using UnityEngine;

public class cubecontroller : MonoBehaviour
{
    [Header("faces recoil force")]
    public float speedf1;
    public float speedf2;
    public float speedf3;
    public float speedf4;
    public float speedf5;
    public float speedf6;
    Rigidbody rigbody;
    // Presses of keys 2, 3, 4 and 6, kept for the next physics step.
    bool press2, press3, press4, press6;

    // Use this for initialization
    void Start()
    {
        // FixedUpdate needs a Rigidbody on this same object, cached here once.
        rigbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            transform.eulerAngles += new Vector3(-90, 0f, 0f);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            transform.eulerAngles += new Vector3(0f, 90, 0f);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            transform.eulerAngles += new Vector3(0f, 0f, 90);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            transform.eulerAngles += new Vector3(90, 0f, 0f);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            transform.eulerAngles += new Vector3(0, -90, 0f);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            transform.eulerAngles += new Vector3(0f, 0f, -90);
        }
        // OR-ing keeps a press true across several frames until FixedUpdate uses it; plain
        // assignment would let a later frame without the press overwrite it before the physics
        // step.
        press2 |= Input.GetKeyDown("2");
        press3 |= Input.GetKeyDown("3");
        press4 |= Input.GetKeyDown("4");
        press6 |= Input.GetKeyDown("6");


    }

    void FixedUpdate()
    {
        // Keys 1 and 5 push every physics step while held; the other keys push once a press, on the
        // first step after it.
        if (Input.GetKey("1"))
        {
            // The explosion centre sits one unit from localPosition along the body's own down
            // direction, so the push points away from that side; speedf1 sets its strength and the
            // radius is 1.
            rigbody.AddExplosionForce(speedf1, transform.localPosition + transform.TransformDirection(Vector3.down), 1);        
        }
        if (press2)
        {
            rigbody.AddExplosionForce(speedf2, transform.localPosition+transform.TransformDirection(Vector3.forward), 1);
        }
        if (press3)
        {
            rigbody.AddExplosionForce(speedf3, transform.localPosition + transform.TransformDirection(Vector3.right), 1);
        }
        if (press4)
        {
            rigbody.AddExplosionForce(speedf4, transform.localPosition + transform.TransformDirection(Vector3.left), 1);
        }
        if (Input.GetKey("5"))
        {
            rigbody.AddExplosionForce(speedf5, transform.localPosition + transform.TransformDirection(Vector3.back), 1);
        }
        if (press6)
        {
            rigbody.AddExplosionForce(speedf6, transform.localPosition + transform.TransformDirection(Vector3.up), 1);
        }
        // Clearing after use makes each latched press push exactly once.
        press2 = press3 = press4 = press6 = false;
      

    }
}
