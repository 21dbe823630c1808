/*
 * Takes 10 health for each collision with an object tagged bullet, and destroys this object once
 * health reaches zero or below.
 */
using UnityEngine;

public class cube_health : MonoBehaviour
{
    public float playerHealth = 100;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        
    }
    void Update()
    {
        if(playerHealth<=0)
        {
            Debug.Log("UR DED");
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "bullet")
        {
            // Starting from 100, ten bullet hits bring health to 0.
            playerHealth -= 10;
        }
    }

}
