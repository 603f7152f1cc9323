/*
 * Loads the configured scene asynchronously once the loading text has shown, fills an Image with
 * the load progress, and activates the scene only after the loaded text has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoadController : MonoBehaviour
{
    AsyncOperation sceneLoadAsync;
    [SerializeField] string loadSceneName;
    [SerializeField] Image loadAmountView;
    [SerializeField] TextStepDisplay loadTextDisplay;
    [SerializeField] string loadingText;
    [SerializeField] string loadedText;


    void Start()
    {
        loadTextDisplay.RemoveAll();
        loadAmountView.fillAmount = 0;
    }

    public void Load()
    {
        loadTextDisplay.SetUp("『" + loadingText + "』", "", "", () =>
         {
             StartCoroutine(nameof(LoadScene));
         });
    }

    IEnumerator LoadScene()
    {
        sceneLoadAsync = SceneManager.LoadSceneAsync(loadSceneName);
        // While activation is held back, Unity stops reporting progress at 0.9, which is why the
        // loop ends there.
        sceneLoadAsync.allowSceneActivation = false;

        do
        {
            // Yields before the first read, so progress is sampled at least one frame after the
            // load starts.
            yield return null;
            loadAmountView.fillAmount = sceneLoadAsync.progress;
        } while (sceneLoadAsync.progress < 0.9f);

        // Progress stops at 0.9, so the bar is set to full by hand.
        loadAmountView.fillAmount = 1f;
        loadTextDisplay.SetUp("『" + loadedText + "』", "", "", () =>
         {
             sceneLoadAsync.allowSceneActivation = true;
         });
    }
}
