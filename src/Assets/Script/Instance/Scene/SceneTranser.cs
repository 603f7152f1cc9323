/*
 * Loads a scene in the background and holds it back until it is told to switch. Both constructors
 * start LoadScene at once. OnCompleteLoad fires when the load reaches the held point. Trans then
 * lets the scene activate, after a 0.5 second fade-out when a FadeManager was given.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class SceneTranser
{
    FadeManager fadeManeger;
    string targetSceneName;
    AsyncOperation sceneLoadAsync;

    private Subject<Unit> completeLoadSubject = new Subject<Unit>();
    public IObservable<Unit> OnCompleteLoad { get { return completeLoadSubject; } }

    /// <summary>
    /// シーン遷移時にフェードを挟まない場合はこちらのコンストラクタ
    /// </summary>
    /// <param name="targetSceneName">次のシーンの名前</param>
    public SceneTranser(string targetSceneName)
    {
        this.targetSceneName = targetSceneName;
        Observable.FromCoroutine(LoadScene).Subscribe();

    }

    /// <summary>
    /// シーン遷移時にフェードを挟む場合はこちらのコンストラクタ使用
    /// </summary>
    /// <param name="fadeManeger">フェードに使うフェードマネージャー</param>
    /// <param name="targetSceneName">次のシーンの名前</param>
    public SceneTranser(FadeManager fadeManeger, string targetSceneName)
    {
        this.fadeManeger = fadeManeger;
        this.targetSceneName = targetSceneName;
        Observable.FromCoroutine(LoadScene).Subscribe();
    }

    public void Trans()
    {
        // Trans uses sceneLoadAsync, which LoadScene assigns, so LoadScene must already have
        // started.
        if (fadeManeger == null)
        {
            sceneLoadAsync.allowSceneActivation = true;
        }
        else
        {
            fadeManeger.FadeOutStart(() => sceneLoadAsync.allowSceneActivation = true, 0.5f);
        }
    }

    IEnumerator LoadScene()
    {
        sceneLoadAsync = SceneManager.LoadSceneAsync(targetSceneName);

        //読み込み完了しても次のシーンへは行かないようにする
        sceneLoadAsync.allowSceneActivation = false;

        // While allowSceneActivation is false, progress stops at 0.9, so waiting for 1 would never
        // end.
        while (sceneLoadAsync.progress < 0.9f)
        {
            yield return null;//1フレーム待ち
        }
        completeLoadSubject.OnNext(Unit.Default);//読み込み完了を通知
    }
}
