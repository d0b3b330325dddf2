using UnityEngine;

public class CamMove : MonoBehaviour
{
    private PlayerMovement playerMovement;
    // Start is called before the first frame update
    void Start()
    {
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // Matches the player's forward speed along world +Z; a PlayerMovement must exist at Start.
        transform.position += Vector3.forward * Time.deltaTime * playerMovement.PlayerStraightSpeed;
    }
}
