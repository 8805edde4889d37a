using UnityEngine;

/// <summary>
/// The level choice, shown only while isVisible.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    public static LevelSelect instance;
    public bool isVisible;

    void Start()
    {
        instance = this;
    }

    void Update()
    {
        GetComponent<SpriteRenderer>().enabled = isVisible;
    }
}
