/*
 * Shared driver for the stat bars: each frame a subclass's GetProperValue sets how many child
 * Images, in GetComponentsInChildren order, show onSprite, while the rest show offSprite.
 */
using UnityEngine;

public abstract class StatsUIBar : MonoBehaviour {

    private UnityEngine.UI.Image[] images;

    public Sprite onSprite;
    public Sprite offSprite;

    void Start() {
        // Update relies on this cached array, which Unity fills here before the first Update.
        images = GetComponentsInChildren<UnityEngine.UI.Image>();
    }

    public abstract int GetProperValue();
    
	void Update () {

        int value = GetProperValue();

        for(int i = 0; i < images.Length; i++) {

            // Example: value 2 with four images lights the first two; 0 turns all off.
            if(i < value) {
                images[i].sprite = onSprite;
            } else {
                images[i].sprite = offSprite;
            }
        }
	}

    protected GameObject FindPlayer() {

        // Searches the scene on every call, and the null result lets subclasses return 0.
        var choppa = FindObjectOfType<PlayerLogic>();

        if(choppa) {
            return choppa.gameObject;
        }

        return null;
    }
}
