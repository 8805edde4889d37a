using UnityEngine;

/// <summary>
/// Shows the menu screen whose name is At_Screen.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static string At_Screen = "MENU";
    public static MainMenuController instance;
    public GameObject[] screens;

    void Start()
    {
        instance = this;
    }

    public void UpdateScreen()
    {
        foreach (GameObject screen in screens)
            screen.SetActive(screen.name == At_Screen);
    }
}
