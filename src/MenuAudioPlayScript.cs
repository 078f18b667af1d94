using UnityEngine;

public class MenuAudioPlayScript : MonoBehaviour
{
    #region Script Behavior
    [Header("Script Behavior")]
    [SerializeField, TextArea]
    public string description;
    #endregion Script Behavior

    #region Visible Variables
    [Header("Visible Variables")]
    [SerializeField]
    public AudioSource audio1;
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
    /// This is meant as a UI event target. Play restarts the clip if it is already playing. audio1
    /// must be assigned.
    /// </summary>
    public void Audio1Play()
    {
        audio1.Play();
    }
}
