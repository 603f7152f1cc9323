/*
 * Returns to the title: it freezes scaled time, fades out, then restores time, saves and loads the
 * Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleSceneLoader
{
    private FadeManager fadeManager;
    private SaveData.SaveExecutor saveExecutor;

    public TitleSceneLoader(FadeManager fadeManager, SaveData.SaveExecutor saveExecutor)
    {
        this.fadeManager = fadeManager;
        this.saveExecutor = saveExecutor;
    }

    public void ReturnTitle()
    {
        // Time is frozen so that gameplay stops during the fade.
        Time.timeScale = 0;

        fadeManager.FadeOutStart(() =>
        {
            // Time is restored before the load; otherwise the next scene would start with time
            // stopped.
            Time.timeScale = 1;

            saveExecutor.Save();

            SceneManager.LoadScene("Title");
        }, 0.5f);
    }
}
