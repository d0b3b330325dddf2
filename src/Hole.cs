/*
 * Moves this object sideways by the first touch's drag, clamped to x between -0.44 and 0.41. It
 * also plays death effects. setDDDDie plays a random particle from dieParticle. For an object
 * named Human1 or Human2, or a clone of either, it spawns a copy of the matching prefab at that
 * prefab's own position and rotation. onceee blocks a second spawn until falo clears it 0.1
 * seconds later.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{
    [SerializeField]
    private float holeSpeed;
    private float MouseMovementSpeed;
    public GameObject Player;
    public GameObject trail;
    public ParticleSystem[] dieParticle;

    public GameObject human1, human2;
    public Vector3 huVe1, huve2;

    public bool onceee;

    void falo() {
        onceee = false;
    }
    public void setDDDDie(string otherName) {

        dieParticle[Random.Range(0, dieParticle.Length)].Play();
        if (otherName == "Human1" || otherName == "Human1(Clone)")
        {
            if (!onceee)
            {
                Instantiate(human1, human1.transform.position, human1.transform.rotation);
                Invoke("falo", 0.1f);
                onceee = true;
            }
        }
        if (otherName == "Human2" || otherName == "Human2(Clone)")
        {
            if (!onceee)
            {
                Instantiate(human2, human2.transform.position, human2.transform.rotation);
                Invoke("falo", 0.1f);
                onceee = true;
            }
        }

    }

    void Start()
    {
        holeSpeed = 1.5f;
        MouseMovementSpeed = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        // Replaces the value Start set, every frame. For example, a 50-pixel drag in a
        // 0.016-second frame moves 50 × 0.016 × 0.1 = 0.08 units.
        MouseMovementSpeed = 0.1f;
       
        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                transform.position += new Vector3(Input.touches[0].deltaPosition.x * Time.deltaTime * MouseMovementSpeed,0 ,0);
            }
        }

        if (transform.position.x > 0.41f)
        {
            transform.position = new Vector3(0.41f, transform.position.y, transform.position.z);
        }
        else if (transform.position.x < -0.44f)
        {
            transform.position = new Vector3(-0.44f, transform.position.y, transform.position.z);
        }

    }
}
