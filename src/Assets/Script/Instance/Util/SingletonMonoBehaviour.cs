/*
 * Gives each subclass T one shared instance, found lazily in the scene by the getter or registered
 * in Awake. A later copy whose Awake finds another instance already registered destroys its own
 * component, so Instance keeps pointing at the first.
 */
using System;
using UnityEngine;

/// <summary>
/// シングルトンのスーパークラス
/// </summary>
/// <typeparam name="T">MonoBehaviorを継承したクラス</typeparam>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Static fields of a generic class are separate for each T, so every subclass keeps its own
    /// instance.
    /// </summary>
    private static T instance;
    public static T Instance
    {
        get
        {
            // インスタンスが無ければアタッチされているはずなので探す
            if (instance == null)
            {
                //型情報を取得
                Type type = typeof(T);
                // シーン内からアタッチされているオブジェクトを探す
                instance = (T)FindObjectOfType(type);

                // With no matching object the getter logs an error and returns null, and it
                // searches again on the next access.
                if (instance == null)
                {
                    //エラーメッセージ
                    Debug.LogError(type + " をアタッチしているGameObjectはありません");
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// インスタンス確認
    /// </summary>
    protected virtual void Awake()
    {
        CheckInstance();
    }

    /// <summary>
    /// インスタンスの確認
    /// </summary>
    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        else if (Instance == this)
        {
            // Reached when the getter already stored this object, for example because another
            // script read Instance before this Awake ran.
            return true;
        }

        // Destroys only this component, leaving its GameObject and other components in place.
        Destroy(this);
        return false;
    }
}
