/*
 * Pages through a fixed array of tutorial slides with next and previous buttons and a
 * "current/total" counter. OnEnable records in PlayerPrefs that the tutorial was opened, writes
 * the total, and sets the button visibility from the index i. That index survives disable and
 * enable, so reopening resumes at the same slide. NextSlide and PreviousSlide each hide the
 * current slide, step i, refresh the counter and buttons, and show the new slide.
 */
using UnityEngine;
using UnityEngine.UI;
public class TutorialSlide : MonoBehaviour
{
    [SerializeField]
    GameObject nextButton;
    [SerializeField]
    GameObject previousButton;
    [SerializeField]
    GameObject mainMenu;
    [SerializeField]
    GameObject tutorialPanel;
    /// <summary>
    /// Zero-based index of the shown slide; the counter displays i + 1, so i = 2 of 5 slides reads
    /// "3" beside "/5".
    /// </summary>
    int i = 0;

    [SerializeField]
    GameObject[] slides;

    [SerializeField]
    Text maxLength;
    [SerializeField]
    Text counter;
    void OnEnable()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        maxLength.text = "/" + slides.Length.ToString();
        counter.text = (i + 1).ToString();
        // With a single slide, i = 0 already equals the last index, so the next button starts
        // hidden.
        if (i >= slides.Length - 1)
        {

            nextButton.SetActive(false);
        }
        else
        {
            nextButton.SetActive(true);
        }
        if (i == 0)
            previousButton.SetActive(false);
        else
            previousButton.SetActive(true);
    }

    public void NextSlide()
    {

        slides[i].SetActive(false);
        i++;

        counter.text = (i + 1).ToString();

        // With 5 slides, stepping to i = 4 hides the next button, so NextSlide cannot be clicked
        // past the end.
        if (i >= slides.Length - 1)
        {

            nextButton.SetActive(false);
        }
        else
        {
            nextButton.SetActive(true);
        }
        if (i > 0)
        {
            previousButton.SetActive(true);
        }
        slides[i].SetActive(true);
    }
    public void PreviousSlide()
    {

        slides[i].SetActive(false);
        i--;
        counter.text = (i + 1).ToString();
        // After stepping back, i is always below the last index, so the next button always
        // reappears here.
        if (i < slides.Length - 1)
        {
            nextButton.SetActive(true);
        }
        if (i == 0)
        {
            previousButton.SetActive(false);
        }
        else
        {
            previousButton.SetActive(true);
        }
        slides[i].SetActive(true);

    }
}
