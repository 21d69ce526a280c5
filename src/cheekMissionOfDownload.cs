/*
 * After Download is called, fills an image over ten seconds while showing the percentage, then
 * reports completion; disabling resets the progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class cheekMissionOfDownload : MonoBehaviour
{
    float time;
    public Text text;
    public Image mainSlider;
    bool download;
    public Text percentage;

    // Update is called once per frame
    void Update()
    {
        if (download == true)
        {
            if (mainSlider.fillAmount < 1)
            {
                // Adds a tenth of the elapsed seconds each frame: at 60 fps that is about 0.0017
                // per frame, so the bar is full after ten seconds.
                mainSlider.fillAmount += Time.deltaTime / 10;
                float v = (mainSlider.fillAmount * 100);
                percentage.text = v.ToString("0") + "%";
            }
            else
            {
                GetComponent<CheckMiniGame>().GameCompleted();
                download = false;
            }
        }
        
    }

    private void OnDisable()
    {
        mainSlider.fillAmount = 0;
        download = false;
    }

    public void Download()
    {

        download = true;
    }
}
