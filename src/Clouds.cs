/*
 * Drifts UI clouds to the left and wraps them back to the right side.
 */
using UnityEngine;

public class Clouds : MonoBehaviour
{
    private RectTransform rectObj;
    [SerializeField] private float speed;
    [SerializeField] private bool isPuffy;
    void Start()
    {
        if (!isPuffy)
        {
            // Non-puffy clouds ignore the inspector speed and take a random leftward speed between
            // -16 and -10.
            speed = Random.Range(-10f, -16f);
        }

        rectObj = GetComponent<RectTransform>();
        if (!isPuffy)
        {
            rectObj.anchoredPosition = new Vector2(rectObj.anchoredPosition.x, Random.Range(-150, 200));
            float scale = Random.Range(0.5f, 1f);
            rectObj.transform.localScale = new Vector3(scale, scale, rectObj.transform.localScale.z);
        }

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(speed * Time.deltaTime, 0, 0);
        if (isPuffy)
        {
            // Puffy clouds keep their height and scale and jump from -700 back to 500.
            if (rectObj.anchoredPosition.x <= -700)
            {
                rectObj.anchoredPosition = new Vector2(500, rectObj.anchoredPosition.y);
            }
        }
        else
        {
            // The integer Random.Range excludes its max, so x lands in 500..509 and y in
            // -150..149. Scale is a float from 0.8 to 1.
            if (rectObj.anchoredPosition.x <= -510)
            {
                rectObj.anchoredPosition = new Vector2(Random.Range(500, 510), Random.Range(-150, 150));
                float scale = Random.Range(0.8f, 1f);
                rectObj.transform.localScale = new Vector3(scale, scale, rectObj.transform.localScale.z);
            }
        }
    }
}
