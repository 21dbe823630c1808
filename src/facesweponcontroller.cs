/*
 * Spawns an effect and an item at a face's point for number keys 1 to 6, each turned to look along
 * that face's outward direction and parented to this object, and destroys both after one second.
 * Keys 1 and 5 spawn every frame while held and the other keys once per press, the same key
 * pattern the force code uses.
 */
using UnityEngine;

public class facesweponcontroller : MonoBehaviour
{
    [Header("faces reload time")]
    public float reloadtf1;
    public float reloadtf2;
    public float reloadtf3;
    public float reloadtf4;
    public float reloadtf5;
    public float reloadtf6;


    [Header("references")]
    public Transform face1p;
    public Transform face2p;
    public Transform face3p;
    public Transform face4p;
    public Transform face5p;
    public Transform face6p;



    [Header("sounds and visuals")]
    public GameObject effectf1;
    public GameObject effectf2;
    public GameObject effectf3;
    public GameObject effectf4;
    public GameObject effectf5;
    public GameObject effectf6;


    /// <summary>
    /// Second set of prefabs, spawned beside each effect with the same point and rotation.
    /// </summary>
    [Header("sounds and visuals")]
    public GameObject itemf1;
    public GameObject itemf2;
    public GameObject itemf3;
    public GameObject itemf4;
    public GameObject itemf5;
    public GameObject itemf6;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update() {

        // GetKey is true on every frame while the key is held, so holding 1 spawns a pair each
        // frame; at 60 frames a second, about 60 pairs are alive at once.
        if (Input.GetKey("1"))
        {
            // LookRotation aims the copy's forward along the body's world-space down direction;
            // with transform as parent, the copy moves with the body.
            GameObject effectinst1 = Instantiate(effectf1, face1p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.down)), transform);
            // The second argument is a delay in seconds, so each copy lasts one second.
            Destroy(effectinst1, 1);

            GameObject iteminst1 = Instantiate(itemf1, face1p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.down)), transform);
            Destroy(iteminst1, 1);
        }
        // GetKeyDown fires only on the frame the key goes down, giving one pair per press.
        if (Input.GetKeyDown("2"))
        {
            GameObject effectinst2 = Instantiate(effectf2, face2p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.forward)), transform);
            Destroy(effectinst2, 1);

            GameObject iteminst2 = Instantiate(itemf2, face2p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.forward)), transform);
            Destroy(iteminst2, 1);
        }
        if (Input.GetKeyDown("3"))
        {
            GameObject effectinst3 = Instantiate(effectf3, face3p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.right)), transform);
            Destroy(effectinst3, 1);

            GameObject iteminst3 = Instantiate(itemf3, face3p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.right)), transform);
            Destroy(iteminst3, 1);
        }
        if (Input.GetKeyDown("4"))
        {
            GameObject effectinst4 = Instantiate(effectf4, face4p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.left)), transform);
            Destroy(effectinst4, 1);

            GameObject iteminst4 = Instantiate(itemf4, face4p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.left)), transform);
            Destroy(iteminst4, 1);
        }
        // Like key 1, key 5 spawns on every frame while held.
        if (Input.GetKey("5"))
        {
            GameObject effectinst5 = Instantiate(effectf5, face5p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.back)), transform);
            Destroy(effectinst5, 1);

            GameObject iteminst5 = Instantiate(itemf5, face5p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.back)), transform);
            Destroy(iteminst5, 1);
        }
        if (Input.GetKeyDown("6"))
        {
            GameObject effectinst6 = Instantiate(effectf6, face6p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.up)), transform);
            Destroy(effectinst6, 1);

            GameObject iteminst6 = Instantiate(itemf6, face6p.position, Quaternion.LookRotation(transform.TransformDirection(Vector3.up)), transform);
            Destroy(iteminst6, 1);
        }

    }


}
