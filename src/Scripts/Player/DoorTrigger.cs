using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public int ldId;
    private GameDoor myDoor;
    // Start is called before the first frame update
    void Start()
    {
        myDoor = GetComponentInParent<GameDoor>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Records this trigger's ldId on the GameDoor in its parents, only when the player enters.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            myDoor.SetCurrentLD(ldId);
        }
    }
}
