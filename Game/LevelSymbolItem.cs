/*
 * Draws one level marker from a ModelLevelSimpleMessage: the level id, a lit or dark body
 * depending on whether the level is open, its star rating, and a guide particle. bindMessage
 * stores the message and redraws it. Flush can be called again to redraw after the message
 * changes, but only once a message has been bound.
 */
using UnityEngine;

class LevelSymbolItem : MonoBehaviour
{
    ModelLevelSimpleMessage message;
    public SpriteRenderer[] stars;
    public TextMesh num;
    public SkinnedMeshRenderer body;
    public Sprite lightSprite;
    public Sprite darkSprite;
    public Material lightBody;
    public Material darkBody;
    public GameObject guidParticle;

    public void bindMessage(ModelLevelSimpleMessage msg)
    {
        message = msg;
        Flush();
    }

    public void Flush()
    {
        num.text = "" + message.id;
        // Renderer.materials returns a copy, so assigning into its elements does not change the
        // renderer; only the material assignments below do.
        for (int i = 0; i < body.materials.Length; i++)
        {
            if (message.isOpen)
            {
                body.materials[i] = lightBody;
                body.material = lightBody;
            }
            else
            {
                body.materials[i] = darkBody;
                body.material = darkBody;
            }
        }

        // With a nonzero rating every star is shown and the first starNumber are lit, so 3 stars
        // with starNumber 2 give two light stars and one dark; a zero rating hides them all.
        if (message.starNumber > 0)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if (i < message.starNumber)
                {
                    stars[i].sprite = lightSprite;
                }
                else
                {
                    stars[i].sprite = darkSprite;
                }
            }
        }
        else
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            }
        }
        // Only the level whose id equals the manager's next challenge level shows the guide
        // particle.
        if (message.id == ModelLevelCompleteManager.instance.NextChallengeLevel())
        {
            guidParticle.SetActive(true);
        }
        else
        {
            guidParticle.SetActive(false);
        }
    }
}
