using UnityEngine;

public class CompleteMenu : MonoBehaviour
{
    public LevelConfig LevelConfig { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        // Resolved once at Start; stays null if no LevelConfig exists in the scene.
        LevelConfig = FindObjectOfType<LevelConfig>();
    }
}
