using UnityEngine;
using Menu;

/// <summary>
/// メニューのコントローラー
/// </summary>
public class MenuController : InputControll
{
    /// <summary>
    /// 操作対象のメニュー
    /// </summary>
    private BaseMenu target;

    /// <summary>
    /// 決定ボタンを押した時の処理
    /// </summary>
    public override void DicisionButtonDown()
    {
        target.Decision();
    }

    /// <summary>
    /// 上ボタンが押された時の処理
    /// </summary>
    public override void UpButtonDown()
    {
        target.Pointer.PosMoveUp();
    }

    /// <summary>
    /// 下ボタンを押した時の処理
    /// </summary>
    public override void DownButtonDown()
    {
        target.Pointer.PosMoveDown();
    }

    /// <summary>
    /// 左ボタンを押した時の処理
    /// </summary>
    public override void LeftButtonDown()
    {
        target.Pointer.PosMoveLeft();
    }

    /// <summary>
    /// 右ボタンを押した時の処理
    /// </summary>
    public override void RightButtonDown()
    {
        target.Pointer.PosMoveRight();
    }

    /// <summary>
    /// キャンセルボタンを押した時の処理
    /// </summary>
    public override void CancelButtonDown()
    {
        target.Cancel();
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("Accessible", 1);
    }

    /// <summary>
    /// 操作対象を設定する関数
    /// </summary>
    public void SetTargetMenu(BaseMenu target)
    {
        this.target = target;
    }
}
