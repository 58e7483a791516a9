using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorial level until its OK button is pressed. A finished tutorial is kept in
/// PlayerPrefs and is not shown again by Play.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController instance = null;

    public GameObject tutorialLevel;
    public GameObject tutorialOkButton;
    public Transform playerStart;

    public bool tutorialStarted;
    public bool tutorialEnded;
    public bool tutPlayerStop;
    public bool pressInAdvance;

    void Awake()
    {
        instance = this;
        tutorialEnded = PlayerPrefs.GetInt("TutorialEnded") == 1;
    }

    /// <summary>
    /// Starts the tutorial when it was never finished.
    /// </summary>
    public void CheckTutorial()
    {
        if (!tutorialEnded)
        {
            StartTutorial();
        }
    }

    public void StartTutorial()
    {
        tutorialStarted = true;
        tutorialLevel.SetActive(true);
        tutorialOkButton.SetActive(true);
        DeadReset();
    }

    /// <summary>
    /// Puts the player, and the camera behind it, back at the start of the tutorial level.
    /// </summary>
    public void DeadReset()
    {
        GameController.instance.player.transform.position = playerStart.position;
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(playerStart.position.x + CameraFollower.instance.offset.x, cam.position.y, cam.position.z);
    }

    /// <summary>
    /// The OK button: the tutorial is finished for good and the main menu comes back.
    /// </summary>
    public void EndTutorial()
    {
        tutorialOkButton.GetComponent<Button>().enabled = false;
        tutorialStarted = false;
        tutorialEnded = true;
        PlayerPrefs.SetInt("TutorialEnded", 1);
        tutorialLevel.SetActive(false);
        tutorialOkButton.SetActive(false);
        GameController.isEndTutorial = 1;
        GameController.instance.BackToMainMenu(null);
    }
}
