// A plain stand-in for 2D Toolkit's sprite and sprite collection: blank placeholders that remember
// what they were last told; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public tk2dSpriteCollectionData Collection { get; private set; }
    public int spriteId { get; private set; }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        Collection = newCollection;
        spriteId = newSpriteId;
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour { }
