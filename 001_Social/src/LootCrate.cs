/*
 * Rolls a crate's loot multiplier when it spawns and shows the matching sprite, swapped for a
 * seasonal variant when a child date-range component is active. When it touches a collecting
 * layer, it passes its type to the player logic, spawns coins for the value that comes back and
 * destroys itself.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class LootCrate : MonoBehaviour {

    public Sprite regularSprite;
    public Sprite x2Sprite;
    public Sprite x3Sprite;
    public Sprite regularSpriteChristmas;
    public Sprite x2SpriteChristmas;
    public Sprite x3SpriteChristmas;
    public Sprite regularSpriteAnniversary;
    public Sprite x2SpriteAnniversary;
    public Sprite x3SpriteAnniversary;
    public LootType type;
    public GameObject coinPrefab;
    public LayerMask collectingLayers;

    private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start ()
	{   
        spriteRenderer = GetComponent<SpriteRenderer>();

	    // The roll is in [0,1]. Above 0.99 gives X3 (about 1%), above 0.75 gives X2 (about 24%),
	    // and anything else gives REGULAR.
	    float spawnRate = Random.Range(0.0f, 1.0f);

	    if (spawnRate > 0.99f)
	    {   
	        type = LootType.X3;
	    }
	    else if (spawnRate > 0.75f)
	    {
            type = LootType.X2;
	    }
	    else
	    {
	        type = LootType.REGULAR; 
        }

	    if (LootType.X3.Equals(type))
	    {
	        spriteRenderer.sprite = x3Sprite;
	    }
        else if (LootType.X2.Equals(type))
        {
            spriteRenderer.sprite = x2Sprite;
        }
	    else
	    {
	        spriteRenderer.sprite = regularSprite;
	    }

	    // Seasonal sprites replace the default one. The anniversary check runs after the Christmas
	    // check, so if both ranges are active the anniversary sprite wins.
	    DisableByDateRange christmasByDateRange = System.Array.Find(GetComponentsInChildren<DisableByDateRange>(), d => d.type == DisableByDateRange.Type.CHRISTMAS);
	    if (christmasByDateRange != null && christmasByDateRange.IsDateRangeActive())
	    {
	        if (LootType.X3.Equals(type))
	        {
	            spriteRenderer.sprite = x3SpriteChristmas;
	        }
	        else if (LootType.X2.Equals(type))
	        {
	            spriteRenderer.sprite = x2SpriteChristmas;
	        }
	        else
	        {
	            spriteRenderer.sprite = regularSpriteChristmas;
	        }
	    }

        DisableByDateRange anniversaryByDateRange = System.Array.Find(GetComponentsInChildren<DisableByDateRange>(), d => d.type == DisableByDateRange.Type.BIRTHDAY);
	    if (anniversaryByDateRange != null && anniversaryByDateRange.IsDateRangeActive())
	    {
	        if (LootType.X3.Equals(type))
	        {
	            spriteRenderer.sprite = x3SpriteAnniversary;
	        }
	        else if (LootType.X2.Equals(type))
	        {
	            spriteRenderer.sprite = x2SpriteAnniversary;
	        }
	        else
	        {
	            spriteRenderer.sprite = regularSpriteAnniversary;
	        }
	    }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {   
        // Turns the layer index into a one-bit mask and tests it against the collecting layers;
        // for example, layer 8 gives 256.
        int layerMask = 1 << collision.gameObject.layer;
        if ((collectingLayers.value & layerMask) != 0)
        {
            // The player logic turns the loot type into a coin count. The coin prefab's own
            // position is used as an offset from the crate, and the spawner's count is set to that
            // value.
            int value = FindObjectOfType<PlayerLogic>().CollectLootCrate(type);
            GameObject spawningObject = Instantiate(coinPrefab, coinPrefab.transform.position + transform.position, Quaternion.identity);
            spawningObject.GetComponent<ConstantSpawner>().spawnCount = value;
            Destroy(gameObject);
        }
    }

    public enum LootType
    {
        REGULAR,
        X2,
        X3
    }
}
