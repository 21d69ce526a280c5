/*
 * Holds a cosmetic item and its images; on Start it caches its Animator only when hasAnim is set,
 * then moves to skin.position in local space.
 */
using UnityEngine;
using UnityEngine.UI;
public class Skin : MonoBehaviour
{
    public SkinItem skin;
    public bool hasAnim;
    public bool isGlass;

    public Animator animator;

    public Image itemImage;
    public Image storeImage;
    public Image closetImage;

    // Start is called before the first frame update
    void Start()
    {

        if (hasAnim)
        {
            animator = GetComponent<Animator>();
        }
        transform.localPosition = skin.position;
    }
}
