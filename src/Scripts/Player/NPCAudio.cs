using UnityEngine;
using AK.Wwise;

public class NPCAudio : MonoBehaviour
{
    public AK.Wwise.Event npcAudioEvent;
    private bool hasPlayed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The first call always posts the event. Later calls open the replacement section if a
    /// TechElement is on this object, otherwise post the event again.
    /// </summary>
    public void PlayNPCAudio() {
        if (!hasPlayed) {
            npcAudioEvent.Post(gameObject);
            hasPlayed = true;
        }
        else if (hasPlayed) {
            TechElement te = GetComponent<TechElement>();
            if (te != null) {
                UIManager.instance.ShowReplacementSection(te);
            }
            else if (te == null) {
                npcAudioEvent.Post(gameObject);
            }
        }
    }
}
