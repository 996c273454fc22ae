using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUIManager : MonoBehaviour
{
    public GameObject buttonsSection;
    public GameObject loadingSection;
    private Animator myAnimator;
    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Loads by build index 1, so the build order decides which scene opens; the loading section is
    /// shown first.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        myAnimator.SetTrigger("Load");
        buttonsSection.SetActive(false);
        loadingSection.SetActive(true);
        SceneManager.LoadScene(1);
    }

    public void OnQuitButtonClicked()
    {
        Application.Quit();
    }
}
