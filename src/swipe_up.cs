/*
 * Moves this element with a slider value and reports completion to the parent CheckMiniGame when
 * the slider reaches its maximum. cheekMission mirrors that state so other scripts can poll it.
 */
using UnityEngine;
using UnityEngine.UI;

public class swipe_up : MonoBehaviour
{
    RectTransform m_RectTransform;
    public Slider mainSlider;
    float m_YAxis;

    public bool cheekMission;
    private void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_YAxis = m_RectTransform.anchoredPosition.y;
    }

    public void test(float newvalue)
    {

            m_RectTransform.anchoredPosition = new Vector2(m_RectTransform.anchoredPosition.x, m_YAxis + newvalue);

            // Turning off interaction locks the slider at its maximum once the goal is reached.
            if (mainSlider.value == mainSlider.maxValue)
            {
                mainSlider.interactable =false;
                GetComponentInParent<CheckMiniGame>().GameCompleted();
            }
        
   
    }

    private void Update()
    {
        if(mainSlider.value >= mainSlider.maxValue)
            cheekMission = true;
    }

}
