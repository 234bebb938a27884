using System;
using UnityEngine;

public class ReSkinAnimation : MonoBehaviour {
    public string spriteSheetName;

    private Sprite[] subSprites;	

    // Hack to reset all sprites in a sprite sheet after reskin,
    // because copying all the sprites and re-assigning to their
    // animations seemed impossible.
    private void LateUpdate () {
        // The sheet is loaded lazily once, from Resources under Characters plus spriteSheetName.
        if (subSprites == null) {
            subSprites = Resources.LoadAll<Sprite>("Characters/" + spriteSheetName);
        }

        var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        // Runs after animation each frame so any sprite an animation sets is replaced by the
        // same-named sprite from the sheet; names with no match are left as they are.
        foreach (var sr in spriteRenderers) {
            string spriteName = sr.sprite.name;
            Sprite replacement = Array.Find(subSprites, item => item.name == spriteName);
            if (replacement) {
                sr.sprite = replacement;
            }
        }
    }
}
