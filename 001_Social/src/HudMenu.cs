using UnityEngine;

public class HudMenu : MonoBehaviour
{
    private LevelConfig levelConfig;

    // Start is called before the first frame update
    void Start()
    {
        // Pause throws if called before Start or when no LevelConfig exists.
        levelConfig = FindObjectOfType<LevelConfig>();
    }

    public void Pause()
    {
        levelConfig.Pause();
    }
}
