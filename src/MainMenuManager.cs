using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    #region Script Behavior
    /// <summary>
    /// The text is only a note shown in the inspector.
    /// </summary>
    [Header("Script Behavior")]
    [SerializeField, TextArea]
    public string description;
    #endregion Script Behavior

    #region Visible Variables
    [Header("Visible Variables")]
    [SerializeField]
    public int levelNumberToLoad;
    #endregion Visible Variables

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The value is a build index, so levelNumberToLoad must match a scene's index in the build
    /// settings.
    /// </summary>
    public void LoadLevel()
    {
        SceneManager.LoadScene(levelNumberToLoad);
    }
}
