/*
 * Each frame, picks a sprite for every child image by its index, drawing a segmented bar from two
 * integer values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiBar : PropertySolver
{
    public Image[] image;

    public Sprite onSprite;
    public Sprite offSprite;
    public Sprite unlockedSprite;

    public string unlockedPath;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector assignment, and also picks up an Image on this object itself.
        image = GetComponentsInChildren<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        var val = GetIntValue();
        var unlocked = GetIntValue(unlockedPath);
        
        // With value 2, unlocked 4 and six images, indices 0-1 are on, 2-3 unlocked and 4-5 off.
        for (int i = 0; i < image.Length; i++)
        {
            if (i < val)
            {
                image[i].sprite = onSprite;
            }
            else if (i < unlocked)
            {
                image[i].sprite = unlockedSprite;
            }
            else
            {
                image[i].sprite = offSprite;
            }
        }
    }
}
